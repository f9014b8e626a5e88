using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Keeps the saved accounts, keyed by username, in a JSON file in the persistent data folder.
/// </summary>
public static class DataHandler
{
    private static string FilePath => Application.persistentDataPath + "/Usersdata.json";

    public static Dictionary<string, USERDATA> GetUsersdata()
    {
        if (!System.IO.File.Exists(FilePath))
        {
            return new Dictionary<string, USERDATA>();
        }
        return JsonMapper.ToObject<Dictionary<string, USERDATA>>(System.IO.File.ReadAllText(FilePath));
    }

    public static void SaveUsersdata(Dictionary<string, USERDATA> usersData)
    {
        System.IO.File.WriteAllText(FilePath, JsonMapper.ToJson(usersData));
    }
}
