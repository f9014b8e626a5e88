/*
 * Describes a video parser that reports its name and signatures, normalizes a URL, and runs Parse
 * and DecryptDownloadUrl as step-wise enumerators that deliver results through callbacks.
 */
using System;
using System.Collections;

internal interface IVideoHosting
{
    string GetVideoParserName();
    string[] GetVideoParserSignatures();
    bool TryNormalizeUrl(string url, out string normalizedUrl);
    IEnumerator Parse(string url, Action<string, VideoHostingInfo[]> doneAction, Action<string> errorAction);
    IEnumerator DecryptDownloadUrl(VideoHostingInfo videoInfo, Action<VideoHostingInfo> completeCallback);
}
