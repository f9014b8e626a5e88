/*
 * Tests of live TV: the category grid, channel search, playing a picked channel with its logo and
 * now/next info, stepping with Next and Previous, play/pause, the programme guide, and the check
 * for stale lists on entering live TV. Play is the shared setup. When guide is set, it installs
 * the guide from the Guide panel and then clicks the channel again, so later checks see it playing
 * with the guide in place. Row builds the expected two-line dump of a channel row, whose button is
 * not interactable while that channel plays. Several tests set PlayerPrefs or files directly, or
 * restart on the same data folder, to reach states that would otherwise need elapsed time.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace PlayerTests
{
    /// <summary>
    /// Shares the single panel fixture and runs serially with the other collections.
    /// </summary>
    [Collection("panel")]
    public class LiveTests
    {
        readonly PanelFixture panel;
        public LiveTests(PanelFixture panel) { this.panel = panel; }

        /// <summary>Logs in, opens a live category and plays a channel; optionally installs the guide first.</summary>
        App Play(string category, string channel, bool guide = false)
        {
            var app = new App(panel).Dashboard();
            app.Do("click Live TV", "click " + category, "click " + channel);
            if (guide)
            {
                // Close and Back leave the guide and the player, and the channel is then clicked
                // again from the list.
                app.Do("click Guide", "click InstallEpgButton", "click Close", "click Back", "click " + channel);
            }
            return app;
        }

        /// <summary>
        /// The newline and eight spaces reproduce the dump's nesting of a row's Name under its
        /// LiveRow button, so Contains matches only that exact layout.
        /// </summary>
        static string Row(string name, bool playing) =>
            (playing ? "LiveRow [button, not interactable]" : "LiveRow [button]") + "\n        Name \"" + name + "\"";

        [Fact]
        public void LiveTvGridShowsCategoriesWithChannelsAndBackReturns()
        {
            var app = new App(panel).Dashboard();
            // Only categories that hold channels appear on the grid, which is why Music must be
            // absent.
            app.Do("click Live TV");
            string screen = app.Screen;
            Assert.Contains("Heading \"LIVE TV\"", screen);
            // Count must sit on the line right under Name with that exact indentation, tying each
            // count to its category.
            Assert.Contains("Name \"News\"\n        Count \"3\"", screen);
            Assert.Contains("Name \"Sports\"\n        Count \"3\"", screen);
            Assert.DoesNotContain("Music", screen);
            app.Do("click Back");
            Assert.Contains("DashBoardPanel", app.Screen);
            Assert.DoesNotContain("CategoryList", app.Screen);
        }

        [Fact]
        public void ChannelSearchFiltersCaseInsensitivelyAndHidingClearsIt()
        {
            var app = new App(panel).Dashboard();
            app.Do("click Live TV", "click News");
            // The channel list heading wraps the section name in a rich-text size tag before the
            // category name.
            Assert.Contains("Heading \"<size=50>LIVE TV |</size> News\"", app.Screen);
            // The mixed-case query still finds City Report, showing the filter ignores case.
            app.Do("click Search", "type SearchText rEpOrT");
            string screen = app.Screen;
            Assert.Contains("Name \"City Report\"", screen);
            Assert.DoesNotContain("World News", screen);
            Assert.DoesNotContain("NoChannels", screen);
            // A query matching no channel shows the NoChannels text instead of rows.
            app.Do("type SearchText nothing like it");
            Assert.Contains("NoChannels \"No channels found\"", app.Screen);
            // Clicking Search again hides the box and brings back the full unfiltered list.
            app.Do("click Search");
            screen = app.Screen;
            Assert.DoesNotContain("SearchBox", screen);
            Assert.Contains("Name \"World News\"", screen);
            Assert.Contains("Name \"Business Daily\"", screen);
            Assert.DoesNotContain("NoChannels", screen);

            // No category (ALL) lists every live channel, and the loader goes.
            app.Game.GetComponent<ScreenHandler>().OpenChannelListPanel(null);
            // The panel is opened directly on ScreenHandler with a null category. The one-second
            // wait lets the list build before the screen is read.
            app.Do("wait 1");
            screen = app.Screen;
            Assert.Contains("Heading \"ALL\"", screen);
            Assert.Contains("Name \"World News\"", screen);
            Assert.Contains("Name \"Goal TV\"", screen);
            Assert.DoesNotContain("Loading", screen);
        }

        [Fact]
        public void PickedChannelPlaysWithItsRowMarkedLogoAndGuide()
        {
            var app = Play("News", "World News", guide: true);
            string screen = app.Screen;
            // The stream URL is the portal, then /live/, user, password and the channel's stream
            // number with .ts, e.g. 101.ts for World News.
            Assert.Contains("LivePlayer [player: playing http://localhost:" + panel.Panel.Port + "/live/alice/alice123/101.ts]", screen);
            Assert.Contains(Row("World News", true), screen);
            Assert.Contains(Row("City Report", false), screen);
            Assert.Contains("Title \"World News\"\n      Logo [image: 50x50]", screen);
            // The downloaded logo is also saved in the data folder. Its file name contains the
            // panel's port, so it changes with the fixture's free port.
            Assert.True(File.Exists(Path.Combine(app.Data, "httplocalhost" + panel.Panel.Port + "iconsworldpng.png")));
            Assert.Contains("NowTitle \"Morning Report\"", screen);
            Assert.Contains("NextTitle \"Midday Headlines\"", screen);
            // NowTime shows the current programme's start and end as two-digit hours and minutes.
            Assert.Matches("NowTime \"[0-9]{2}:[0-9]{2} / [0-9]{2}:[0-9]{2}\"", screen);
            float before = app.Game.UIControllerInstance.LiveSlider.value;
            // The slider tracks progress through the current programme within a 3600 range. The
            // 1700–1900 window allows for whenever the test runs relative to the guide.
            Assert.InRange(before, 1700, 1900);
            Assert.Equal(3600, app.Game.UIControllerInstance.LiveSlider.maxValue);
            app.Do("wait 10");
            // After "wait 10" the value must have risen by 15, within 0.5.
            Assert.Equal(before + 15, app.Game.UIControllerInstance.LiveSlider.value, 0.5);
        }

        [Fact]
        public void LogoIsReadFromTheDataFolderOnceSaved()
        {
            var app = Play("News", "World News");
            string file = Path.Combine(app.Data, "httplocalhost" + panel.Panel.Port + "iconscitypng.png");
            var small = new Texture2D(10, 10);
            // A 10x10 PNG is written under the cache name before City Report is picked. The player
            // then shows 10x10 rather than the served 50x50 logo, so a saved file is used in place
            // of a download.
            File.WriteAllBytes(file, small.EncodeToPNG());
            app.Do("click City Report");
            Assert.Contains("Title \"City Report\"\n      Logo [image: 10x10]", app.Screen);
        }

        [Fact]
        public void OtherRowAndNextPreviousStepThroughTheCategory()
        {
            var app = Play("News", "City Report");
            // Clicking another row switches playback and moves the playing mark to that row.
            app.Do("click World News");
            string screen = app.Screen;
            Assert.Contains(Row("World News", true), screen);
            Assert.Contains(Row("City Report", false), screen);
            // Previous from World News, the first channel, keeps playing stream 101 rather than
            // wrapping.
            app.Do("click Previous");
            Assert.Contains("playing http://localhost:" + panel.Panel.Port + "/live/alice/alice123/101.ts", app.Screen);
            // Two Nexts step World News → City Report → Business Daily, stream 103.
            app.Do("click Next", "click Next");
            screen = app.Screen;
            Assert.Contains("playing http://localhost:" + panel.Panel.Port + "/live/alice/alice123/103.ts", screen);
            Assert.Contains("Title \"Business Daily\"", screen);
            Assert.Contains(Row("Business Daily", true), screen);
            // The non-playing rows keep their list order, with World News's logo line between
            // World News and City Report.
            Assert.Contains(Row("World News", false) + "\n        Logo [image: 50x50]\n      " + Row("City Report", false).TrimStart(), screen);
            // Next on the last channel stays on 103, and the zero-based channelIndex stays 2, so
            // neither end wraps.
            app.Do("click Next");
            Assert.Contains("/103.ts", app.Screen);
            Assert.Equal(2, app.Game.channelIndex);
        }

        [Fact]
        public void PlayPauseSwapsSpritesAndANewStreamResetsIt()
        {
            var app = Play("Sports", "Goal TV");
            // While the stream plays, the button shows the "play" sprite.
            Assert.Contains("PlayPause [image: play]", app.Screen);
            // One click pauses the player and switches the sprite to "pause"; a second click
            // resumes.
            app.Do("click PlayPause");
            Assert.Contains("PlayPause [image: pause]", app.Screen);
            Assert.Contains("[player: paused " + app.Portal + "/live/alice/alice123/201.ts]", app.Screen);
            app.Do("click PlayPause");
            Assert.Contains("[player: playing " + app.Portal + "/live/alice/alice123/201.ts]", app.Screen);
            // Pausing and then starting another channel with Next plays the new stream and resets
            // the sprite to "play".
            app.Do("click PlayPause", "click Next");
            Assert.Contains("PlayPause [image: play]", app.Screen);
            Assert.Contains("[player: playing " + app.Portal + "/live/alice/alice123/202.ts]", app.Screen);
        }

        [Fact]
        public void GuideNeedsInstallThenListsProgrammesAndSurvivesRestart()
        {
            var app = Play("News", "City Report");
            app.Do("click Guide");
            string screen = app.Screen;
            // Before installation the guide panel shows the NoGuide text and an Install EPG
            // button.
            Assert.Contains("NoGuide \"No programme guide found\"", screen);
            Assert.Contains("Text \"Install EPG\"", screen);
            // Installing saves EPGDATA.bin, lists the channel's programmes with their
            // descriptions, and replaces the NoGuide text.
            app.Do("click InstallEpgButton");
            screen = app.Screen;
            Assert.True(File.Exists(Path.Combine(app.Data, "EPGDATA.bin")));
            Assert.Contains("EpgTitle \"City Live\"", screen);
            Assert.Contains("EpgTitle \"Evening City\"", screen);
            Assert.DoesNotContain("InstallEpgButton", screen);
            Assert.Contains("ChannelName \"City Report\"\n    ChannelLogo [image: 50x50]", screen);
            Assert.Contains("EpgTitle \"Early Edition\"", screen);
            Assert.Contains("EpgDesc \"Live from the city hall.\"", screen);
            // Times are shown as day-month-year and 24-hour time unless PlayerTimeFormat says
            // otherwise.
            Assert.Matches("EpgStart \"[0-9]{2}-[A-Za-z]{3}-[0-9]{4} [0-9]{2}:[0-9]{2}\"", screen);
            Assert.DoesNotContain("NoGuide", screen);
            // After installation the panel's first button reads "Update EPG".
            Assert.Equal("Update EPG", app.Game.GetComponent<ScreenHandler>().EpgPanel.GetComponentInChildren<UnityEngine.UI.Button>().GetComponentInChildren<UnityEngine.UI.Text>().text);

            // Setting PlayerTimeFormat to "hh" before restarting switches guide times to 12-hour
            // with AM/PM. The guide still lists programmes after the restart because it is read
            // back from EPGDATA.bin.
            PlayerPrefs.SetString("PlayerTimeFormat", "hh");
            app.Start();
            app.Do("click alice", "click Live TV", "click News", "click City Report", "click Guide");
            Assert.Matches("EpgEnd \"[0-9]{2}-[A-Za-z]{3}-[0-9]{4} [0-9]{2}:[0-9]{2} (AM|PM)\"", app.Screen);
            Assert.Contains("EpgTitle \"Evening City\"", app.Screen);
        }

        /// <summary>
        /// City Report has programmes for now and next in the guide. Business Daily has none, so
        /// both texts fall back to "No Program Info found" and both objects are hidden.
        /// </summary>
        [Theory]
        [InlineData("City Report", "City Live", "Evening City")]
        [InlineData("Business Daily", null, null)]
        public void NowNextPicksTheProgrammeAiringNow(string channel, string now, string next)
        {
            var app = Play("News", channel, guide: true);
            var ui = app.Game.UIControllerInstance;
            Assert.Equal(now ?? "No Program Info found", ui.NowPlaying.text);
            Assert.Equal(next ?? "No Program Info found", ui.nextProgramme.text);
            Assert.Equal(now != null, ui.objNowPlaying.activeSelf);
            Assert.Equal(next != null, ui.objNextPlaying.activeSelf);
        }

        [Fact]
        public void NowNextIgnoresAChannelWithASingleEntry()
        {
            // Goal TV's guide holds only the one "Match Day" entry. It is not shown as now/next,
            // and the slider stays at 0.
            var app = Play("Sports", "Goal TV", guide: true);
            Assert.DoesNotContain("Match Day", app.Screen);
            Assert.Equal(0, app.Game.UIControllerInstance.LiveSlider.value);
        }

        /// <summary>
        /// Cases as (PlayerAutoUpdateEpg, PlayerChannelAutoUpdate): (0,0) refreshes both lists and
        /// guide, (1,0) refreshes only the lists, and (0,1) refreshes only the guide.
        /// </summary>
        [Theory]
        [InlineData(0, 0, true, true)]
        [InlineData(1, 0, true, false)]
        [InlineData(0, 1, false, true)]
        public void StaleListsRefreshInsteadOfBuilding(int autoUpdateEpg, int channelAutoUpdate, bool lists, bool guide)
        {
            var app = Play("News", "World News", guide: true);
            app.Do("click Back", "click Home");
            string epgFile = Path.Combine(app.Data, "EPGDATA.bin");
            // Replacing the guide file with an empty programme list means "Morning Report" can
            // only reappear if the guide is downloaded again.
            File.WriteAllText(epgFile, "{\"epgProgramme\":[]}");
            // The stamp is older than one day by a minute, in the same text format the program
            // stores.
            string stale = DateTime.Now.AddDays(-1).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
            PlayerPrefs.SetString("ChannelAutoUpdate", stale);
            PlayerPrefs.SetInt("PlayerAutoUpdateEpg", autoUpdateEpg);
            PlayerPrefs.SetInt("PlayerChannelAutoUpdate", channelAutoUpdate);
            // The live categories are emptied, so a count of 4 afterwards proves the lists were
            // downloaded again.
            app.Game.CurrentUserChannels.categories_LiveStream.Clear();

            app.Do("click Live TV");
            // In every case a stale refresh runs in place of showing the category list.
            Assert.DoesNotContain("CategoryList", app.Screen);
            // A list refresh overwrites the stored stamp, so a changed value means the lists were
            // refreshed.
            Assert.Equal(lists, PlayerPrefs.GetString("ChannelAutoUpdate") != stale);
            Assert.Equal(lists, app.Game.CurrentUserChannels.categories_LiveStream.Count == 4);
            Assert.Equal(guide, File.ReadAllText(epgFile).Contains("Morning Report"));
        }

        [Fact]
        public void FreshListsBuildAndStaleOnesWithoutGuideOrBothSettingsOffBuildToo()
        {
            var app = new App(panel).Dashboard();
            // Here no guide was installed. With a two-day-old stamp and settings (0,1), entering
            // live TV still builds the category list.
            string stale = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss");
            PlayerPrefs.SetString("ChannelAutoUpdate", stale);
            PlayerPrefs.SetInt("PlayerAutoUpdateEpg", 0);
            PlayerPrefs.SetInt("PlayerChannelAutoUpdate", 1);
            app.Do("click Live TV");
            Assert.Contains("CategoryList", app.Screen);
            // With both settings on, the list is built too, and the unchanged stamp shows no
            // refresh ran.
            PlayerPrefs.SetInt("PlayerAutoUpdateEpg", 1);
            app.Do("click Back", "click Live TV");
            Assert.Contains("CategoryList", app.Screen);
            Assert.Equal(stale, PlayerPrefs.GetString("ChannelAutoUpdate"));
        }
    }
}
