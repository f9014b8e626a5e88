/// <summary>
/// A series, as the panel lists it.
/// </summary>
public class AvailableChannel_Stream
{
    public string name;
    public int series_id;
    public string category_id;
    public string plot;
}
