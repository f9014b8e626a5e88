using System;
using System.Collections;
using System.Collections.Generic;
using EPGdata;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the program's state (the current account, its lists, the guide) and its labels, and
/// decides which panel shows at start.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public event Action LoginSuccessful;
    public event Action MovieInfoGetSuccesFully;
    public event Action SeiesInfoGetSuccessFully;

    public bool blnClientApp;
    public UIController UIControllerInstance;
    public APIHandler APIhandlerInstance;
    public GameObject umpPlayerObj_Mov;
    public GameObject umpPlayerObj_Live;
    public UMPUIExample UMP_Live;

    public USERDATA CurrentUserData;
    public UserChannels CurrentUserChannels = new UserChannels();
    public Categories CurrentCategories;
    public List<Categories> Default_categories_LiveStream = new List<Categories>();
    public List<AvailableChannel> Default_availableChannel = new List<AvailableChannel>();
    public AvailableChannel currentAvailableChannel;
    public AvailableChannel_Stream currentAvailableChannel_Stream;
    public int channelIndex;
    public bool IsUpdationCompleted;
    public EpgData CurrentEPGData = new EpgData();
    public List<Programme> EpgPrograme = new List<Programme>();

    [Header("Labels")]
    public string LiveTvHeading = "LIVE TV";
    public string MoviesHeading = "MOVIES";
    public string SeriesHeading = "SERIES";
    public string EpgStartTime = "Start";
    public string EpgEndTime = "End";
    public string EpgTitle = "Title";
    public string EpgDesc = "Description";
    public string EpgPanelBtnUpdateEpg = "Update EPG";
    public string EpgPanelBtnInstallEpg = "Install EPG";

    private void Awake()
    {
        Instance = this;
        string epgFile = Application.persistentDataPath + "/EPGDATA.bin";
        if (System.IO.File.Exists(epgFile))
        {
            CurrentEPGData = JsonMapper.ToObject<EpgData>(System.IO.File.ReadAllText(epgFile));
        }
    }

    private void Start()
    {
        if (!PlayerPrefs.HasKey("PlayerTimeFormat"))
        {
            PlayerPrefs.SetString("PlayerTimeFormat", "HH");
        }
        ScreenHandler screenHandler = GetComponent<ScreenHandler>();
        if (blnClientApp)
        {
            screenHandler.OpenLoginPanelClient();
        }
        else if (DataHandler.GetUsersdata().Count > 0)
        {
            screenHandler.LoginSuccessful();
        }
        else
        {
            screenHandler.OpenLoginPanel();
        }
    }

    public void RaiseLoginSuccessful() => LoginSuccessful?.Invoke();
    public void RaiseMovieInfoGetSuccesFully() => MovieInfoGetSuccesFully?.Invoke();
    public void RaiseSeiesInfoGetSuccessFully() => SeiesInfoGetSuccessFully?.Invoke();

    /// <summary>
    /// Downloads the current account's live, movie and series lists again; IsUpdationCompleted is
    /// false until they are in.
    /// </summary>
    public void UpdateMovieLiveSeries()
    {
        IsUpdationCompleted = false;
        StartCoroutine(UpdateLists());
    }

    private IEnumerator UpdateLists()
    {
        yield return APIhandlerInstance.DownloadLists();
        if (APIhandlerInstance.LastDownloadOk)
        {
            PlayerPrefs.SetString("ChannelAutoUpdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            IsUpdationCompleted = true;
        }
    }
}
