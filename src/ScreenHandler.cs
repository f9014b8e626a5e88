/*
 * Runs the screen flow of a streaming client built on Unity UI. It switches panels on and off,
 * builds lists of saved users, live categories and channels, movie and series categories, season
 * episodes and programme-guide rows, and shows account details. Data comes from the GameController
 * singleton: the current user, stored sort choices, channel and category lists and guide data. The
 * UIController on the same object supplies search text and headings. Lists are built by coroutines
 * that clear old rows, re-sort the shared lists in place by the user's sort choice, filter by
 * search text and add template rows a few per frame; before a live, movie or series list is built,
 * PlayerPrefs flags and a stored timestamp can start a channel and guide refresh instead.
 * strPanelHeading records which movie-style list is open so sort changes reach the right setting,
 * and StopAllCoroutines runs when leaving a list so a half-built list stops growing.
 */
using frame8.ScrollRectItemsAdapter;
using frame8.ScrollRectRowColSpanItemsAdapter;
using frame8.ScrollRectSeparatorItemsAdapter;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.MyScrollRect;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a GameController and a UIController on the same GameObject, since both are reached through
/// GetComponent. Event subscription uses the GameController found on this object, while all data
/// access goes through GameController.Instance.
/// </summary>
public class ScreenHandler : MonoBehaviour
{
    /// <summary>
    /// Set to true by CallCreateEpisodeListPanel(true) when a season's episodes are opened.
    /// BackMovieListPanelToDeshBoard reads it to go back to the series info panel instead of the
    /// dashboard, and clears it there.
    /// </summary>
    public bool blnEpisode = false;
    /// <summary>
    /// Taken from this GameObject in OnEnable and used only to add and remove the three event
    /// handlers; every other call reaches the controller through GameController.Instance.
    /// </summary>
    private GameController gameController;
    /// <summary>
    /// Holds "MOVIES", "SERIES" or "EPISODE" once a movie-style list has been opened. SortDefault
    /// and SortCategoryChannelsMoviesSeries compare against these exact strings to pick which
    /// stored sort setting to show or change; any other value makes both do nothing while the movie
    /// list is open.
    /// </summary>
    public string strPanelHeading = string.Empty;
    /// <summary>
    /// Search matches for the open live category, rebuilt by CreateChannelList each time live
    /// search text is present.
    /// </summary>
    private List<AvailableChannel> AvailableChannelLive = new List<AvailableChannel>();
    /// <summary>
    /// Movie search matches. CreateMovieListbyCategory overwrites this list for every category it
    /// checks, so after a pass it holds the matches of the last category tested. OpenMovieListPanel
    /// hands its contents to the scroll view whenever the movie search text is not empty.
    /// </summary>
    private List<AvailableChannel> AvailableChannelMovie = new List<AvailableChannel>();
    /// <summary>
    /// Same role as AvailableChannelMovie for series: written per category by
    /// CreateSeriesStreambyCategory and read by OpenMovieListPanel for TypeOfChannels.SERIES.
    /// </summary>
    private List<AvailableChannel_Stream> AvailableChannelSeries = new List<AvailableChannel_Stream>();
    /// <summary>
    /// Same role for episodes: written per season by CreateEpisodeList, filtered on episode title,
    /// and read by OpenMovieListPanel for any type other than MOVIE or SERIES.
    /// </summary>
    private List<Episode> AavailableChannelEpisode = new List<Episode>();
    #region Panels
    /// <summary>
    /// Top-level screens switched with SetActive by the navigation methods below. Each method names
    /// only the panels it changes, so a panel it does not name keeps whatever state it had.
    /// </summary>
    [Header("Panels")]
    [SerializeField]
    private GameObject loginPanel;

    [SerializeField]
    private GameObject ManageUserPanel;

    [SerializeField]
    private GameObject DashBoardPanel;

    [SerializeField]
    private GameObject CatergoryListPanel;

    [SerializeField]
    private GameObject ChannelListPanel;

    [SerializeField]
    private GameObject MovieListPanel;

    [SerializeField]
    private GameObject MovieInfoPanel;

    [SerializeField]
    private GameObject SeriesInfoPanel;

    [SerializeField]
    private GameObject UserInfoPanel;

    [SerializeField]
    private GameObject AboutUsPanel;

    [SerializeField]
    private GameObject ClientLoginPanel;

    #endregion

    #region ManageUserList

    /// <summary>
    /// Instantiated once per saved user under ManageUserList_Parent by Genrateuser; the template
    /// must carry a ManageUser component. The parent's GridLayoutGroup cell size is set in Update.
    /// </summary>
    [Header("ManageUserList")]
    public GameObject ManageUserListTemplate;
    public Transform ManageUserList_Parent;

    #endregion ManageUserList



    #region CategoryList

    /// <summary>
    /// ChannelTemplate rows carry a Categorys component and go under ChannelList_Parent, whose
    /// GridLayoutGroup is resized in Update. channel_Text is the empty-state message for the live
    /// category list.
    /// </summary>
    [Header("CategoryList")]
    public GameObject ChannelTemplate;
    public Transform ChannelList_Parent;
    public GameObject channel_Text;

    #endregion

    #region ChannelList
    /// <summary>
    /// ChannelLISTTemplate rows must carry a CateegoryTemplate component. ChannelListing_Parent is
    /// a grid resized in Update, and channelList_Text is shown when the channel list being built is
    /// empty.
    /// </summary>
    [Header("ChannelList")]
    public GameObject ChannelLISTTemplate;
    public Transform ChannelListing_Parent;
    public GameObject channelList_Text;

    #endregion

    #region MovieList
    [Header("MovieList")]
    public GameObject MovieListTemplate;
    public Transform MovieList_Parent;

    #endregion MovieList


    #region SeasonList
    [Header("SeasonList")]
    public GameObject SeasonListTemplate;
    public Transform SeasonList_Parent;

    #endregion SeasonList

    #region MovieListcategory
    /// <summary>
    /// One MovieListTemplate_category row, with a movieCategory component, is made for each movie
    /// category, series category or season that has items. MovieListCategory_Text is the message
    /// shown when no row was made.
    /// </summary>
    [Header("MovieListcategory")]
    public GameObject MovieListTemplate_category;
    public Transform MovieList_Parent_category;
    public GameObject MovieListCategory_Text;

    #endregion

    #region userinfo
    /// <summary>
    /// Filled by UserInfo from the current user's account fields. TimeTxt and DateTxt are instead
    /// rewritten every frame by Update.
    /// </summary>
    [Header("Userinfo")]
    [SerializeField]
    private Text Username;
    [SerializeField]
    private Text AccountStatus;
    [SerializeField]
    private Text ExpiryDate;
    [SerializeField]
    private Text IsTrial;
    [SerializeField]
    private Text ActiveConnection;
    [SerializeField]
    private Text CreatedAt;
    [SerializeField]
    private Text MaxConnection;
    [SerializeField]
    private Text TimeTxt;
    [SerializeField]
    private Text DateTxt;

    #endregion

    #region EpgList
    /// <summary>
    /// GenerateList fills Epg_Parent with four cells per row: start, end, title and description.
    /// The grid's cell width, set in Update to about a quarter of the parent width, lines them up
    /// as a four-column table.
    /// </summary>
    [Header("EpgList")]
    public GameObject EpgPanel;
    public Transform Epg_Parent;
    /// <summary>
    /// Header cells are all made from EpgStartTemplate. Programme rows use EpgStartTemplate,
    /// EpgEndTimeTemplate, EpgTitleTemplate and EpgDescTemplate in that order, and each template
    /// must carry an EpgTemplate component.
    /// </summary>
    public GameObject EpgStartTemplate, EpgEndTimeTemplate, EpgTitleTemplate, EpgDescTemplate;
    [SerializeField]
    private Text EpgChannelName;
    [SerializeField]
    public Image EpgChannelImage;
    /// <summary>
    /// Shown when the channel has no icon address or its icon has not been saved to disk.
    /// </summary>
    [SerializeField]
    public Sprite EpgChannelImageBlank;
    /// <summary>
    /// Texture made from the cached icon of the channel last shown. It is kept so GenerateList can
    /// destroy it before loading the next one, because a Texture2D made with new stays in memory
    /// until destroyed.
    /// </summary>
    private Texture2D EpgChannelTexture;
    public Transform Epg_StartImg, Epg_EndImg, Epg_TitleImg, Epg_Descimg;
    /// <summary>
    /// Both are shown together when the selected channel has no guide entries, and both are hidden
    /// when it has some.
    /// </summary>
    public GameObject EpgRecordNotFound;
    public GameObject ObjEpgInstall;
    /// <summary>
    /// Its label switches between GameController's update and install captions, depending on
    /// whether EPGDATA.bin exists in persistentDataPath.
    /// </summary>
    [SerializeField]
    private Text btnEpgInstall;
    [SerializeField]
    private GameObject RefreshLiveMoviesSeries;
    [SerializeField]
    private GameObject LogoutPopupPanel;
    [SerializeField]
    private GameObject SortingPanel;
    /// <summary>
    /// Hidden whenever the category list is open, because the category sort in CreateCatergotyList
    /// handles only Default, Ascending and Descending.
    /// </summary>
    [SerializeField]
    private GameObject SortTopAdded;
    [SerializeField]
    public GameObject ExitPopup;
    [SerializeField]
    public GameObject Menu;
    
