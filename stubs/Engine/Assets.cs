// Stand-ins for the assets the scripts use (not the assets themselves): the media player asset,
// the scroll view asset and MaterialUI. The media player decodes nothing; it records what it plays.
using UnityEngine;
using UnityEngine.UI;

/// <summary>Stand-in for the media player asset's example controller.</summary>
public class UMPUIExample : MonoBehaviour
{
    public InputField _videoPath;
    public bool blnStopFromChannel;
    public int intCounter;

    public string Path { get; set; }

    /// <summary>What the player does now: "playing &lt;path&gt;", "paused &lt;path&gt;" or "stopped".</summary>
    public string State { get; private set; } = "stopped";

    public void OnPlayClick()
    {
        Path = _videoPath.text;
        Play();
    }

    public void Play() => State = "playing " + Path;

    public void Pause() => State = "paused " + Path;

    public void Stop() => State = "stopped";
}

/// <summary>Stand-in for the media player asset's hosting info.</summary>
public class VideoHostingInfo
{
}

namespace NSPlayer
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Namespace
    {
    }
}

namespace frame8.ScrollRectItemsAdapter
{
    internal static class Namespace
    {
    }
}

namespace frame8.ScrollRectRowColSpanItemsAdapter
{
    internal static class Namespace
    {
    }
}

namespace frame8.ScrollRectSeparatorItemsAdapter
{
    internal static class Namespace
    {
    }
}

namespace frame8.Logic.Misc.Visual.UI
{
    internal static class Namespace
    {
    }
}

namespace frame8.Logic.Misc.Visual.UI.MyScrollRect
{
    internal static class Namespace
    {
    }
}

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    /// <summary>Stand-in for the scroll view asset's adapter interface.</summary>
    public interface ISRIA
    {
    }
}

namespace MaterialUI
{
    /// <summary>Stand-ins for MaterialUI's types that the scripts name.</summary>
    public class OptionDataList
    {
    }

    public class RippleData
    {
    }

    public class MaterialInputField
    {
    }
}
