using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A saved-account row: clicking it makes the account current and opens the dashboard once its
/// lists are in; Delete removes it from the stored table.
/// </summary>
public class ManageUser : MonoBehaviour
{
    [SerializeField] private Text UserName;
    [SerializeField] private Button DeleteButton;
    [SerializeField] private GameObject ManageUserPanel;
    private USERDATA user;

    public void Init(USERDATA userData)
    {
        user = userData;
        UserName.text = user.user_info.username;
        // Names the row's Delete button after its account, so each row's button can be told apart.
        DeleteButton.name = "Delete " + user.user_info.username;
        GetComponent<Button>().onClick.AddListener(SelectUser);
        DeleteButton.onClick.AddListener(DeleteUser);
    }

    private void SelectUser()
    {
        GameController.Instance.CurrentUserData = user;
        // Runs on the GameController, because this row is hidden with its panel.
        GameController.Instance.StartCoroutine(OpenDashboard());
    }

    private IEnumerator OpenDashboard()
    {
        GameController.Instance.UpdateMovieLiveSeries();
        while (!GameController.Instance.IsUpdationCompleted)
        {
            yield return null;
        }
        ManageUserPanel.SetActive(false);
        GameController.Instance.GetComponent<ScreenHandler>().LoginSuccessfulWithRemeberMe();
    }

    private void DeleteUser()
    {
        Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
        usersData.Remove(user.user_info.username);
        DataHandler.SaveUsersdata(usersData);
        GameController.Instance.GetComponent<ScreenHandler>().Deleteuser();
    }
}
