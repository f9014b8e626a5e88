/// <summary>
/// Channel content kinds: live, movie, series and episode, numbered 0 to 3.
/// </summary>
public enum TypeOfChannels
{
    LIVE = 0,
    MOVIE = 1,
    SERIES = 2,
    EPISODE = 3,
}
