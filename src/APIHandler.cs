using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EPGdata;
using LitJson;
using UnityEngine;

/// <summary>
/// The calls to the IPTV panel (player_api.php and xmltv.php), as coroutines. A download error or
/// a refused login is shown through the ErrorManager.
/// </summary>
public class APIHandler : MonoBehaviour
{
    /// <summary>False when the last DownloadLists met an error.</summary>
    public bool LastDownloadOk;

    private string responseText;

    private static string BaseUrl()
    {
        ServerInfo server = GameController.Instance.CurrentUserData.server_info;
        return server.server_protocol + "://" + server.url + ":" + server.port + "/";
    }

    private static string Credentials()
    {
        UserInfo user = GameController.Instance.CurrentUserData.user_info;
        return "username=" + Uri.EscapeDataString(user.username) + "&password=" + Uri.EscapeDataString(user.password);
    }

    /// <summary>Downloads a URL into responseText, under the loader; null after an error, which is shown.</summary>
    private IEnumerator Download(string url)
    {
        responseText = null;
        Loader.Instance.LoaderActivation();
        WWW www = new WWW(url);
        yield return www;
        Loader.Instance.Loaderdeactivation();
        if (!string.IsNullOrEmpty(www.error))
        {
            ErrorManager.Instance.showError(www.error);
        }
        else
        {
            responseText = www.text;
        }
        www.Dispose();
    }

    /// <summary>
    /// Logs in at the portal; an accepted account is saved in the stored table (keeping the sort
    /// choices of a known account) and handed to onAccepted.
    /// </summary>
    public IEnumerator Login(string username, string password, string portal, Action<USERDATA> onAccepted)
    {
        yield return Download(portal.TrimEnd('/') + "/player_api.php?username=" + Uri.EscapeDataString(username) + "&password=" + Uri.EscapeDataString(password));
        if (responseText == null)
        {
            yield break;
        }
        USERDATA userData = JsonMapper.ToObject<USERDATA>(responseText);
        if (userData.user_info == null || userData.user_info.auth != 1)
        {
            ErrorManager.Instance.showError("Invalid username or password");
            yield break;
        }
        Dictionary<string, USERDATA> usersData = DataHandler.GetUsersdata();
        if (usersData.TryGetValue(userData.user_info.username, out USERDATA known))
        {
            userData.SortData = known.SortData;
        }
        usersData[userData.user_info.username] = userData;
        DataHandler.SaveUsersdata(usersData);
        onAccepted(userData);
    }

    /// <summary>
    /// Downloads the six lists of the current account and groups the items into their categories.
    /// </summary>
    public IEnumerator DownloadLists()
    {
        LastDownloadOk = false;
        string api = BaseUrl() + "player_api.php?" + Credentials() + "&action=";
        var texts = new List<string>();
        foreach (string action in new[] { "get_live_categories", "get_live_streams", "get_vod_categories", "get_vod_streams", "get_series_categories", "get_series" })
        {
            yield return Download(api + action);
            if (responseText == null)
            {
                yield break;
            }
            texts.Add(responseText);
        }
        UserChannels channels = new UserChannels();
        channels.categories_LiveStream = JsonMapper.ToObject<List<Categories>>(texts[0]);
        channels.available_channels_LiveStream = JsonMapper.ToObject<List<AvailableChannel>>(texts[1]);
        channels.categories_Movie = JsonMapper.ToObject<List<Categories>>(texts[2]);
        channels.available_channele_Movie = JsonMapper.ToObject<List<AvailableChannel>>(texts[3]);
        channels.categories_SeriesStream = JsonMapper.ToObject<List<Categories>>(texts[4]);
        channels.available_channels_SeriesStream = JsonMapper.ToObject<List<AvailableChannel_Stream>>(texts[5]);
        foreach (Categories category in channels.categories_LiveStream)
        {
            category.availableChannel = channels.available_channels_LiveStream.FindAll(x => x.category_id == category.category_id);
        }
        foreach (Categories category in channels.categories_Movie)
        {
            category.availableChannel = channels.available_channele_Movie.FindAll(x => x.category_id == category.category_id);
        }
        foreach (Categories category in channels.categories_SeriesStream)
        {
            category.availableChannel_Stream = channels.available_channels_SeriesStream.FindAll(x => x.category_id == category.category_id);
        }
        GameController.Instance.CurrentUserChannels = channels;
        GameController.Instance.Default_categories_LiveStream = channels.categories_LiveStream;
        LastDownloadOk = true;
    }

    /// <summary>Fetches a movie's info, fills the movie info panel and raises MovieInfoGetSuccesFully.</summary>
    public IEnumerator MovieInfo(AvailableChannel movie)
    {
        yield return Download(BaseUrl() + "player_api.php?" + Credentials() + "&action=get_vod_info&vod_id=" + movie.stream_id);
        if (responseText == null)
        {
            yield break;
        }
        JsonData answer = JsonMapper.ToObject(responseText);
        JsonData info = answer["info"];
        JsonData movieData = answer["movie_data"];
        GameController.Instance.currentAvailableChannel = movie;
        movie.container_extension = (string)movieData["container_extension"];
        GameController.Instance.UIControllerInstance.SetMovieInfo(movie.name, info.ContainsKey("plot") ? (string)info["plot"] : string.Empty);
        GameController.Instance.RaiseMovieInfoGetSuccesFully();
    }

    /// <summary>
    /// Fetches a series' info: its episodes go, a season a category, into categories_Seasons; then
    /// raises SeiesInfoGetSuccessFully.
    /// </summary>
    public IEnumerator SeriesInfo(AvailableChannel_Stream series)
    {
        yield return Download(BaseUrl() + "player_api.php?" + Credentials() + "&action=get_series_info&series_id=" + series.series_id);
        if (responseText == null)
        {
            yield break;
        }
        JsonData answer = JsonMapper.ToObject(responseText);
        JsonData episodes = answer["episodes"];
        var seasons = new List<Categories>();
        foreach (string season in episodes.Keys)
        {
            seasons.Add(new Categories
            {
                category_id = season,
                category_name = "Season " + season,
                availableEpisode = JsonMapper.ToObject<List<Episode>>(episodes[season].ToJson()),
            });
        }
        GameController.Instance.CurrentUserChannels.categories_Seasons = seasons;
        JsonData info = answer["info"];
        GameController.Instance.UIControllerInstance.SetSeriesInfo(series.name, info.ContainsKey("plot") ? (string)info["plot"] : series.plot);
        GameController.Instance.RaiseSeiesInfoGetSuccessFully();
    }

    /// <summary>Downloads the XMLTV guide into CurrentEPGData and saves it as EPGDATA.bin.</summary>
    public IEnumerator Epg()
    {
        yield return Download(BaseUrl() + "xmltv.php?" + Credentials());
        if (responseText == null)
        {
            yield break;
        }
        EpgData guide = new EpgData();
        guide.epgProgramme = XDocument.Parse(responseText).Root.Elements("programme").Select(p => new Programme
        {
            channel = (string)p.Attribute("channel"),
            start = (string)p.Attribute("start"),
            stop = (string)p.Attribute("stop"),
            title = (string)p.Element("title"),
            desc = (string)p.Element("desc"),
        }).ToList();
        GameController.Instance.CurrentEPGData = guide;
        System.IO.File.WriteAllText(Application.persistentDataPath + "/EPGDATA.bin", JsonMapper.ToJson(guide));
    }
}
