/*
 * Drives one entry of the live channel list: Init labels it and loads its logo, and a click or
 * PlayNextChannel/PlayPreviousChannel points the shared live player at a stream URL built from
 * stored server and user data. Each switch keeps GameController.Instance.channelIndex in step with
 * the current category list. SetEpg finds the programme airing now and the one after it in the
 * shared EPG data and fills the now/next labels and progress slider, which SetEpgSeek, once
 * StartEpgPrcess starts it, advances each second. Logos are scaled to 50×50 and cached as PNG
 * files named after their URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EPGdata;
using UnityEngine;
using UnityEngine.UI;

public class VideoPanelChannel : MonoBehaviour
{
    /// <summary>
    /// Setting this shows the play marker, disables the button so the playing entry can't be
    /// clicked again, and picks fonts[1] while playing and fonts[0] otherwise; editing the
    /// serialized play field directly skips these effects.
    /// </summary>
    public bool Play
    {
        get { return play; }
        set
        {
            play = value;
            playBtn.SetActive(play);
            GetComponent<Button>().interactable = !play;
            if (play)
            {
                Name.font = fonts[1];
            }
            else
            {
                Name.font = fonts[0];
            }

        }
    }
    [SerializeField] bool play;
    [SerializeField] private GameObject playBtn;
    /// <summary>
    /// PlayNextChannel and PlayPreviousChannel replace this without touching the label or logo Init
    /// set.
    /// </summary>
    private AvailableChannel mChannel;
    [SerializeField] private Text Name;
    [SerializeField] private Image Img;
    [SerializeField] private Font[] fonts;

    private bool blnMute;
    /// <summary>
    /// Scratch values for SetEpg, emptied at each loop pass: the current and next programme times,
    /// first as yyyyMMddHHmmss digits, then reformatted for parsing.
    /// </summary>
    private string strCurStartTime;
    private string strCureStopTime;
    private string strNextStartTime;
    private string strnextStopTime;
    private string strCurStartTimeSpan;
    private bool blnLogoPending;
    
    /// <summary>
    /// Clearing listeners first means calling Init again on the same object leaves exactly one
    /// SetVideo handler; an empty stream_icon leaves Img unchanged.
    /// </summary>
    public void Init(AvailableChannel channel)
    {
        
        GetComponent<Button>().onClick.RemoveAllListeners();
        mChannel = channel;
        Name.text = channel.name;
        if (!string.IsNullOrEmpty(mChannel.stream_icon))
        {
            blnLogoPending = true;
            StartCoroutine(GetSprite(mChannel.stream_icon));
        }
        GetComponent<Button>().onClick.AddListener(SetVideo);
    }
    
    private void SetVideo()
    {
        GameController.Instance.UIControllerInstance.InnerCircleRawImageLive.SetActive(true);
        GameController.Instance.UIControllerInstance.ErrorTextLive.SetActive(false);
        // List.IndexOf gives -1 when the channel is not in the current category list.
        GameController.Instance.channelIndex =
            GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);
        // Stops this component's earlier play, EPG and logo coroutines so an older one can't
        // finish after this click; the InvokeRepeating from StartEpgPrcess is not a coroutine and
        // keeps running.
        StopAllCoroutines();
        // A logo download that the stop above cut short starts again.
        if (blnLogoPending)
        {
            StartCoroutine(GetSprite(mChannel.stream_icon));
        }
        GameController.Instance.UMP_Live.blnStopFromChannel = true;
        StartCoroutine(PlayVideo());
        StartCoroutine(SetEpg(mChannel));
    }

    /// <summary>
    /// Waits for the end of the frame, then sets the live .ts URL, tells LiveVideoPanel which entry
    /// plays, and starts playback.
    /// </summary>
    IEnumerator PlayVideo()
    {
        yield return new WaitForEndOfFrame();
        GameController.Instance.UMP_Live.Path =
            CreateLiveVideoURL(mChannel.stream_id.ToString(), "live", "ts");
        LiveVideoPanel.Instance.CheckCurrentPlayChannel(gameObject);
        GameController.Instance.UMP_Live.Play();
    }
    /// <summary>
    /// Past the end the index is put back from mChannel: with 5 channels and index 4 it goes to 5,
    /// fails the Count check and returns to 4, with nothing replayed.
    /// </summary>
    public void PlayNextChannel()
    {
        GameController.Instance.channelIndex++;
        if (GameController.Instance.CurrentCategories.availableChannel.Count >
            GameController.Instance.channelIndex)
        {
            mChannel = GameController.Instance.CurrentCategories.availableChannel[
                GameController.Instance.channelIndex];
            SetNextVideo();
        }
        else
        {
            GameController.Instance.channelIndex =
                GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);
        }
    }
    /// <summary>
    /// From index 0 the index drops to -1 and is restored from mChannel, so the first channel keeps
    /// playing.
    /// </summary>
    public void PlayPreviousChannel()
    {
        GameController.Instance.channelIndex--;
        if (GameController.Instance.channelIndex < 0)
        {
            GameController.Instance.channelIndex =
                GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);
        }
        else
        {
            mChannel = GameController.Instance.CurrentCategories.availableChannel[
                GameController.Instance.channelIndex];
            SetNextVideo();
        }
    }

    private void SetNextVideo()
    {
        // IndexOf returns the first match, so a channel listed twice resolves to its earlier slot.
        GameController.Instance.channelIndex =
            GameController.Instance.CurrentCategories.availableChannel.IndexOf(mChannel);
        StopAllCoroutines();
        // The player is stopped before PlayNextVideo sets the new path, which also zeroes
        // intCounter and re-inits LiveVideoPanel.
        GameController.Instance.UMP_Live.Stop();
        StartCoroutine(PlayNextVideo());
    }

    IEnumerator PlayNextVideo()
    {
        yield return new WaitForEndOfFrame();
        GameController.Instance.UIControllerInstance.InnerCircleRawImageLive.SetActive(true);
        GameController.Instance.UIControllerInstance.ErrorTextLive.SetActive(false);
       
        GameController.Instance.UMP_Live.Path =
            CreateLiveVideoURL(mChannel.stream_id.ToString(), "live", "ts");
        LiveVideoPanel.Instance.Init(mChannel);
      
        GameController.Instance.UMP_Live.intCounter = 0;
        GameController.Instance.UMP_Live.blnStopFromChannel = true;
        GameController.Instance.UMP_Live.Play();
        StartCoroutine(SetEpg(mChannel));
    }

    /// <summary>
    /// Runs each second via InvokeRepeating, and only while an active VideoPanel_Live_UMP object
    /// exists, since GameObject.Find skips inactive objects.
    /// </summary>
    public void SetEpgSeek()
    {
        var obj = GameObject.Find("VideoPanel_Live_UMP");
        if (obj)
        {
            // A slider left at 0 by SetEpg, when no programme matched, is not advanced; any
            // positive value gains one second per call.
            if (GameController.Instance.UIControllerInstance.LiveSlider.value > 0)
            {
                GameController.Instance.UIControllerInstance.LiveSlider.value += 1f;
            }
            // Unity's Slider clamps value to maxValue, so this is met exactly at the programme's
            // end; reloading the EPG then fills the slider for the next programme.
            if (GameController.Instance.UIControllerInstance.LiveSlider.value >=
                GameController.Instance.UIControllerInstance.LiveSlider.maxValue)
            {
                mChannel =
                    GameController.Instance.CurrentCategories.availableChannel[
                        GameController.Instance.channelIndex];
                StartCoroutine(SetEpg(mChannel));
            }
        }
    }
    public void StartEpgPrcess(AvailableChannel mChannel)
    {
        StartCoroutine(SetEpg(mChannel));
        // Starts SetEpgSeek with no delay and a one-second repeat.
        InvokeRepeating("SetEpgSeek", 0f, 1f);
    }

    /// <summary>
    /// The parameter hides the mChannel field, so any channel's listings can be shown. All work
    /// happens on the first step; the yield sits after the try because C# forbids yield return in a
    /// try block with a catch.
    /// </summary>
    private IEnumerator SetEpg(AvailableChannel mChannel)
    {
        try
        {
            GameController.Instance.EpgPrograme.Clear();
            // Zeroing the slider first leaves it at 0 for a channel with no current programme.
            GameController.Instance.UIControllerInstance.LiveSlider.value = 0;
            GameController.Instance.EpgPrograme = GameController.Instance.CurrentEPGData.epgProgramme
                .FindAll(x => x.channel == mChannel.epg_channel_id);
            if (GameController.Instance.EpgPrograme.Count > 1)
            {
                // Stops one short of the end because each entry is paired with the one after it; a
                // single entry has no pair, so it takes the reset of the else branch.
                for (var i = 0; i < GameController.Instance.EpgPrograme.Count - 1; i++)
                {
                    strCurStartTime = string.Empty;
                    strCureStopTime = string.Empty;
                    strNextStartTime = string.Empty;
                    strnextStopTime = string.Empty;

                    // Only the part before the first space is the time, in yyyyMMddHHmmss digits;
                    // the part after it is the offset.
                    strCurStartTime =
                        GameController.Instance.EpgPrograme[i].start.Split(char.Parse(" "))[0];
                    strCureStopTime =
                        GameController.Instance.EpgPrograme[i].stop.Split(char.Parse(" "))[0];
                    strCurStartTimeSpan =
                        GameController.Instance.EpgPrograme[i].start.Split(char.Parse(" "))[1];
                    // Takes hours from the first three characters (sign and two digits) and
                    // minutes, with the same sign, from the next two, so "+0130" gives 1 h 30 min
                    // and "-0130" gives -1 h -30 min.
                    TimeSpan ts = new TimeSpan(int.Parse(strCurStartTimeSpan.Substring(0, 3)),
                        int.Parse(strCurStartTimeSpan.Substring(0, 1) + strCurStartTimeSpan.Substring(3, 2)), 0);
                    strNextStartTime =
                        GameController.Instance.EpgPrograme[i + 1].start.Split(char.Parse(" "))[0];
                    strnextStopTime =
                        GameController.Instance.EpgPrograme[i + 1].stop.Split(char.Parse(" "))[0];

                    // Now, shifted into the listing's offset, is written in the same 14-digit
                    // form, so the parsed numbers order like times, and 14 digits fit exactly in a
                    // double; the entry is current when start ≤ now ≤ stop.
                    if (double.Parse(strCurStartTime) <=
                        double.Parse((DateTime.UtcNow + ts).ToString("yyyyMMddHHmmss")))
                    {
                        if (double.Parse(strCureStopTime) >=
                            double.Parse((DateTime.UtcNow + ts).ToString("yyyyMMddHHmmss")))
                        {
                            // Rewrites each time as yyyy/MM/dd HH:mm:ss for Convert.ToDateTime
                            // below; a token under 14 characters makes Substring throw into the
                            // catch.
                            strCurStartTime = strCurStartTime.Substring(0, 4) + "/" +
                                              strCurStartTime.Substring(4, 2) + "/" +
                                              strCurStartTime.Substring(6, 2) + " " +
                                              strCurStartTime.Substring(8, 2) + ":" +
                                              strCurStartTime.Substring(10, 2) + ":" +
                                              strCurStartTime.Substring(12, 2);
                            strCureStopTime = strCureStopTime.Substring(0, 4) + "/" +
                                              strCureStopTime.Substring(4, 2) + "/" +
                                              strCureStopTime.Substring(6, 2) + " " +
                                              strCureStopTime.Substring(8, 2) + ":" +
                                              strCureStopTime.Substring(10, 2) + ":" +
                                              strCureStopTime.Substring(12, 2);
                            strNextStartTime = strNextStartTime.Substring(0, 4) + "/" +
                                               strNextStartTime.Substring(4, 2) + "/" +
                                               strNextStartTime.Substring(6, 2) + " " +
                                               strNextStartTime.Substring(8, 2) + ":" +
                                               strNextStartTime.Substring(10, 2) + ":" +
                                               strNextStartTime.Substring(12, 2);
                            strnextStopTime = strnextStopTime.Substring(0, 4) + "/" +
                                              strnextStopTime.Substring(4, 2) + "/" +
                                              strnextStopTime.Substring(6, 2) + " " +
                                              strnextStopTime.Substring(8, 2) + ":" +
                                              strnextStopTime.Substring(10, 2) + ":" +
                                              strnextStopTime.Substring(12, 2);

                            if (string.IsNullOrEmpty(GameController.Instance.EpgPrograme[i].title))
                            {
                                GameController.Instance.UIControllerInstance.NowPlaying.text =
                                    "No Program Info found";
                                GameController.Instance.UIControllerInstance.NowProgrammeTime.text = "00:00/00:00";
                                GameController.Instance.UIControllerInstance.objNowPlaying.SetActive(false);
                            }
                            else
                            {
                                GameController.Instance.UIControllerInstance.NowPlaying.text =
                                    GameController.Instance.EpgPrograme[i].title;
                                var dtCurStartTime = Convert.ToDateTime(strCurStartTime);
                                // DateTime.Now - (DateTime.UtcNow + ts) is the device's offset
                                // minus the listing's, so adding it converts listing time to
                                // device time: a +0100 listing on a UTC+3 device gains 2 hours, so
                                // a 20:00 start shows as 22:00.
                                DateTime epgStartTime =
                                    dtCurStartTime.Add(DateTime.Now - (DateTime.UtcNow + ts));
                                DateTime epgEndTime = Convert.ToDateTime(strCureStopTime)
                                    .Add(DateTime.Now - (DateTime.UtcNow + ts));
                                // The stored PlayerTimeFormat string is put in front of ":mm", so
                                // it supplies the hour part of the pattern.
                                GameController.Instance.UIControllerInstance.NowProgrammeTime.text =
                                    epgStartTime.ToString(PlayerPrefs.GetString("PlayerTimeFormat") + ":mm") + " / " +
                                    epgEndTime.ToString(PlayerPrefs.GetString("PlayerTimeFormat") + ":mm");
                                GameController.Instance.UIControllerInstance.objNowPlaying.SetActive(true);
                                // The slider spans the programme in seconds and starts at the
                                // seconds already elapsed: for 20:00–21:30 viewed at 20:45,
                                // maxValue is 5400 and value 2700.
                                double time_difference_to_end =
                                    (epgEndTime - epgStartTime).TotalSeconds;
                                GameController.Instance.UIControllerInstance.LiveSlider.maxValue =
                                    Convert.ToSingle(time_difference_to_end);
                                double time_difference_to_start =
                                    (DateTime.Now - epgStartTime).TotalSeconds;
                                GameController.Instance.UIControllerInstance.LiveSlider.value =
                                    Convert.ToSingle(time_difference_to_start);
                            }

                            if (string.IsNullOrEmpty(GameController.Instance.EpgPrograme[i + 1].title))
                            {
                                GameController.Instance.UIControllerInstance.nextProgramme.text =
                                    "No Program Info found";
                                GameController.Instance.UIControllerInstance.NextProgrammeTime.text = "00:00/00:00";
                                GameController.Instance.UIControllerInstance.objNextPlaying.SetActive(false);
                                
                            }
                            else
                            {
                                GameController.Instance.UIControllerInstance.nextProgramme.text =
                                    GameController.Instance.EpgPrograme[i + 1].title;
                                DateTime epgNextStartTime = Convert.ToDateTime(strNextStartTime)
                                    .Add(DateTime.Now - (DateTime.UtcNow + ts));
                                DateTime epgNextEndTime = Convert.ToDateTime(strnextStopTime)
                                    .Add(DateTime.Now - (DateTime.UtcNow + ts));
                                GameController.Instance.UIControllerInstance.NextProgrammeTime.text =
                                    epgNextStartTime.ToString(PlayerPrefs.GetString("PlayerTimeFormat") + ":mm") + " / " +
                                    epgNextEndTime.ToString(PlayerPrefs.GetString("PlayerTimeFormat") + ":mm");
                                GameController.Instance.UIControllerInstance.objNextPlaying.SetActive(true);
                                
                            }

                            // Leaving at the first match keeps its texts; a pass without a match
                            // falls through to the reset below and the loop goes on, so if no
                            // entry covers now, the last pass leaves the placeholder state.
                            break;
                        }
                    }
                    GameController.Instance.UIControllerInstance.NowPlaying.text =
                        "No Program Info found";
                    GameController.Instance.UIControllerInstance.NowProgrammeTime.text = "00:00/00:00";
                    GameController.Instance.UIControllerInstance.nextProgramme.text =
                        "No Program Info found";
                    GameController.Instance.UIControllerInstance.NextProgrammeTime.text = "00:00/00:00";
                    GameController.Instance.UIControllerInstance.objNowPlaying.SetActive(false);
                    GameController.Instance.UIControllerInstance.objNextPlaying.SetActive(false);
                    
                }
            }
            else
            {
                // With no pair to show, both panels get placeholder texts and are hidden.
                GameController.Instance.UIControllerInstance.NowPlaying.text = "No Program Info found";
                GameController.Instance.UIControllerInstance.NowProgrammeTime.text = "00:00/00:00";
                GameController.Instance.UIControllerInstance.nextProgramme.text =
                    "No Program Info found";
                GameController.Instance.UIControllerInstance.NextProgrammeTime.text = "00:00/00:00";
                GameController.Instance.UIControllerInstance.objNowPlaying.SetActive(false);
                GameController.Instance.UIControllerInstance.objNextPlaying.SetActive(false);
            }
        }
        catch(Exception ex)
        {
            // A parse or index error, such as a start string with no space, ends the update with
            // its message sent to ErrorManager; labels keep whatever was already set.
            ErrorManager.Instance.showError(ex.Message);
        }

        yield return new WaitForSeconds(0f);
    }

    private string CreateLiveVideoURL(string streamID, string api, string extension)
    {
        if (GameController.Instance.CurrentUserData.server_info.server_protocol == "http")
        {
            return "http://" + GameController.Instance.CurrentUserData.server_info.url + ":" +
                GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" +
                GameController.Instance.CurrentUserData.user_info.username + "/" +
                GameController.Instance.CurrentUserData.user_info.password + "/" + streamID + "." +
                extension;
        }
        else
        {
            return "https://" + GameController.Instance.CurrentUserData.server_info.url + ":" +
                GameController.Instance.CurrentUserData.server_info.port + "/" + api + "/" +
                GameController.Instance.CurrentUserData.user_info.username + "/" +
                GameController.Instance.CurrentUserData.user_info.password + "/" + streamID + "." +
                extension;
        }
    }

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        // Index px maps to column px % targetWidth and row px / targetWidth, already integer
        // division so Floor changes nothing; at 50×50, px 51 is column 1, row 1, sampled at (0.02,
        // 0.02).
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float) px % targetWidth),
                incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        // Apply uploads the pixels and rebuilds the lower mip levels.
        result.Apply();
        return result;
    }

    /// <summary>
    /// Uses the PNG cache file when it exists; otherwise downloads, scales, shows and saves the
    /// logo.
    /// </summary>
    private IEnumerator GetSprite(string url)
    {
        if (!IsImageSaved(url))
        {
            WWW www = new WWW(url);
            yield return www;
            // An error or an empty response is treated as a failed download, so nothing is shown
            // or saved.
            if (String.IsNullOrEmpty(www.error) && !String.IsNullOrEmpty(www.text))
            {
                // One scaled copy is shown and saved; the downloaded texture is freed.
                Texture2D source = www.texture;
                Texture2D tex = ScaleTexture(source, 50, 50);
                Destroy(source);
                // Pivot (0, 0) is the bottom-left corner; the rect matches the 50×50 scaled
                // texture.
                Img.sprite = Sprite.Create(tex, new Rect(0, 0, 50, 50), new Vector2(0, 0));
                StartCoroutine(SaveImageInResources(tex, url));
            }

            www.Dispose();
            GC.Collect();
        }
        else
        {
            byte[] bytes = System.IO.File.ReadAllBytes(ResolvePath(url));
            Texture2D tex = new Texture2D(50, 50);
            // LoadImage replaces the 50×50 placeholder size with the PNG's own size, hence the
            // rect from tex.width and tex.height.
            tex.LoadImage(bytes);
            tex.Apply();
            Img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        }
        // Reached after both branches, a failed download included, so SetVideo retries only a load
        // stopped before this point.
        blnLogoPending = false;
    }

    bool IsImageSaved(string fileName)
    {
        if (!System.IO.File.Exists(ResolvePath(fileName)))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Writes the PNG unless a file already exists; the write completes before the first yield, so
    /// stopping the coroutine afterwards can't cut it short.
    /// </summary>
    IEnumerator SaveImageInResources(Texture2D tex, string fileName)
    {
        byte[] bytes = tex.EncodeToPNG();
        if (!System.IO.File.Exists(ResolvePath(fileName)))
        {
            var file = System.IO.File.Open(ResolvePath(fileName), System.IO.FileMode.OpenOrCreate);
            var binary = new System.IO.BinaryWriter(file);
            binary.Write(bytes);
            binary.Close();
            file.Close();
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Deletes '/', '.', ':', '=' and '?' from the URL and adds .png under persistentDataPath:
    /// "a:b/c.d?e=f" becomes "abcdef.png", so URLs differing only in those characters share one
    /// file.
    /// </summary>
    private string ResolvePath(string fileName)
    {
        fileName = fileName.Replace("/", string.Empty);
        fileName = fileName.Replace(".", string.Empty);
        fileName = fileName.Replace(":", string.Empty);
        fileName = fileName.Replace("=", string.Empty);
        fileName = fileName.Replace("?", string.Empty);
        return Application.persistentDataPath + "/" + fileName + ".png";
    }
}
