using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A category row of the movie list (or a season row of the episode list) with its tiles.
/// </summary>
public class movieCategory : MonoBehaviour
{
    [SerializeField] private Text Name;
    [SerializeField] private IPTVScroolView_MovieCategory ScrollView;

    public void Init_Movie(Categories category)
    {
        Init(category, TypeOfChannels.MOVIE);
    }

    public void Init_Series(Categories category)
    {
        Init(category, TypeOfChannels.SERIES);
    }

    public void Init_Episode(Categories category)
    {
        Init(category, TypeOfChannels.EPISODE);
    }

    private void Init(Categories category, TypeOfChannels type)
    {
        Name.text = category.category_name;
        GameController.Instance.GetComponent<ScreenHandler>().OpenMovieListPanel(category, ScrollView, type);
    }
}
