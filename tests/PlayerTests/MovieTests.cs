/*
 * Tests of movies and series: the grid with ALL, FAVOURITES and per-category counts, the list of
 * category rows with their tiles, the info panels, playback URLs, search within rows and episodes,
 * and the Test button. Url builds the expected playing line for a stream, and Tiles builds the
 * expected block of tile titles under a row, both matching the screen dump's exact indentation.
 */
using Xunit;

namespace PlayerTests
{
    [Collection("panel")]
    public class MovieTests
    {
        readonly PanelFixture panel;
        public MovieTests(PanelFixture panel) { this.panel = panel; }

        string Url(string api, string file) => "playing http://localhost:" + panel.Panel.Port + "/" + api + "/alice/alice123/" + file;

        /// <summary>
        /// Tiles("A", "B") yields "Tiles" plus, for each title in order, a Tile [button] line and
        /// an indented Title line. A row check therefore also fixes the order of its tiles.
        /// </summary>
        static string Tiles(params string[] titles) =>
            "Tiles\n" + string.Concat(System.Array.ConvertAll(titles, t => "          Tile [button]\n            Title \"" + t + "\"\n"));

        [Fact]
        public void MovieGridOpensTheMovieListAndBackAndHomeReturn()
        {
            var app = new App(panel).Dashboard();
            app.Do("click Movies");
            string screen = app.Screen;
            // ALL counts every movie (5), FAVOURITES starts at 0, and the categories split them 3
            // and 2.
            Assert.Contains("Name \"ALL\"\n        Count \"5\"", screen);
            Assert.Contains("Name \"FAVOURITES\"\n        Count \"0\"", screen);
            Assert.Contains("Name \"Action\"\n        Count \"3\"", screen);
            Assert.Contains("Name \"Comedy\"\n        Count \"2\"", screen);
            // Picking Comedy opens the movie list, which shows every category row with its tiles,
            // not only Comedy.
            app.Do("click Comedy");
            screen = app.Screen;
            Assert.DoesNotContain("CategoryList", screen);
            Assert.Contains("Heading \"MOVIES\"", screen);
            Assert.Contains("Name \"Action\"\n        " + Tiles("Iron Harbour", "Blue Horizon", "Night Chase"), screen);
            Assert.Contains("Name \"Comedy\"\n        " + Tiles("Office Party", "Lucky Shoes"), screen);
            Assert.DoesNotContain("Documentary", screen);
            // Back returns to the grid; ALL followed by Home returns to the dashboard.
            app.Do("click Back");
            Assert.Contains("CategoryList", app.Screen);
            Assert.DoesNotContain("MovieList", app.Screen);
            app.Do("click ALL", "click Home");
            Assert.Contains("DashBoardPanel", app.Screen);
            Assert.DoesNotContain("MovieList", app.Screen);
        }

        [Fact]
        public void MovieTileShowsInfoPlaysAndBackReturnsToTheList()
        {
            var app = new App(panel).Dashboard();
            app.Do("click Movies", "click ALL", "click Night Chase");
            string screen = app.Screen;
            Assert.Contains("MovieInfoPanel\n    Name \"Night Chase\"\n    Plot \"A courier races through the city at night.\"", screen);
            Assert.DoesNotContain("MovieList", screen);
            app.Do("click Play");
            // Play hands the movie URL, with its .mkv stream, to the movie player.
            Assert.Contains("VideoPanel_Mov_UMP [player: " + Url("movie", "503.mkv") + "]", app.Screen);
            // The first Back closes the player and the second closes the info panel, leaving the
            // list.
            app.Do("click Back", "click Back");
            screen = app.Screen;
            Assert.DoesNotContain("VideoPanel_Mov_UMP", screen);
            Assert.DoesNotContain("MovieInfoPanel", screen);
            Assert.Contains("Title \"Lucky Shoes\"", screen);
        }