    public bool blnMenu = false;
    [SerializeField]
    public Dropdown menuDropDown;
    public Sprite[] menuimage;
    #endregion

    /// <summary>
    /// These four images mark the current sort choice. SortDefault gives the selected one
    /// ToggleImg[0] and the rest ToggleImg[1], so ToggleImg needs at least two sprites.
    /// </summary>
    [SerializeField]
    public Image imgDefault;
    [SerializeField]
    public Image imgAtoZ;
    [SerializeField]
    public Image imgZtoA;

    [SerializeField]
    public Image imgTopAdded;
    [SerializeField]
    public Sprite[] ToggleImg;

    public string strSort = string.Empty;
    public bool blnPageChanged = false;
    /// <summary>
    /// The running index into the real categories while the synthetic "ALL" and "FAVOURITES" rows
    /// take the first two slots.
    /// </summary>
    public int categoryIndex = 0;
    /// <summary>
    /// Width of ChannelList_Parent at the last resize. Update recomputes every grid cell size only
    /// when the current width differs from this value, so the first frame resizes unless that width
    /// is itself 0.
    /// </summary>
    private float fltCellSize;
    /// <summary>
    /// Set by the Init overloads at the end of the class.
    /// </summary>
    ISRIA[] _Adapters;



    /// <summary>
    /// Runs each time the component is enabled. OnDisable removes exactly the same three handlers,
    /// so disabling and enabling again does not make a handler run twice per event. The menu starts
    /// hidden on every enable.
    /// </summary>
    private void OnEnable()
    {
        gameController = GetComponent<GameController>();
        gameController.LoginSuccessful += LoginSuccessful;
        gameController.MovieInfoGetSuccesFully += OpenMovieInfoPanel;
        gameController.SeiesInfoGetSuccessFully += OpenSeriesInfoPanel;
        Menu.SetActive(false);
    }

    private void OnDisable()
    {
        gameController.LoginSuccessful -= LoginSuccessful;
        gameController.MovieInfoGetSuccesFully -= OpenMovieInfoPanel;
        gameController.SeiesInfoGetSuccessFully -= OpenSeriesInfoPanel;
    }


    /// <summary>
    /// Handler for GameController.LoginSuccessful. It hides every listed panel and leaves the
    /// dashboard as it was. Outside client-app mode it then shows the saved-user list and rebuilds
    /// it over the next frames; in client-app mode this call shows no panel.
    /// </summary>
    public void LoginSuccessful()
    {
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        ClientLoginPanel.SetActive(false);
        if (!GameController.Instance.blnClientApp)
        {
            ManageUserPanel.SetActive(true);
            StartCoroutine(Genrateuser());
        }
        GameController.Instance.UIControllerInstance.HideSwitchUser();
    }

    /// <summary>
    /// Shows the dashboard without hiding any other panel, so other panels keep their current
    /// state.
    /// </summary>
    public void LoginSuccessfulWithRemeberMe()
    {
        DashBoardPanel.SetActive(true);
        GameController.Instance.UIControllerInstance.HideSwitchUser();
    }
    /// <summary>
    /// Rebuilds the user list from DataHandler, so a user removed from the saved data no longer
    /// gets a row.
    /// </summary>
    public void Deleteuser()
    {
        StartCoroutine(Genrateuser());
    }

