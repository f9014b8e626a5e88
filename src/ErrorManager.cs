using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message panel; its OK button hides it.
/// </summary>
public class ErrorManager : MonoBehaviour
{
    public static ErrorManager Instance;
    [SerializeField] private GameObject ErrorPanel;
    [SerializeField] private Text Message;

    private void Awake() { Instance = this; }

    public void showError(string message)
    {
        Message.text = message;
        ErrorPanel.SetActive(true);
    }

    public void HideError()
    {
        ErrorPanel.SetActive(false);
    }
}
