/// <summary>
/// One episode of a series.
/// </summary>
public class Episode
{
    public int id;
    public string title;
    public int episode_num;
    public string container_extension;
}
