/*
 * Holds the widgets the screens share and turns their events into calls on GameController and
 * ScreenHandler. Both login forms start the API handler's Login coroutine; the client form then
 * saves the credentials and waits until GameController reports the live, movie and series lists
 * loaded before it opens the dashboard. Each search box has a flag that must be on for its text to
 * count, so SearchText and SearchTextMovie give an empty string while a box is hidden. Every edit
 * or toggle that changes the filter rebuilds the matching list through ScreenHandler.
 * PlayInMoviePlayer builds the stream address from the current account's server and user info.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The controls the screens share: login fields, search boxes, headings, info panels, the live
/// player's now/next texts, and the movie player.
/// </summary>
public class UIController : MonoBehaviour
{
    [Header("Login")]
    public InputField UserName_InputField;
    public InputField Password_InputField;
    public InputField PortalUrl_InputField;
    public InputField ClientUserName_InputField;
    public InputField ClientPassword_InputField;
    public Dropdown multiDnsDropdown;
    public GameObject SwitchUserPanel;

    [Header("Search")]
    public GameObject SearchBox;
    public InputField Search_InputField;
    public bool blnSearch;
    public GameObject MovieSearchBox;
    public InputField MovieSearch_InputField;
    public bool blnSearchMovie;

    [Header("Headings")]
    public Text ChannelListHeading;
    public Text LiveChannelHeading;
    public Text MovieChannelHeading;

    [Header("Info")]
    public Text MovieName;
    public Text MoviePlot;
    public Text SeriesName;
    public Text SeriesPlot;

    [Header("Live player")]
    public GameObject InnerCircleRawImageLive;
    public GameObject ErrorTextLive;
    public Slider LiveSlider;
    public Text NowPlaying;
    public Text NowProgrammeTime;
    public Text nextProgramme;
    public Text NextProgrammeTime;
    public GameObject objNowPlaying;
    public GameObject objNextPlaying;

    private ScreenHandler screenHandler;

    private void Awake()
    {
        // ScreenHandler must sit on this same GameObject, since the rebuild and dashboard calls
        // below go through it.
        screenHandler = GetComponent<ScreenHandler>();
        // These listeners fire on every text change, including the clearing that ShowHideSearchBox
        // does.
        Search_InputField.onValueChanged.AddListener(OnSearchChanged);
        MovieSearch_InputField.onValueChanged.AddListener(OnMovieSearchChanged);
    }

    public void Login()
    {
        // Each field only has to be non-empty, so text of nothing but spaces passes.
        if (UserName_InputField.text == string.Empty || Password_InputField.text == string.Empty || PortalUrl_InputField.text == string.Empty)
        {
            ErrorManager.Instance.showError("Please enter username, password and portal URL");
            return;
        }
        // The callback ignores the user data it receives and only raises the login event.
        StartCoroutine(GameController.Instance.APIhandlerInstance.Login(UserName_InputField.text, Password_InputField.text, PortalUrl_InputField.text,
            userData => GameController.Instance.RaiseLoginSuccessful()));
    }

    public void ClientLogin()
    {
        if (ClientUserName_InputField.text == string.Empty || ClientPassword_InputField.text == string.Empty)
        {
            ErrorManager.Instance.showError("Please enter username and password");
            return;
        }
        // The portal address is the selected option's text, while OpenClientDashboard saves the
        // option's index.
        StartCoroutine(GameController.Instance.APIhandlerInstance.Login(ClientUserName_InputField.text, ClientPassword_InputField.text,
            multiDnsDropdown.options[multiDnsDropdown.value].text, userData => StartCoroutine(OpenClientDashboard(userData))));
    }

    private IEnumerator OpenClientDashboard(USERDATA userData)
    {
        // The values are read from the fields as they are when the login answer arrives, not when
        // the button was pressed.
        PlayerPrefs.SetString("Userid", ClientUserName_InputField.text);
        PlayerPrefs.SetString("Password", ClientPassword_InputField.text);
        PlayerPrefs.SetInt("Portal", multiDnsDropdown.value);
        GameController.Instance.CurrentUserData = userData;
        GameController.Instance.UpdateMovieLiveSeries();
        // Polls once a frame; if the flag never turns true, the login event and dashboard never
        // come.
        while (!GameController.Instance.IsUpdationCompleted)
        {
            yield return null;
        }
        GameController.Instance.RaiseLoginSuccessful();
        screenHandler.ShowDashBoard();
    }

    public void HideSwitchUser()
    {
        SwitchUserPanel.SetActive(false);
    }

    public void ShowHideSearchBox(bool show)
    {
        // The flag is turned off before the text is cleared, so the clearing edit reaches
        // OnSearchChanged with blnSearch false and causes no rebuild.
        blnSearch = show;
        if (!show)
        {
            Search_InputField.text = string.Empty;
        }
        SearchBox.SetActive(show);
    }

    public void ShowHideMovieSearchBox(bool show)
    {
        blnSearchMovie = show;
        if (!show)
        {
            MovieSearch_InputField.text = string.Empty;
        }
        MovieSearchBox.SetActive(show);
    }

    /// <summary>The channel list's search button: shows the box, or hides it and drops the filter.</summary>
    public void ToggleSearch()
    {
        // Read before toggling: if the open box holds "news", filtered is true, so hiding clears
        // the text and the full list is rebuilt once; if the box was closed, SearchText gives ""
        // and the box just opens.
        bool filtered = SearchText() != string.Empty;
        ShowHideSearchBox(!blnSearch);
        if (filtered)
        {
            RebuildChannelList();
        }
    }

    /// <summary>The movie list's search button: shows the box, or hides it and drops the filter.</summary>
    public void ToggleMovieSearch()
    {
        // Same order as ToggleSearch, so hiding the box with text in it rebuilds the list once
        // without the filter.
        bool filtered = SearchTextMovie() != string.Empty;
        ShowHideMovieSearchBox(!blnSearchMovie);
        if (filtered)
        {
            RebuildMovieList();
        }
    }

    public string SearchText()
    {
        // A hidden box gives no filter, whatever its field holds.
        return blnSearch ? Search_InputField.text : string.Empty;
    }

    public string SearchTextMovie()
    {
        return blnSearchMovie ? MovieSearch_InputField.text : string.Empty;
    }

    private void OnSearchChanged(string text)
    {
        if (blnSearch)
        {
            RebuildChannelList();
        }
    }

    private void OnMovieSearchChanged(string text)
    {
        if (blnSearchMovie)
        {
            RebuildMovieList();
        }
    }

    private void RebuildChannelList()
    {
        // Stops every coroutine running on ScreenHandler first, so work from an earlier rebuild
        // does not run alongside the new one.
        screenHandler.StopAllCoroutines();
        screenHandler.OpenChannelListPanel(GameController.Instance.CurrentCategories);
    }

    private void RebuildMovieList()
    {
        screenHandler.StopAllCoroutines();
        // The panel heading chooses the list; any other heading rebuilds nothing, though the
        // coroutines have already been stopped.
        if (screenHandler.strPanelHeading == "MOVIES")
        {
            screenHandler.Call_CreateMovieListbyCategory();
        }
        else if (screenHandler.strPanelHeading == "SERIES")
        {
            screenHandler.Call_CreateSeriesStreambyCategory();
        }
        else if (screenHandler.strPanelHeading == "EPISODE")
        {
            screenHandler.CallCreateEpisodeListPanel(false);
        }
    }

    public void SetChannelListHeading(string heading)
    {
        ChannelListHeading.text = heading;
    }

    public void SetLiveChannelHeading(string heading)
    {
        LiveChannelHeading.text = heading;
    }

    public void SetMovieChannelheading(string heading)
    {
        MovieChannelHeading.text = heading;
    }

    public void SetMovieInfo(string name, string plot)
    {
        MovieName.text = name;
        MoviePlot.text = plot;
    }

    public void SetSeriesInfo(string name, string plot)
    {
        SeriesName.text = name;
        SeriesPlot.text = plot;
    }

    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        // Counts seconds from the Unix epoch in UTC, then shifts to the machine's zone; 86400
        // gives one day after the epoch.
        return DateTime.UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
    }

    /// <summary>Plays the movie of the movie info panel.</summary>
    public void PlayMovie()
    {
        // Uses the channel GameController holds as current, with "movie" as the path segment.
        AvailableChannel movie = GameController.Instance.currentAvailableChannel;
        PlayInMoviePlayer("movie", movie.stream_id, movie.container_extension);
    }

    /// <summary>Plays protocol://url:port/api/user/password/id.extension in the movie player.</summary>
    public void PlayInMoviePlayer(string api, int id, string extension)
    {
        ServerInfo server = GameController.Instance.CurrentUserData.server_info;
        UserInfo user = GameController.Instance.CurrentUserData.user_info;
        GameController.Instance.umpPlayerObj_Mov.SetActive(true);
        UMPUIExample player = GameController.Instance.umpPlayerObj_Mov.GetComponent<UMPUIExample>();
        // The parts are joined as they are, with nothing encoded; for api "movie", id 42 and
        // extension "mp4" the address ends in /movie/<username>/<password>/42.mp4.
        player._videoPath.text = server.server_protocol + "://" + server.url + ":" + server.port + "/" + api + "/" + user.username + "/" + user.password + "/" + id + "." + extension;
        player.OnPlayClick();
    }
}
