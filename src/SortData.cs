/// <summary>
/// The sort order an account chose for each list: "Default", "Ascending", "Descending" or "TopAdded".
/// </summary>
public class SortData
{
    public string SortChannelCategory = "Default";
    public string SortChannels = "Default";
    public string SortMovies = "Default";
    public string SortSeries = "Default";
    public string SortEpisode = "Default";
}
