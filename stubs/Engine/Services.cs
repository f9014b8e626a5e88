// Stand-in for the Unity engine (not Unity): PlayerPrefs, Application and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Application keeps a settable data folder and records URLs instead of opening them,
    /// PlayerPrefs reads and rewrites a JSON file in that folder on every call, and WWW runs an
    /// HttpClient GET as a task.
    /// </summary>
    public static class Application
    {
        static string path;

        /// <summary>The folder that the host sets; the scripts keep their files in it.</summary>
        public static string persistentDataPath
        {
            get
            {
                path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IPTVPlayer");
                Directory.CreateDirectory(path);
                return path;
            }
            set { path = value; }
        }

        /// <summary>URLs opened so far; the operating system's browser is not run.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("open: " + url);
        }
    }

    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JsonElement> Load() =>
            System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();

        static void Set(string key, object value)
        {
            var all = Load();
            all[key] = JsonSerializer.SerializeToElement(value);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
        }

        public static string GetString(string key) => Load().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        public static int GetInt(string key) => Load().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static bool HasKey(string key) => Load().ContainsKey(key);
        /// <summary>
        /// Save does nothing because each Set already writes the file, unlike Unity, where Save
        /// writes out changes held in memory.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>An HTTP GET that a coroutine can wait for.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static readonly List<WWW> pending = new List<WWW>();
        readonly Task<byte[]> task;
        string failure;

        public WWW(string url)
        {
            task = Fetch(url);
            pending.Add(this);
        }

        async Task<byte[]> Fetch(string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                return await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                failure = e.Message;
                return Array.Empty<byte>();
            }
        }

        /// <summary>Lets the frame loop finish every started download first, so runs are repeatable.</summary>
        internal static void WaitAll()
        {
            var open = pending.Where(w => !w.isDone).Select(w => (Task)w.task).ToArray();
            if (open.Length > 0) Task.WaitAll(open, TimeSpan.FromSeconds(60));
            pending.RemoveAll(w => w.isDone);
        }

        public bool isDone => task.IsCompleted;
        public byte[] bytes => isDone ? task.Result : Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        public string error => isDone ? failure : null;

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// Dispose neither aborts a running download nor frees anything, unlike Unity's WWW, whose
        /// Dispose aborts an unfinished request.
        /// </summary>
        public void Dispose() { }
    }
}
