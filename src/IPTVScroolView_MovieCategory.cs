using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tiles of one movie-list row: movies, series or episodes. A movie tile fetches the movie's
/// info, a series tile the series' info, and an episode tile plays the episode.
/// </summary>
public class IPTVScroolView_MovieCategory : MonoBehaviour, ISRIA
{
    [SerializeField] private GameObject TileTemplate;
    [SerializeField] private Transform Content;
    private object[] items = new object[0];

    public void Init(object[] data)
    {
        items = data;
    }

    public void OnItemCountChangeRequested(int count)
    {
        for (int i = 0; i < Content.childCount; i++)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        for (int i = 0; i < count; i++)
        {
            object item = items[i];
            GameObject tile = Instantiate(TileTemplate, Content);
            tile.transform.localScale = Vector3.one;
            tile.GetComponentInChildren<Text>().text = item is Episode episode ? episode.title : item is AvailableChannel_Stream series ? series.name : ((AvailableChannel)item).name;
            tile.GetComponent<Button>().onClick.AddListener(() => OnTileClick(item));
        }
    }

    private void OnTileClick(object item)
    {
        APIHandler api = GameController.Instance.APIhandlerInstance;
        if (item is AvailableChannel movie)
        {
            api.StartCoroutine(api.MovieInfo(movie));
        }
        else if (item is AvailableChannel_Stream series)
        {
            GameController.Instance.currentAvailableChannel_Stream = series;
            api.StartCoroutine(api.SeriesInfo(series));
        }
        else if (item is Episode episode)
        {
            GameController.Instance.UIControllerInstance.PlayInMoviePlayer("series", episode.id, episode.container_extension);
        }
    }
}