    /// <summary>
    /// Reads the saved users, removes the current rows and adds one row per user. Destroy only
    /// takes effect at the end of the frame, so childCount stays the same during the removal loop
    /// and indexing by i reaches every old child. New rows follow the dictionary's enumeration
    /// order.
    /// </summary>
    IEnumerator Genrateuser()
    {
        Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
        for (int i = 0; i < ManageUserList_Parent.childCount; i++)
        {
            Destroy(ManageUserList_Parent.GetChild(i).gameObject);
        }

        foreach (var item in usersData)
        {

            GameObject Temobject = Instantiate(ManageUserListTemplate, ManageUserList_Parent);
            Temobject.transform.localScale = Vector3.one;
            Temobject.GetComponent<ManageUser>().Init(item.Value);
            // Yielding a value that is not a wait instruction resumes the coroutine on the next
            // frame, so 20 saved users take 20 frames to list.
            yield return true;

        }
    }
    /// <summary>
    /// StopAllCoroutines halts any list, user or guide builder still running on this component, so
    /// it cannot keep adding rows to a panel that is about to be hidden. It also stops refresh
    /// coroutines started through CheckUpdation. Both player objects held by GameController are
    /// switched off before the dashboard is shown.
    /// </summary>
    public void ShowDashBoard()
    {
        StopAllCoroutines();
        loginPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        ClientLoginPanel.SetActive(false);
        MovieListPanel.SetActive(false);
        EpgPanel.SetActive(false);
        GameController.Instance.umpPlayerObj_Mov.SetActive(false);
        GameController.Instance.umpPlayerObj_Live.SetActive(false);
        DashBoardPanel.SetActive(true);
    }
    /// <summary>
    /// Only the dashboard, the user list and the login panel change; all other panels keep their
    /// state.
    /// </summary>
    public void OpenManageuser()
    {
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(true);
        loginPanel.SetActive(false);
    }
    public void OpenLoginPanel()
    {
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        loginPanel.SetActive(true);
    }
    /// <summary>
    /// Hides every panel except the client login screen and fills that screen with the user name,
    /// password and portal index stored in PlayerPrefs. A missing key fills in an empty string or
    /// index 0.
    /// </summary>
    public void OpenLoginPanelClient()
    {
        loginPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(false);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        UserInfoPanel.SetActive(false);
        AboutUsPanel.SetActive(false);
        MovieListPanel.SetActive(false);
        DashBoardPanel.SetActive(false);
        ClientLoginPanel.SetActive(true);
        GameController.Instance.UIControllerInstance.ClientPassword_InputField.text = PlayerPrefs.GetString("Password");
        GameController.Instance.UIControllerInstance.ClientUserName_InputField.text = PlayerPrefs.GetString("Userid");
        GameController.Instance.UIControllerInstance.multiDnsDropdown.value = PlayerPrefs.GetInt("Portal");
    }
    /// <summary>
    /// Hides the live search box and clears UIController.blnSearch before returning to the
    /// categories. The channel rows stay under ChannelListing_Parent until the next list is built.
    /// </summary>
    public void BackFromChannelListPanelToCategorie()
    {
        GetComponent<UIController>().ShowHideSearchBox(false);
        GetComponent<UIController>().blnSearch = false;
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);
        ChannelListPanel.SetActive(false);
    }
    /// <summary>
    /// Unlike the live version, this leaves the movie search state untouched.
    /// </summary>
    public void BackTomoviePanelToCategorie()
    {
        DashBoardPanel.SetActive(false);
        ManageUserPanel.SetActive(false);
        loginPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);
        MovieListPanel.SetActive(false);
    }
    /// <summary>
    /// Handler for MovieInfoGetSuccesFully. Coroutines are stopped first so a category builder
    /// cannot add rows after the rows are destroyed here. The movie search box is hidden and its
    /// flag cleared before the info panel replaces the list.
    /// </summary>
    public void OpenMovieInfoPanel()
    {
        StopAllCoroutines();
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        for (int i = 0; i < MovieList_Parent_category.childCount; i++)
        {
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        }
        MovieListPanel.SetActive(false);
        MovieInfoPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps as OpenMovieInfoPanel, but shows the series info panel; it handles
    /// SeiesInfoGetSuccessFully.
    /// </summary>
    public void OpenSeriesInfoPanel()
    {
        StopAllCoroutines();
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        for (int i = 0; i < MovieList_Parent_category.childCount; i++)
        {
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        }
        MovieListPanel.SetActive(false);
        SeriesInfoPanel.SetActive(true);
    }

    /// <summary>
    /// The movie rows were destroyed when the info panel opened, so they are rebuilt here. The
    /// loader switched on here is switched off by Loaderdeactivation(4) inside
    /// Call_CreateMovieListbyCategory when that method builds the list.
    /// </summary>
    public void BackMovieListPanel()
    {
        Loader.Instance.LoaderActivation();
        Call_CreateMovieListbyCategory();
        MovieListPanel.SetActive(true);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the series categories. Two loader deactivations are requested:
    /// Loaderdeactivation(4) on the build paths of Call_CreateSeriesStreambyCategory, and
    /// Loaderdeactivation(2f) here.
    /// </summary>
    public void BackSeriesToMovieListPanel()
    {
        Loader.Instance.LoaderActivation();
        Call_CreateSeriesStreambyCategory();
        MovieListPanel.SetActive(true);
        MovieInfoPanel.SetActive(false);
        SeriesInfoPanel.SetActive(false);
        Loader.Instance.Loaderdeactivation(2f);
    }

    /// <summary>
    /// Back action of the movie-style list. When blnEpisode is set, the list showed a season's
    /// episodes, so back returns to the series info panel and clears the flag; otherwise it returns
    /// to the dashboard.
    /// </summary>
    public void BackMovieListPanelToDeshBoard()
    {
        StopAllCoroutines();
        GetComponent<UIController>().ShowHideMovieSearchBox(false);
        GetComponent<UIController>().blnSearchMovie = false;
        if (!blnEpisode)
        {
            Loader.Instance.LoaderActivation();
            DashBoardPanel.SetActive(true);
            Loader.Instance.Loaderdeactivation(2f);
            MovieListPanel.SetActive(false);
        }
        else
        {
            blnEpisode = false;
            DashBoardPanel.SetActive(false);
            MovieInfoPanel.SetActive(false);
            MovieListPanel.SetActive(false);
            SeriesInfoPanel.SetActive(true);
        }
    }

    public void OpenDashBoard()
    {
    }

    /// <summary>
    /// Changes no sort order: it sets the four toggle sprites to match the stored choice for
    /// whichever list is open. GameObject.Find returns only active objects, so the open list is
    /// found by name, checked in the order CategoryList, ChannelList, MovieList. The category
    /// branch has no TopAdded case, and a stored value that matches no string leaves the sprites as
    /// they were. For MovieList, strPanelHeading picks the movie, series or episode setting.
    /// </summary>
    public void SortDefault()
    {
        GameObject objcategory = GameObject.Find("CategoryList");
        GameObject objChannel = GameObject.Find("ChannelList");
        GameObject objMovies = GameObject.Find("MovieList");
        if (objcategory)
        {
            if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Default")
            {
                imgDefault.sprite = ToggleImg[0];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Ascending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[0];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Descending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[0];
                imgTopAdded.sprite = ToggleImg[1];
            }
        }
        else if (objChannel)
        {
            if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Default")
            {
                imgDefault.sprite = ToggleImg[0];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Ascending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[0];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Descending")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[0];
                imgTopAdded.sprite = ToggleImg[1];
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "TopAdded")
            {
                imgDefault.sprite = ToggleImg[1];
                imgAtoZ.sprite = ToggleImg[1];
                imgZtoA.sprite = ToggleImg[1];
                imgTopAdded.sprite = ToggleImg[0];
            }
        }
        else if (objMovies)
        {
            if (strPanelHeading == "MOVIES")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }
            else if (strPanelHeading == "SERIES")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }
            else if (strPanelHeading == "EPISODE")
            {
                if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Default")
                {
                    imgDefault.sprite = ToggleImg[0];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Ascending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[0];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Descending")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[0];
                    imgTopAdded.sprite = ToggleImg[1];
                }
                else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "TopAdded")
                {
                    imgDefault.sprite = ToggleImg[1];
                    imgAtoZ.sprite = ToggleImg[1];
                    imgZtoA.sprite = ToggleImg[1];
                    imgTopAdded.sprite = ToggleImg[0];
                }
            }
        }
    }
    /// <summary>
    /// Stores strSortingType for the open list in two places. One is the in-memory CurrentUserData.
    /// The other is the saved users dictionary, which is read, changed under the current username
    /// and written back whole through DataHandler. The username key must exist, or the dictionary
    /// indexer throws before anything is saved. The open list is then rebuilt so the new order
    /// shows.
    /// </summary>
    public void SortCategoryChannelsMoviesSeries(string strSortingType)
    {
        GameObject objcategory = GameObject.Find("CategoryList");
        GameObject objChannel = GameObject.Find("ChannelList");
        GameObject objMovies = GameObject.Find("MovieList");
        if (objcategory)
        {
            // Two statements share this line: the in-memory setting is changed first, then the
            // saved users are loaded.
            GameController.Instance.CurrentUserData.SortData.SortChannelCategory = strSortingType; Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
            usersData[GameController.Instance.CurrentUserData.user_info.username].SortData.SortChannelCategory = strSortingType;
            DataHandler.SaveUsersdata(usersData);
            // Goes through OpenCatergotyListPanel, so when a refresh is due it starts the refresh
            // instead of rebuilding the list.
            OpenCatergotyListPanel("Live_Stream");
        }
        else if (objChannel)
        {
            GameController.Instance.CurrentUserData.SortData.SortChannels = strSortingType;
            Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
            usersData[GameController.Instance.CurrentUserData.user_info.username].SortData.SortChannels = strSortingType;
            DataHandler.SaveUsersdata(usersData);
            // Passes CurrentCategories, so the sort inside CreateChannelList, which reads
            // CurrentCategories.availableChannel, writes back into the same object.
            OpenChannelListPanel(GameController.Instance.CurrentCategories);
        }
        else if (objMovies)
        {
            if (strPanelHeading == "MOVIES")
            {
                GameController.Instance.CurrentUserData.SortData.SortMovies = strSortingType; Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
                usersData[GameController.Instance.CurrentUserData.user_info.username].SortData.SortMovies = strSortingType;
                DataHandler.SaveUsersdata(usersData);
                // Call_CreateMovieListbyCategory also checks the refresh timestamp, so a sort
                // change can start a refresh instead of a rebuild; the series branch below behaves
                // the same way.
                Call_CreateMovieListbyCategory();
            }
            else if (strPanelHeading == "SERIES")
            {
                GameController.Instance.CurrentUserData.SortData.SortSeries = strSortingType;
                Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
                usersData[GameController.Instance.CurrentUserData.user_info.username].SortData.SortSeries = strSortingType;
                DataHandler.SaveUsersdata(usersData);
                Call_CreateSeriesStreambyCategory();
            }
            else if (strPanelHeading == "EPISODE")
            {
                GameController.Instance.CurrentUserData.SortData.SortEpisode = strSortingType;
                Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
                usersData[GameController.Instance.CurrentUserData.user_info.username].SortData.SortEpisode = strSortingType;
                DataHandler.SaveUsersdata(usersData);
                // Passing true also sets blnEpisode and activates the movie-style panel, which is
                // already open at this point.
                CallCreateEpisodeListPanel(true);
            }
        }
    }
    /// <summary>
    /// The category list has no TopAdded sort, so that option is hidden while the category list is
    /// active and shown for every other list.
    /// </summary>
    public void ShowHideTopAdded()
    {
        GameObject objcategory = GameObject.Find("CategoryList");
        if (objcategory)
        {
            SortTopAdded.SetActive(false);
        }
        else
        {
            SortTopAdded.SetActive(true);
        }
    }


    /// <summary>
    /// Starts the refresh work the caller asks for. When channels are not refreshed, the completion
    /// flag is set at once, so UpdateEpg finds it true and starts the guide download within this
    /// same call. When channels are refreshed, the guide waits until IsUpdationCompleted becomes
    /// true. For example, (false, true) runs only the guide and (true, false) only the channel
    /// refresh.
    /// </summary>
    public void CheckUpdation(bool blnUpdateChanel, bool blnUpdateEpg)
    {
        if (blnUpdateChanel)
        {
            StartCoroutine(UpdateLive());
        }
        else
        {
            GameController.Instance.IsUpdationCompleted = true;
        }
        if (blnUpdateEpg)
        {
            StartCoroutine(UpdateEpg());
        }
    }

    /// <summary>
    /// UpdateMovieLiveSeries runs synchronously on the coroutine's first step; the zero-second wait
    /// only ends the coroutine a frame later.
    /// </summary>
    public IEnumerator UpdateLive()
    {
        GameController.Instance.UpdateMovieLiveSeries();
        yield return new WaitForSeconds(0);
    }
    /// <summary>
    /// Checks IsUpdationCompleted once per frame and starts the guide coroutine as soon as the flag
    /// is true.
    /// </summary>
    public IEnumerator UpdateEpg()
    {
        while (!GameController.Instance.IsUpdationCompleted)
        {
            yield return null;
        }
        // The guide coroutine is started on this component, so StopAllCoroutines in ShowDashBoard
        // or the info-panel methods also halts it.
        StartCoroutine(GameController.Instance.APIhandlerInstance.Epg());
    }
    /// <summary>
    /// Opens the category list for streamType unless a refresh is due; PlayerPrefs.GetInt returns 0
    /// for a missing key. A refresh is due when ChannelAutoUpdate is at least a whole day old. With
    /// both flags 0 it refreshes channels, plus the guide if EPGDATA.bin exists. With
    /// PlayerAutoUpdateEpg 1 and PlayerChannelAutoUpdate 0 it refreshes channels only, and with 0
    /// and 1 plus an existing guide file it refreshes the guide only. Any other combination, or a
    /// timestamp under a day old, builds the list at once; when a refresh starts, this call builds
    /// nothing.
    /// </summary>
    public void OpenCatergotyListPanel(string streamType)
    {
        if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
        {
            // ChannelAutoUpdate must be present and in a form DateTime.Parse accepts; otherwise
            // Parse throws and no panel opens.
            System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
            // TimeSpan.Days truncates, so 23 h 59 min counts as 0 days and does not yet trigger a
            // refresh.
            if (ts.Days >= 1)
            {
                if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin"))
                {
                    CheckUpdation(true, true);
                }
                else
                {
                    CheckUpdation(true, false);
                }
            }
            else
            {
                Loader.Instance.LoaderActivation();
                StartCoroutine(CreateCatergotyList(streamType));
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 1 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
            {
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                // Days counts whole days, so ages of 25 h and 47 h both give 1, and any age from
                // 24 h upward starts the refresh.
                if (ts.Days >= 1)
                {
                    CheckUpdation(true, false);
                }
                else
                {
                    Loader.Instance.LoaderActivation();
                    StartCoroutine(CreateCatergotyList(streamType));
                }
            }
            else if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin") && (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 1))
            {
                // Reached only when the guide file exists, PlayerAutoUpdateEpg is 0 and
                // PlayerChannelAutoUpdate is 1; a due refresh then covers the guide alone.
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                if (ts.Days >= 1)
                {
                    CheckUpdation(false, true);
                }
                else
                {
                    Loader.Instance.LoaderActivation();
                    StartCoroutine(CreateCatergotyList(streamType));
                }
            }
            else
            {
                // Both flags 1, any other flag values, or the 0 and 1 case without a guide file:
                // no age check is made and the list is built immediately.
                Loader.Instance.LoaderActivation();
                StartCoroutine(CreateCatergotyList(streamType));
            }
        }
    }
    /// <summary>
    /// Clears the old rows, swaps the dashboard for the category panel and adds rows over several
    /// frames. An unrecognised streamType adds no rows and still reaches the loader deactivation at
    /// the end.
    /// </summary>
    private IEnumerator CreateCatergotyList(string streamType)
    {
        for (int i = 0; i < ChannelList_Parent.childCount; i++)
        {
            Destroy(ChannelList_Parent.GetChild(i).gameObject);
        }
        DashBoardPanel.SetActive(false);
        CatergoryListPanel.SetActive(true);

        if (streamType == "Live_Stream")
        {
            // Default restores the order kept in Default_categories_LiveStream by assigning that
            // list. Ascending and Descending sort the current list by category_name with the
            // default string comparer and store the result back on CurrentUserChannels.
            if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Default")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.Default_categories_LiveStream;
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Ascending")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.CurrentUserChannels.categories_LiveStream.OrderBy(o => o.category_name).ToList();
            }
            else if (GameController.Instance.CurrentUserData.SortData.SortChannelCategory == "Descending")
            {
                GameController.Instance.CurrentUserChannels.categories_LiveStream = GameController.Instance.CurrentUserChannels.categories_LiveStream.OrderByDescending(o => o.category_name).ToList();
            }


            GetComponent<UIController>().SetChannelListHeading(GameController.Instance.LiveTvHeading);
            // The empty message depends on the category count, not on how many rows are made
            // below.
            if (GameController.Instance.CurrentUserChannels.categories_LiveStream.Count == 0)
            {
                channel_Text.SetActive(true);
            }
            else
            {
                channel_Text.SetActive(false);
            }
            // Only categories with at least one channel get a row, labelled with that category's
            // channel count as text; one row is added per frame.
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_LiveStream.Count; i++)
            {
                if (GameController.Instance.CurrentUserChannels.categories_LiveStream[i].availableChannel.Count > 0)
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_LiveStream[i].category_name, GameController.Instance.CurrentUserChannels.categories_LiveStream[i].availableChannel.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_LiveStream[i], "Live");
                    yield return true;
                }
            }
        }
        else if (streamType == "Movie_Stream")
        {
            // ALL shows the total movie count from available_channele_Movie, and FAVOURITES a
            // fixed "0"; both pass null as the category. Movie categories are listed in their
            // stored order, because no sort is applied here.
            categoryIndex = 0;
            GetComponent<UIController>().SetChannelListHeading("MOVIES");
            // The loop runs two extra times for the synthetic "ALL" and "FAVOURITES" entries at i
            // = 0 and 1. categoryIndex counts the real categories: i − 2 in the else branch.
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count + 2; i++)
            {
                if (i == 0)
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init("ALL", GameController.Instance.CurrentUserChannels.available_channele_Movie.Count.ToString(), null, "Movie");
                    yield return true;
                }
                else if (i == 1)
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init("FAVOURITES", "0", null, "Movie");
                    yield return true;
                }
                else
                {
                    // A row is instantiated for every real category, but Init is called only when
                    // the category has channels. For example, with 3 movie categories the loop
                    // runs for i = 0 to 4, makes 5 rows, and categoryIndex ends at 3.
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    if (GameController.Instance.CurrentUserChannels.categories_Movie[categoryIndex].availableChannel.Count > 0)
                    {
                        Temobject.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_Movie[categoryIndex].category_name, GameController.Instance.CurrentUserChannels.categories_Movie[categoryIndex].availableChannel.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_Movie[categoryIndex], "Movie");
                    }
                    categoryIndex = categoryIndex + 1;
                    yield return true;
                }
            }
        }
        else if (streamType == "Series_Stream")
        {
            categoryIndex = 0;
            GetComponent<UIController>().SetChannelListHeading("SERIES");
            // Series rows pass null as their type, and unlike movies every series category is
            // initialised, including categories with no items.
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count + 2; i++)
            {
                if (i == 0)
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init("ALL", GameController.Instance.CurrentUserChannels.available_channels_SeriesStream.Count.ToString(), null, null);
                    yield return true;
                }
                else if (i == 1)
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init("FAVOURITES", "0", null, null);
                    yield return true;
                }
                else
                {
                    GameObject Temobject = Instantiate(ChannelTemplate, ChannelList_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<Categorys>().Init(GameController.Instance.CurrentUserChannels.categories_SeriesStream[categoryIndex].category_name, GameController.Instance.CurrentUserChannels.categories_SeriesStream[categoryIndex].availableChannel_Stream.Count.ToString(), GameController.Instance.CurrentUserChannels.categories_SeriesStream[categoryIndex], null);
                    categoryIndex = categoryIndex + 1;
                    yield return true;
                }
            }
        }
        // Reached only when the coroutine runs to its end without being stopped.
        Loader.Instance.Loaderdeactivation();
    }

    /// <summary>
    /// The loader is switched on here and off at the end of CreateChannelList.
    /// </summary>
    public void OpenChannelListPanel(Categories catergory)
    {
        Loader.Instance.LoaderActivation();
        StartCoroutine(CreateChannelList(catergory));
    }

    /// <summary>
    /// A null category stands for the ALL entry and lists every live channel. Otherwise the
    /// category's channels are sorted, filtered by the live search text when there is any, and
    /// added in batches. A yield happens at i = 0, 100, 200 and so on, so 250 channels take 3
    /// yields; the ALL list yields every 50 rows instead.
    /// </summary>
    IEnumerator CreateChannelList(Categories catergory)
    {
        for (int i = 0; i < ChannelListing_Parent.childCount; i++)
        {
            Destroy(ChannelListing_Parent.GetChild(i).gameObject);
        }
        CatergoryListPanel.SetActive(false);
        ChannelListPanel.SetActive(true);

        if (catergory == null)
        {
            GetComponent<UIController>().SetLiveChannelHeading("ALL");
        }
        else
        {
            // The heading takes the category name from GameController.Instance.CurrentCategories,
            // not from the argument, so it matches the argument only when the two are the same
            // object.
            GetComponent<UIController>().SetLiveChannelHeading("<size=50>" + GameController.Instance.LiveTvHeading + " |</size> " + GameController.Instance.CurrentCategories.category_name);
        }

        if (catergory == null)
        {
            // ALL (no category) lists every live channel below, in the panel's order.
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Default")
        {
            // Default replaces the category's list with GameController's Default_availableChannel.
            catergory.availableChannel = GameController.Instance.Default_availableChannel;
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Ascending")
        {
            // Sorted lists are built from CurrentCategories.availableChannel and stored on the
            // argument. When the argument is CurrentCategories, each sort starts from the order
            // left by the previous one; OrderBy is stable, so channels with equal names keep that
            // order.
            catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderBy(o => o.name).ToList();
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "Descending")
        {
            catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderByDescending(o => o.name).ToList();
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortChannels == "TopAdded")
        {
            // TopAdded orders by the added field, largest first, using the default comparer for
            // that field's type.
            catergory.availableChannel = GameController.Instance.CurrentCategories.availableChannel.OrderByDescending(o => o.added).ToList();
        }

        if (catergory != null)
        {
            if (GetComponent<UIController>().SearchText() != string.Empty)
            {
                // Case-insensitive substring match, since both sides are lowered with ToLower: the
                // search "news" matches "World NEWS HD". SearchText() is called again for every
                // channel tested.
                AvailableChannelLive = catergory.availableChannel.Where(x => x.name.ToLower().Contains(GetComponent<UIController>().SearchText().ToLower())).ToList();
                if (AvailableChannelLive.Count == 0)
                {
                    channelList_Text.SetActive(true);
                }
                else
                {
                    channelList_Text.SetActive(false);
                }

                for (int i = 0; i < AvailableChannelLive.Count; i++)
                {

                    GameObject Temobject = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<CateegoryTemplate>().Init(AvailableChannelLive[i]);
                    // i % 100 is 0 for the very first row, so the first yield comes right after
                    // one row has been added.
                    if (i % 100 == 0)
                    {
                        yield return true;
                    }

                }
            }
            else
            {
                if (catergory.availableChannel.Count == 0)
                {
                    channelList_Text.SetActive(true);
                }
                else
                {
                    channelList_Text.SetActive(false);
                }
                for (int i = 0; i < catergory.availableChannel.Count; i++)
                {
                    GameObject Temobject = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                    Temobject.transform.localScale = Vector3.one;
                    Temobject.GetComponent<CateegoryTemplate>().Init(catergory.availableChannel[i]);
                    if (i % 100 == 0)
                    {
                        yield return true;
                    }
                }
            }
        }
        else
        {
            // ALL ignores both sort and search and lists available_channels_LiveStream in its
            // stored order.
            if (GameController.Instance.CurrentUserChannels.available_channels_LiveStream.Count == 0)
            {
                channelList_Text.SetActive(true);
            }
            else
            {
                channelList_Text.SetActive(false);
            }
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.available_channels_LiveStream.Count; i++)
            {
                GameObject Temobject = Instantiate(ChannelLISTTemplate, ChannelListing_Parent);
                Temobject.transform.localScale = Vector3.one;
                Temobject.GetComponent<CateegoryTemplate>().Init(GameController.Instance.CurrentUserChannels.available_channels_LiveStream[i]);
                if (i % 50 == 0)
                {
                    yield return true;
                }

            }
        }

        Loader.Instance.Loaderdeactivation();
    }
    /// <summary>
    /// Gives the scroll view one category's list, or the class-level search results when the movie
    /// search text is not empty, then tells the view the item count. In search mode the catergory
    /// argument is not read, and the view receives whatever the matching builder coroutine last
    /// stored.
    /// </summary>
    public void OpenMovieListPanel(Categories catergory, IPTVScroolView_MovieCategory iptv, TypeOfChannels typeOfChannels)
    {
        DashBoardPanel.SetActive(false);
        if (typeOfChannels == TypeOfChannels.MOVIE)
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AvailableChannelMovie.ToArray());
                iptv.OnItemCountChangeRequested(AvailableChannelMovie.Count);
            }
            else
            {
                iptv.Init(catergory.availableChannel.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableChannel.Count);
            }
        }
        else if (typeOfChannels == TypeOfChannels.SERIES)
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AvailableChannelSeries.ToArray());
                iptv.OnItemCountChangeRequested(AvailableChannelSeries.Count);
            }
            else
            {
                iptv.Init(catergory.availableChannel_Stream.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableChannel_Stream.Count);
            }
        }
        else
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                iptv.Init(AavailableChannelEpisode.ToArray());
                iptv.OnItemCountChangeRequested(AavailableChannelEpisode.Count);
            }
            else
            {
                iptv.Init(catergory.availableEpisode.ToArray());
                iptv.OnItemCountChangeRequested(catergory.availableEpisode.Count);
            }
        }
    }

    /// <summary>
    /// Opens the movie category list unless a refresh is due, using the same flag table as
    /// OpenCatergotyListPanel; its four build branches are identical. A build sets strPanelHeading
    /// to "MOVIES", clears old rows, shows the panel and starts CreateMovieListbyCategory.
    /// </summary>
    public void Call_CreateMovieListbyCategory()
    {
        if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
        {
            System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
            if (ts.Days >= 1)
            {
                if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin"))
                {
                    CheckUpdation(true, true);
                }
                else
                {
                    CheckUpdation(true, false);
                }
            }
            else
            {
                strPanelHeading = "MOVIES";
                DashBoardPanel.SetActive(false);
                GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.MoviesHeading);
                for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                {
                    Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                }
                MovieListPanel.SetActive(true);
                StartCoroutine(CreateMovieListbyCategory());
                // Requested right after the coroutine starts, before it has made any row.
                Loader.Instance.Loaderdeactivation(4);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 1 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
            {
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                if (ts.Days >= 1)
                {
                    CheckUpdation(true, false);
                }
                else
                {
                    strPanelHeading = "MOVIES";
                    DashBoardPanel.SetActive(false);
                    GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.MoviesHeading);
                    for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                    {
                        Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                    }
                    MovieListPanel.SetActive(true);
                    StartCoroutine(CreateMovieListbyCategory());
                    Loader.Instance.Loaderdeactivation(4);
                }
            }
            else if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin") && (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 1))
            {
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                if (ts.Days >= 1)
                {
                    CheckUpdation(false, true);
                }
                else
                {
                    strPanelHeading = "MOVIES";
                    DashBoardPanel.SetActive(false);
                    GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.MoviesHeading);
                    for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                    {
                        Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                    }
                    MovieListPanel.SetActive(true);
                    StartCoroutine(CreateMovieListbyCategory());
                    Loader.Instance.Loaderdeactivation(4);
                }
            }
            else
            {
                strPanelHeading = "MOVIES";
                DashBoardPanel.SetActive(false);
                GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.MoviesHeading);
                for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                {
                    Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                }
                MovieListPanel.SetActive(true);
                StartCoroutine(CreateMovieListbyCategory());
                Loader.Instance.Loaderdeactivation(4);
            }
        }
    }
    /// <summary>
    /// Waits half a second, re-sorts every movie category in place, then adds one row per category
    /// with items, handling one category per frame. Default orders by stream_id, Ascending and
    /// Descending by name, and TopAdded by added, largest first. With search text, a category gets
    /// a row only if at least one movie name contains the text, and Init_Movie still receives the
    /// whole category.
    /// </summary>
    public IEnumerator CreateMovieListbyCategory()
    {
        // Starts false and becomes true once any row has been made; when true, the empty message
        // is hidden.
        bool blnNotFound = false;

        yield return new WaitForSeconds(.5f);
        if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderBy(o => o.stream_id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderBy(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderByDescending(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortMovies == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.OrderByDescending(o => o.added).ToList();
            }
        }

        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Movie.Count; i++)
        {

            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                AvailableChannelMovie = GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.Where(x => x.name.ToLower().Contains(GetComponent<UIController>().SearchTextMovie().ToLower())).ToList();
                if (AvailableChannelMovie.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Movie(GameController.Instance.CurrentUserChannels.categories_Movie[i]);
                }
            }
            else
            {
                if (GameController.Instance.CurrentUserChannels.categories_Movie[i].availableChannel.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Movie(GameController.Instance.CurrentUserChannels.categories_Movie[i]);
                }
            }
            // Re-evaluated after every category, so the final state shows whether any category
            // produced a row. With no categories at all, the message is never changed.
            if (blnNotFound)
            {
                MovieListCategory_Text.SetActive(false);
            }
            else
            {
                MovieListCategory_Text.SetActive(true);
            }
            yield return new WaitForSeconds(0);
        }
    }

    /// <summary>
    /// Series counterpart of Call_CreateMovieListbyCategory with the same flag table. A build sets
    /// strPanelHeading to "SERIES", clears old rows and starts CreateSeriesStreambyCategory.
    /// </summary>
    public void Call_CreateSeriesStreambyCategory()
    {
        if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
        {
            System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
            if (ts.Days >= 1)
            {
                if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin"))
                {
                    CheckUpdation(true, true);
                }
                else
                {
                    CheckUpdation(true, false);
                }
            }
            else
            {
                strPanelHeading = "SERIES";
                GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.SeriesHeading);
                for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                {
                    Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                }
                DashBoardPanel.SetActive(false);
                MovieListPanel.SetActive(true);
                StartCoroutine(CreateSeriesStreambyCategory());
                Loader.Instance.Loaderdeactivation(4);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 1 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 0)
            {
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                if (ts.Days >= 1)
                {
                    CheckUpdation(true, false);
                }
                else
                {
                    strPanelHeading = "SERIES";
                    GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.SeriesHeading);
                    for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                    {
                        Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                    }
                    DashBoardPanel.SetActive(false);
                    MovieListPanel.SetActive(true);
                    StartCoroutine(CreateSeriesStreambyCategory());
                    Loader.Instance.Loaderdeactivation(4);
                }
            }
            else if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin") && (PlayerPrefs.GetInt("PlayerAutoUpdateEpg") == 0 && PlayerPrefs.GetInt("PlayerChannelAutoUpdate") == 1))
            {
                System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("ChannelAutoUpdate"));
                if (ts.Days >= 1)
                {
                    CheckUpdation(false, true);
                }
                else
                {
                    strPanelHeading = "SERIES";
                    GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.SeriesHeading);
                    for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                    {
                        Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                    }
                    DashBoardPanel.SetActive(false);
                    MovieListPanel.SetActive(true);
                    StartCoroutine(CreateSeriesStreambyCategory());
                    Loader.Instance.Loaderdeactivation(4);
                }
            }
            else
            {
                strPanelHeading = "SERIES";
                GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.SeriesHeading);
                for (int i = 0; i < MovieList_Parent_category.childCount; i++)
                {
                    Destroy(MovieList_Parent_category.GetChild(i).gameObject);
                }
                DashBoardPanel.SetActive(false);
                MovieListPanel.SetActive(true);
                StartCoroutine(CreateSeriesStreambyCategory());
                Loader.Instance.Loaderdeactivation(4);
            }

        }
    }

    /// <summary>
    /// Same shape as the movie builder, for series categories. Default orders by series_id and
    /// TopAdded by series_id descending, so TopAdded is the reverse of Default; Ascending and
    /// Descending use name. The empty message is set once, after the loop.
    /// </summary>
    public IEnumerator CreateSeriesStreambyCategory()
    {
        bool blnNotFound = false;
        yield return new WaitForSeconds(.5f);

        if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderBy(o => o.series_id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderBy(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderByDescending(o => o.name).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortSeries == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.OrderByDescending(o => o.series_id).ToList();
            }
        }


        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_SeriesStream.Count; i++)
        {
            // In search mode the loop has no yield, so all matching categories are added in a
            // single frame; without search, one category is handled per frame.
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                AvailableChannelSeries = GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.Where(x => x.name.ToLower().Contains(GetComponent<UIController>().SearchTextMovie().ToLower())).ToList();
                if (AvailableChannelSeries.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Series(GameController.Instance.CurrentUserChannels.categories_SeriesStream[i]);
                }
            }
            else
            {
                if (GameController.Instance.CurrentUserChannels.categories_SeriesStream[i].availableChannel_Stream.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Series(GameController.Instance.CurrentUserChannels.categories_SeriesStream[i]);
                }
                yield return new WaitForSeconds(0);
            }
        }
        if (blnNotFound)
        {
            MovieListCategory_Text.SetActive(false);
        }
        else
        {
            MovieListCategory_Text.SetActive(true);
        }
    }



    /// <summary>
    /// The heading is the selected series' name. With isEpisode true, the back-button flag is set,
    /// the loader shown and the movie-style panel brought forward. With false, only the heading,
    /// row clearing and rebuild happen, and panels and blnEpisode stay as they were.
    /// </summary>
    public void CallCreateEpisodeListPanel(bool isEpisode)
    {
        strPanelHeading = "EPISODE";
        if (isEpisode)
        {
            blnEpisode = true;
        }
        GetComponent<UIController>().SetMovieChannelheading(GameController.Instance.currentAvailableChannel_Stream.name);
        for (int i = 0; i < MovieList_Parent_category.childCount; i++)
        {
            Destroy(MovieList_Parent_category.GetChild(i).gameObject);
        }
        if (isEpisode)
        {
            Loader.Instance.LoaderActivation();
            DashBoardPanel.SetActive(false);
            MovieInfoPanel.SetActive(false);
            SeriesInfoPanel.SetActive(false);
            MovieListPanel.SetActive(true);
        }
        StartCoroutine(CreateEpisodeList());
    }

    /// <summary>
    /// Builds one row per season of the selected series from categories_Seasons. It sorts the
    /// episodes of every season (Default by id, Ascending and Descending by title, TopAdded by id
    /// descending), filters by the search text and yields once per season. The loader is released
    /// at the end with Loaderdeactivation(2f).
    /// </summary>
    IEnumerator CreateEpisodeList()
    {
        bool blnNotFound = false;
        yield return new WaitForSeconds(.5f);


        if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Default")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderBy(o => o.id).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Ascending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderBy(o => o.title).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "Descending")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderByDescending(o => o.title).ToList();
            }
        }
        else if (GameController.Instance.CurrentUserData.SortData.SortEpisode == "TopAdded")
        {
            for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
            {
                GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.OrderByDescending(o => o.id).ToList();
            }
        }

        for (int i = 0; i < GameController.Instance.CurrentUserChannels.categories_Seasons.Count; i++)
        {
            if (GetComponent<UIController>().SearchTextMovie() != string.Empty)
            {
                // Episodes match on title, lowered on both sides, while movies and series match on
                // name.
                AavailableChannelEpisode = GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.Where(x => x.title.ToLower().Contains(GetComponent<UIController>().SearchTextMovie().ToLower())).ToList();
                if (AavailableChannelEpisode.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Episode(GameController.Instance.CurrentUserChannels.categories_Seasons[i]);
                }
            }
            else
            {
                if (GameController.Instance.CurrentUserChannels.categories_Seasons[i].availableEpisode.Count > 0)
                {
                    blnNotFound = true;
                    GameObject Temobject = Instantiate(MovieListTemplate_category, MovieList_Parent_category);
                    Temobject.GetComponent<movieCategory>().Init_Episode(GameController.Instance.CurrentUserChannels.categories_Seasons[i]);
                }
            }
            yield return new WaitForSeconds(0);

        }
        if (blnNotFound)
        {
            MovieListCategory_Text.SetActive(false);
        }
        else
        {
            MovieListCategory_Text.SetActive(true);
        }
        Loader.Instance.Loaderdeactivation(2f);
    }

    /// <summary>
    /// Shows the account panel and fills it from CurrentUserData.user_info. An empty exp_date shows
    /// "Unlimited"; otherwise exp_date and created_at are parsed as float Unix timestamps and
    /// formatted as full month name, two-digit day, a comma and four-digit year, with no space
    /// after the comma. A null exp_date is not equal to string.Empty, so it reaches float.Parse,
    /// which throws.
    /// </summary>
    public void UserInfo()
    {
        Loader.Instance.LoaderActivation();
        DashBoardPanel.SetActive(false);
        UserInfoPanel.SetActive(true);
        Username.text = GameController.Instance.CurrentUserData.user_info.username;
        AccountStatus.text = GameController.Instance.CurrentUserData.user_info.status;
        if (GameController.Instance.CurrentUserData.user_info.exp_date == string.Empty)
        {
            ExpiryDate.text = "Unlimited";
        }
        else
        {
            ExpiryDate.text = UIController.UnixTimeStampToDateTime(float.Parse(GameController.Instance.CurrentUserData.user_info.exp_date)).ToString("MMMM dd,yyyy");
        }

        // "0" shows NO and any other integer shows YES; text that is not an integer makes
        // int.Parse throw, so the remaining fields are not set.
        if (int.Parse(GameController.Instance.CurrentUserData.user_info.is_trial) == 0)
        {
            IsTrial.text = "NO";
        }
        else
        {
            IsTrial.text = "YES";
        }

        ActiveConnection.text = GameController.Instance.CurrentUserData.user_info.active_cons;
        CreatedAt.text = UIController.UnixTimeStampToDateTime(float.Parse(GameController.Instance.CurrentUserData.user_info.created_at)).ToString("MMMM dd,yyyy");
        MaxConnection.text = GameController.Instance.CurrentUserData.user_info.max_connections;
        Loader.Instance.Loaderdeactivation();
    }

    public void BacktoDashboardFromUserInfo()
    {
        UserInfoPanel.SetActive(false);
        DashBoardPanel.SetActive(true);
    }
    public void OpenAboutUs()
    {
        DashBoardPanel.SetActive(false);
        AboutUsPanel.SetActive(true);
    }
    public void BaxkToDashboardFromAboutUs()
    {
        DashBoardPanel.SetActive(true);
        AboutUsPanel.SetActive(false);
    }
    /// <summary>
    /// Updates the clock every frame, then resizes four grids only when ChannelList_Parent's width
    /// has changed. Cell widths are the parent width divided by 2.15 for the three two-column grids
    /// and by 4.1 for the four-column guide grid. A 1075-unit width gives 500 by 155.6 cells, and
    /// an 820-unit guide width gives 200 by 150. The other three grids are recalculated only when
    /// that first width changes.
    /// </summary>
    private void Update()
    {
        // "h:mm tt" gives 12-hour time without a leading zero, such as 9:05 PM; the AM/PM text
        // follows the current culture.
        TimeTxt.text = System.DateTime.Now.ToString("h:mm tt");
        DateTxt.text = System.DateTime.Now.ToString("MMMM dd,yyyy");
        float cs;
        cs = ChannelList_Parent.GetComponent<RectTransform>().rect.width;
        if (fltCellSize != cs)
        {
            fltCellSize = cs;
            // get the grid
            var myGrid = ChannelList_Parent.GetComponent<GridLayoutGroup>();
            // width and height
            Vector2 size = new Vector2(cs / 2.15f, 155.6f);
            // set grid size
            myGrid.cellSize = size;

            cs = ChannelListing_Parent.GetComponent<RectTransform>().rect.width;
            myGrid = ChannelListing_Parent.GetComponent<GridLayoutGroup>();
            size = new Vector2(cs / 2.15f, 155.6f);
            myGrid.cellSize = size;

            cs = ManageUserList_Parent.GetComponent<RectTransform>().rect.width;
            myGrid = ManageUserList_Parent.GetComponent<GridLayoutGroup>();
            size = new Vector2(cs / 2.15f, 160);
            myGrid.cellSize = size;
            cs = Epg_Parent.GetComponent<RectTransform>().rect.width;
            myGrid = Epg_Parent.GetComponent<GridLayoutGroup>();
            size = new Vector2(cs / 4.1f, 150);
            myGrid.cellSize = size;
        }
    }

    /// <summary>
    /// Each link method below passes a fixed address to Application.OpenURL, which hands it to the
    /// system's browser, store or mail handler; nothing is returned or checked.
    /// </summary>
    public void OpenAndroidAppLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tvbox");
    }
    public void OpenSmarterPlayerLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.player&rdid=com.example.player");
    }
    public void OpeniOsAppLink()
    {
        Application.OpenURL("https://itunes.apple.com/us/app/tv-player/id0000000000?mt=8");
    }
    public void OpenWindowsLink()
    {
        Application.OpenURL("https://www.vendor.example/clients/cart.php?gid=29");
    }
    public void OpenMacLink()
    {
        Application.OpenURL("https://www.vendor.example/clients/dl.php?type=d&id=70");
    }
    public void OpenWebTvLink()
    {
        Application.OpenURL("https://www.vendor.example/clients/cart.php?gid=25");
    }
    public void OpenBillingSolutionLink()
    {
        Application.OpenURL("https://www.vendor.example/iptv-billing-solution/");
    }
    public void OpenWebsiteLink()
    {
        Application.OpenURL("http://vendor.example/");
    }
    /// <summary>
    /// The mailto scheme opens a new message in the default mail client instead of a web page.
    /// </summary>
    public void OpenEmailLink()
    {
        Application.OpenURL("mailto:help@vendor.example");
    }
    /// <summary>
    /// Acts on the dropdown's current value: 0 returns to the dashboard, 1 opens the refresh popup,
    /// 2 opens the sorting panel with TopAdded shown except on the category list, and 3 opens the
    /// logout popup. Any other value does nothing.
    /// </summary>
    public void MenuOption()
    {
        if (menuDropDown.value == 0)
        {
            Loader.Instance.LoaderActivation();
            // ShowDashBoard stops all coroutines on this component, including unfinished list
            // builders, before the dashboard is shown.
            ShowDashBoard();
            Loader.Instance.Loaderdeactivation();
        }
        else if (menuDropDown.value == 1)
        {
            RefreshLiveMoviesSeries.SetActive(true);
        }
        else if (menuDropDown.value == 2)
        {
            GameObject objcategory = GameObject.Find("CategoryList");
            if (objcategory) 
            {
                SortTopAdded.SetActive(false);
            }
            else 
            {
                SortTopAdded.SetActive(true);
            }
            SortingPanel.SetActive(true);
        }
        else if (menuDropDown.value == 3)
        {
            LogoutPopupPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Toggles the menu by looking for an active object named "MenuPanel". GameObject.Find skips
    /// inactive objects, so the menu is hidden when such an object is active and shown otherwise.
    /// </summary>
    public void ShowHideMenu()
    {
        GameObject Menupanel = GameObject.Find("MenuPanel");
        if (Menupanel)
        {
            Menu.SetActive(false);
        }
        else
        {
            Menu.SetActive(true);
        }
    }
    void Start()
    {
    }

    #region EPGPANEL
    /// <summary>
    /// Sets the install or update caption by whether EPGDATA.bin exists, shows the guide panel and
    /// builds the guide for the selected channel over the following frames.
    /// </summary>
    public void GenerateEpgList()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/EPGDATA.bin"))
        {
            btnEpgInstall.text = GameController.Instance.EpgPanelBtnUpdateEpg;
        }
        else
        {
            btnEpgInstall.text = GameController.Instance.EpgPanelBtnInstallEpg;
        }
        EpgPanel.SetActive(true);
        StartCoroutine(GenerateList());
    }
    /// <summary>
    /// True when the cache file that ResolvePath derives from the icon address exists.
    /// </summary>
    bool IsImageSaved(string fileName)
    {
        if (!System.IO.File.Exists(ResolvePath(fileName)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    string ResolvePath(string fileName)
    {
        fileName = fileName.Replace("/", string.Empty);
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(":", string.Empty);
        fileName = fileName.Replace("=", string.Empty);
        fileName = fileName.Replace("?", string.Empty);
        return Application.persistentDataPath + "/" + fileName + ".png"; //EPG Channel Image
    }
    /// <summary>
    /// Loads the selected channel's guide entries and icon, clears the old cells, adds a header row
    /// and then one four-cell row per programme, yielding after each programme.
    /// </summary>
    IEnumerator GenerateList()
    {
        GameController.Instance.EpgPrograme.Clear();
        GameController.Instance.EpgPrograme = null;
        // channelIndex must be a valid index into the selected category's channel list, so a
        // category has to be selected; CurrentCategories is dereferenced here without a null
        // check.
        GameController.Instance.currentAvailableChannel = GameController.Instance.CurrentCategories.availableChannel[GameController.Instance.channelIndex];
        // Keeps only entries whose channel equals this channel's epg_channel_id, ordered by the
        // start string with the default string comparer.
        GameController.Instance.EpgPrograme = GameController.Instance.CurrentEPGData.epgProgramme.FindAll(x => x.channel == GameController.Instance.currentAvailableChannel.epg_channel_id).OrderBy(o => o.start).ToList();
        EpgChannelName.text = GameController.Instance.currentAvailableChannel.name;
        // Icons are read only from the local cache; nothing here downloads a missing icon.
        if (!string.IsNullOrEmpty(GameController.Instance.currentAvailableChannel.stream_icon))
        {
            if (IsImageSaved(GameController.Instance.currentAvailableChannel.stream_icon))
            {
                var bytes = System.IO.File.ReadAllBytes(ResolvePath(GameController.Instance.currentAvailableChannel.stream_icon));
                // The icon texture of the previous opening is freed before a new one is made.
                Destroy(EpgChannelTexture);
                Texture2D texture2 = new Texture2D(50, 50);
                EpgChannelTexture = texture2;
                // LoadImage replaces the 50 by 50 size with the decoded image's size, so the
                // sprite rectangle below uses the real dimensions.
                texture2.LoadImage(bytes);
                texture2.Apply();
                // A pivot of (0, 0) puts the sprite's origin at its bottom-left corner.
                EpgChannelImage.sprite = Sprite.Create(texture2, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0f, 0f));
            }
            else
            {
                EpgChannelImage.sprite = EpgChannelImageBlank;
            }
        }
        else
        {
            EpgChannelImage.sprite = EpgChannelImageBlank;
        }

        for (int i = 0; i < Epg_Parent.childCount; i++)
        {
            Destroy(Epg_Parent.GetChild(i).gameObject);
        }

        // Header row: four cells, all made from EpgStartTemplate, carry GameController's column
        // captions so they line up with the four cells of each programme row.
        GameObject objStart = Instantiate(EpgStartTemplate, Epg_Parent);
        objStart.transform.localScale = Vector3.one;
        objStart.GetComponent<EpgTemplate>().Init(GameController.Instance.EpgStartTime);
        GameObject objEnd = Instantiate(EpgStartTemplate, Epg_Parent);
        objEnd.transform.localScale = Vector3.one;
        objEnd.GetComponent<EpgTemplate>().Init(GameController.Instance.EpgEndTime);
        GameObject objTitle = Instantiate(EpgStartTemplate, Epg_Parent);
        objTitle.transform.localScale = Vector3.one;
        objTitle.GetComponent<EpgTemplate>().Init(GameController.Instance.EpgTitle);
        GameObject objDesc = Instantiate(EpgStartTemplate, Epg_Parent);
        objDesc.transform.localScale = Vector3.one;
        objDesc.GetComponent<EpgTemplate>().Init(GameController.Instance.EpgDesc);
        if (GameController.Instance.EpgPrograme.Count > 0)
        {
            EpgRecordNotFound.SetActive(false);
            ObjEpgInstall.SetActive(false);
            // Builds the source time-zone offset from the part after the space in the first
            // programme's start stamp. Substring(0,3) keeps the sign with the hours and the sign
            // is put before Substring(3,2), the minutes, so "+0530" gives 5 h 30 min and "-0330"
            // gives -3 h -30 min. This one offset is applied to every programme in the list.
            System.TimeSpan ts = new System.TimeSpan(int.Parse(GameController.Instance.EpgPrograme[0].start.Split(char.Parse(" "))[1].Substring(0, 3)), int.Parse(GameController.Instance.EpgPrograme[0].start.Split(char.Parse(" "))[1].Substring(0, 1) + GameController.Instance.EpgPrograme[0].start.Split(char.Parse(" "))[1].Substring(3, 2)), 0);
            // Each stamp's first part holds year, month, day, hour, minute and second digits at
            // fixed offsets. These are rearranged into year/month/day hour:minute:second text and
            // parsed by Convert.ToDateTime with the current culture; for example, trailing digits
            // 203000 become 20:30:00.
            foreach (var item in GameController.Instance.EpgPrograme)
            {
                ///Get Playtime
                string strPlayTime = item.start.Split(char.Parse(" "))[0].Substring(0, 4) + "/" + item.start.Split(char.Parse(" "))[0].Substring(4, 2) + "/"
                    + item.start.Split(char.Parse(" "))[0].Substring(6, 2) + " " + item.start.Split(char.Parse(" "))[0].Substring(8, 2) + ":" + item.start.Split(char.Parse(" "))[0].Substring(10, 2)
                    + ":" + item.start.Split(char.Parse(" "))[0].Substring(12, 2);
                ///Get StopTime
                string strStopTime = item.stop.Split(char.Parse(" "))[0].Substring(0, 4) + "/" + item.stop.Split(char.Parse(" "))[0].Substring(4, 2) + "/"
                    + item.stop.Split(char.Parse(" "))[0].Substring(6, 2) + " " + item.stop.Split(char.Parse(" "))[0].Substring(8, 2) + ":" + item.stop.Split(char.Parse(" "))[0].Substring(10, 2)
                    + ":" + item.stop.Split(char.Parse(" "))[0].Substring(12, 2);
                //Convert to datetime
                System.DateTime dtPayTime = System.Convert.ToDateTime(strPlayTime);
                //Fix time 
                System.DateTime dtCurPlayTime = dtPayTime.Add(System.DateTime.Now - (System.DateTime.UtcNow + ts));
                // Now − (UtcNow + ts) equals the device's UTC offset minus the source offset. A
                // device at UTC+1 with a source at +05:30 gives 1 h − 5 h 30 min = −4 h 30 min, so
                // a programme starting at 20:00 source time shows 15:30, the same instant in local
                // time. The stop time gets the same shift.
                System.DateTime dtCurStopTime = System.Convert.ToDateTime(strStopTime).Add((System.DateTime.Now - (System.DateTime.UtcNow + ts)));

                GameObject objStart1 = Instantiate(EpgStartTemplate, Epg_Parent);
                objStart1.transform.localScale = Vector3.one;
                // "hh" selects 12-hour text with AM/PM; any other value, including an absent key,
                // gives 24-hour text.
                if (PlayerPrefs.GetString("PlayerTimeFormat") == "hh")
                {
                    objStart1.GetComponent<EpgTemplate>().Init(dtCurPlayTime.ToString("dd-MMM-yyyy hh:mm tt"));
                }
                else
                {
                    objStart1.GetComponent<EpgTemplate>().Init(dtCurPlayTime.ToString("dd-MMM-yyyy HH:mm"));
                }
                // The end cell uses EpgEndTimeTemplate, while the start cell above uses
                // EpgStartTemplate.
                GameObject objEnd1 = Instantiate(EpgEndTimeTemplate, Epg_Parent);
                objEnd1.transform.localScale = Vector3.one;
                if (PlayerPrefs.GetString("PlayerTimeFormat") == "hh")
                {
                    objEnd1.GetComponent<EpgTemplate>().Init(dtCurStopTime.ToString("dd-MMM-yyyy hh:mm tt"));
                }
                else
                {
                    objEnd1.GetComponent<EpgTemplate>().Init(dtCurStopTime.ToString("dd-MMM-yyyy HH:mm"));
                }
                GameObject objTitle1 = Instantiate(EpgTitleTemplate, Epg_Parent);
                objTitle1.transform.localScale = Vector3.one;
                objTitle1.GetComponent<EpgTemplate>().Init(item.title);
                GameObject objDesc1 = Instantiate(EpgDescTemplate, Epg_Parent);
                objDesc1.transform.localScale = Vector3.one;
                objDesc1.GetComponent<EpgTemplate>().Init(item.desc);


                // One programme row is added per frame.
                yield return true;
            }
        }
        else
        {
            // No programmes match this channel, so the not-found message and the install control
            // are shown in place of rows.
            EpgRecordNotFound.SetActive(true);
            ObjEpgInstall.SetActive(true);
        }
    }
    #endregion EPGPANEL
    /// <summary>
    /// Wraps the single adapter in a one-element array and passes it and every option on to the
    /// array overload.
    /// </summary>
    public void Init(ISRIA adapter, bool addGravityCommand = true, bool addItemEdgeFreezeCommand = true, bool addContentEdgeFreezeCommand = true, bool addServerDelaySetting = true, bool addOneItemAddRemovePanel = true)
    {
        Init(new ISRIA[] { adapter }, addGravityCommand, addItemEdgeFreezeCommand, addContentEdgeFreezeCommand, addServerDelaySetting, addOneItemAddRemovePanel);
    }
    /// <summary>
    /// Only the adapters are kept; the boolean options are accepted but none of them is read.
    /// </summary>
    public void Init(ISRIA[] adapters, bool addGravityCommand = true, bool addItemEdgeFreezeCommand = true, bool addContentEdgeFreezeCommand = true, bool addServerDelaySetting = true, bool addOneItemAddRemovePanel = true)
    {
        _Adapters = adapters;
    }

}
