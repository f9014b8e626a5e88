/// <summary>
/// Enum with one sound type value, S16N, numbered zero.
/// </summary>
internal enum SoundType
{
    S16N = 0,
}
