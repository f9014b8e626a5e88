/// <summary>
/// A live channel or a movie, as the panel lists it.
/// </summary>
public class AvailableChannel
{
    public string name;
    public int stream_id;
    public string stream_icon;
    public string epg_channel_id;
    public string added;
    public string category_id;
    public string container_extension;
}