        [Fact]
        public void SeriesInfoEpisodesAndEpisodePlayback()
        {
            var app = new App(panel).Dashboard();
            app.Do("click Series");
            Assert.Contains("Name \"Drama\"\n        Count \"3\"", app.Screen);
            app.Do("click Drama");
            string screen = app.Screen;
            Assert.Contains("Heading \"SERIES\"", screen);
            Assert.Contains("Name \"Drama\"\n        " + Tiles("Hospital Nights", "Grand Hotel", "River House"), screen);
            app.Do("click River House");
            Assert.Contains("SeriesInfoPanel\n    Name \"River House\"\n    Plot \"A family keeps an old river house going.\"", app.Screen);
            app.Do("click Episodes");
            screen = app.Screen;
            Assert.Contains("Heading \"River House\"", screen);
            // Episodes are grouped into one row per season, in episode order.
            Assert.Contains("Name \"Season 1\"\n        " + Tiles("Flood", "Drought"), screen);
            Assert.Contains("Name \"Season 2\"\n        " + Tiles("Homecoming"), screen);
            // Back from the episodes returns to the series info; a second Back returns to the
            // series list.
            app.Do("click Back");
            Assert.Contains("SeriesInfoPanel", app.Screen);
            Assert.DoesNotContain("MovieList", app.Screen);
            app.Do("click Back");
            Assert.Contains("Title \"Star Drift\"", app.Screen);
            app.Do("click River House", "click Episodes", "click Homecoming");
            // Episodes play through the series path with their own stream number.
            Assert.Contains("[player: " + Url("series", "3023.mkv") + "]", app.Screen);
        }

        [Fact]
        public void SearchKeepsEachRowsMatchesAndShowsNoneFound()
        {
            var app = new App(panel).Dashboard();
            // Search keeps each row's own matches. "o" drops Night Chase from Action but keeps
            // both Comedy titles, since "Shoes" contains an o.
            app.Do("click Movies", "click ALL", "click Search", "type MovieSearchText o");
            string screen = app.Screen;
            Assert.Contains("Name \"Action\"\n        " + Tiles("Iron Harbour", "Blue Horizon"), screen);
            Assert.Contains("Name \"Comedy\"\n        " + Tiles("Office Party", "Lucky Shoes"), screen);
            // A row with no match disappears entirely, so Action is gone for "LUCKY".
            app.Do("type MovieSearchText LUCKY");
            screen = app.Screen;
            Assert.DoesNotContain("Name \"Action\"", screen);
            Assert.Contains("Name \"Comedy\"\n        " + Tiles("Lucky Shoes"), screen);
            app.Do("type MovieSearchText zzz");
            // With no match anywhere, NoneFound shows and no rows remain.
            Assert.Contains("NoneFound \"Nothing found\"", app.Screen);
            Assert.DoesNotContain("MovieRow", app.Screen);
            // Closing the search restores every tile, including Night Chase.
            app.Do("click Search");
            screen = app.Screen;
            Assert.DoesNotContain("NoneFound", screen);
            Assert.Contains("Title \"Night Chase\"", screen);
        }

        [Fact]
        public void SeriesAndEpisodeSearch()
        {
            var app = new App(panel).Dashboard();
            // Upper-case "HOUSE" matches River House, and the Sci-Fi row, having no match, is
            // dropped.
            app.Do("click Series", "click ALL", "click Search", "type MovieSearchText HOUSE");
            Assert.Contains("Name \"Drama\"\n        " + Tiles("River House"), app.Screen);
            Assert.DoesNotContain("Sci-Fi", app.Screen);
            app.Do("type MovieSearchText nothing");
            Assert.Contains("NoneFound", app.Screen);
            // The episode search filters each season separately: "bl" keeps Code Blue in Season 1
            // and Blackout in Season 2.
            app.Do("click Search", "click Hospital Nights", "click Episodes", "click Search", "type MovieSearchText bl");
            string screen = app.Screen;
            Assert.Contains("Name \"Season 1\"\n        " + Tiles("Code Blue"), screen);
            Assert.Contains("Name \"Season 2\"\n        " + Tiles("Blackout"), screen);
            app.Do("type MovieSearchText xyz");
            Assert.Contains("NoneFound", app.Screen);
        }

        [Fact]
        public void TestButtonShowsTheLayerPanelAndPlaysItsUrl()
        {
            var app = new App(panel).Dashboard();
            app.Do("click Test");
            // The Test button plays a fixed stream URL rather than one built from the logged-in
            // portal.
            Assert.Contains("VideoPanel_Mov_UMP [player: playing http://stream.example:80/movie/love2/love2/63177.mkv]", app.Screen);
        }
    }
}
