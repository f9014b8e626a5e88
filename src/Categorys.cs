using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the category grid: a live category opens its channel list, a movie or series row the
/// movie list.
/// </summary>
public class Categorys : MonoBehaviour
{
    [SerializeField] private Text Name;
    [SerializeField] private Text Count;
    [SerializeField] private GameObject CategoryListPanel;
    private Categories category;
    private string type;

    public void Init(string name, string count, Categories category, string type)
    {
        Name.text = name;
        Count.text = count;
        this.category = category;
        this.type = type;
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        ScreenHandler screenHandler = GameController.Instance.GetComponent<ScreenHandler>();
        if (type == "Live")
        {
            GameController.Instance.CurrentCategories = category;
            // The panel's order of this category's channels, which the Default sort restores.
            GameController.Instance.Default_availableChannel = GameController.Instance.CurrentUserChannels.available_channels_LiveStream.FindAll(x => x.category_id == category.category_id);
            screenHandler.OpenChannelListPanel(category);
        }
        else if (type == "Movie")
        {
            CategoryListPanel.SetActive(false);
            screenHandler.Call_CreateMovieListbyCategory();
        }
        else
        {
            CategoryListPanel.SetActive(false);
            screenHandler.Call_CreateSeriesStreambyCategory();
        }
    }
}
