using System.Collections.Generic;

/// <summary>
/// A live, movie or series category with its items, or a season with its episodes.
/// </summary>
public class Categories
{
    public string category_id;
    public string category_name;
    public List<AvailableChannel> availableChannel = new List<AvailableChannel>();
    public List<AvailableChannel_Stream> availableChannel_Stream = new List<AvailableChannel_Stream>();
    public List<Episode> availableEpisode = new List<Episode>();
}
