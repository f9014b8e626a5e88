using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A channel of the channel list; clicking it opens the live player on it.
/// </summary>
public class CateegoryTemplate : MonoBehaviour
{
    [SerializeField] private Text Name;
    private AvailableChannel channel;

    public void Init(AvailableChannel availableChannel)
    {
        channel = availableChannel;
        Name.text = channel.name;
        GetComponent<Button>().onClick.AddListener(OpenPlayer);
    }

    private void OpenPlayer()
    {
        GameController.Instance.umpPlayerObj_Live.SetActive(true);
        LiveVideoPanel.Instance.Open(channel);
    }
}
