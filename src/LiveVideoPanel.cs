using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The live player: a row per channel of the current category, and the player's own
/// VideoPanelChannel that shows the channel on screen and steps to the next or previous one.
/// </summary>
public class LiveVideoPanel : MonoBehaviour
{
    public static LiveVideoPanel Instance;
    [SerializeField] private GameObject RowTemplate;
    [SerializeField] private Transform Rows;
    [SerializeField] private VideoPanelChannel PlayerChannel;
    [SerializeField] private GameObject ChannelListPanel;
    private readonly List<VideoPanelChannel> rows = new List<VideoPanelChannel>();

    private void Awake() { Instance = this; }

    /// <summary>Builds the rows of the current category and plays the chosen channel through its row.</summary>
    public void Open(AvailableChannel channel)
    {
        ChannelListPanel.SetActive(false);
        foreach (VideoPanelChannel row in rows)
        {
            Destroy(row.gameObject);
        }
        rows.Clear();
        foreach (AvailableChannel item in GameController.Instance.CurrentCategories.availableChannel)
        {
            GameObject row = Instantiate(RowTemplate, Rows);
            row.transform.localScale = Vector3.one;
            row.GetComponent<VideoPanelChannel>().Init(item);
            rows.Add(row.GetComponent<VideoPanelChannel>());
        }
        rows[GameController.Instance.CurrentCategories.availableChannel.IndexOf(channel)].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    /// <summary>Marks the given row playing and the others not, and puts its channel on the player.</summary>
    public void CheckCurrentPlayChannel(GameObject playing)
    {
        foreach (VideoPanelChannel row in rows)
        {
            row.Play = row.gameObject == playing;
        }
        ShowChannel(GameController.Instance.CurrentCategories.availableChannel[GameController.Instance.channelIndex]);
    }

    /// <summary>After next/previous: marks the row at channelIndex playing and shows the channel.</summary>
    public void Init(AvailableChannel channel)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].Play = i == GameController.Instance.channelIndex;
        }
        ShowChannel(channel);
    }

    private void ShowChannel(AvailableChannel channel)
    {
        PlayerChannel.Init(channel);
        PlayerChannel.CancelInvoke();
        PlayerChannel.StartEpgPrcess(channel);
        VideoController.Instance.ResetVlc();
    }

    public void Back()
    {
        PlayerChannel.CancelInvoke();
        GameController.Instance.UMP_Live.Stop();
        GameController.Instance.umpPlayerObj_Live.SetActive(false);
        ChannelListPanel.SetActive(true);
    }
}
