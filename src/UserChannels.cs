using System.Collections.Generic;

/// <summary>
/// The current account's lists: categories with their items, and every item in the panel's order.
/// </summary>
public class UserChannels
{
    public List<Categories> categories_LiveStream = new List<Categories>();
    public List<Categories> categories_Movie = new List<Categories>();
    public List<Categories> categories_SeriesStream = new List<Categories>();
    public List<Categories> categories_Seasons = new List<Categories>();
    public List<AvailableChannel> available_channels_LiveStream = new List<AvailableChannel>();
    public List<AvailableChannel> available_channele_Movie = new List<AvailableChannel>();
    public List<AvailableChannel_Stream> available_channels_SeriesStream = new List<AvailableChannel_Stream>();
}
