/*
 * Tests of the dashboard and the panels it opens: account info, About links, the menu, and the
 * sort panel for every list. Each test builds a fresh App with its own temporary data folder, logs
 * in through the shared in-process panel, drives the UI with typed commands and then reads the
 * screen dump or the program's static state. Values pulls quoted fields out of the dump.
 * AssertSorted is the shared sort check. It ends with a restart on the same data folder, so a sort
 * order passes only if it was saved to disk.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace PlayerTests
{
    /// <summary>
    /// Joining the "panel" collection gives every test the one PanelFixture instance, and with
    /// assembly-level parallelization off these tests never run alongside others that share the
    /// program's static state.
    /// </summary>
    [Collection("panel")]
    public class DashboardTests
    {
        readonly PanelFixture panel;
        /// <summary>
        /// xUnit passes the shared fixture in through the constructor.
        /// </summary>
        public DashboardTests(PanelFixture panel) { this.panel = panel; }

        /// <summary>The quoted values of the screen's lines that start with the given name, in order.</summary>
        static string[] Values(string screen, string name) =>
            Regex.Matches(screen, "^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Formats Unix seconds in local time with the same pattern the account panel is expected
        /// to use, so the expected dates follow the test machine's time zone.
        /// </summary>
        static string Day(long unix) => DateTimeOffset.FromUnixTimeSeconds(unix).LocalDateTime.ToString("MMMM dd,yyyy");

        /// <summary>
        /// The expiry column is either the literal "Unlimited", which must appear unchanged, or
        /// Unix seconds, which are compared after formatting through Day.
        /// </summary>
        [Theory]
        [InlineData("alice", "alice123", "Unlimited", "NO", "0", "2", 1700000000)]
        [InlineData("bob", "bob123", "1830297600", "YES", "1", "1", 1735689600)]
        public void AccountPanelShowsThePanelsAnswer(string user, string password, string expiry, string trial, string active, string max, long created)
        {
            var app = new App(panel).Dashboard(user, password);
            app.Do("click Account");
            string screen = app.Screen;
            // Values returns every matching line, so comparing with a one-element array also
            // checks that each field appears exactly once.
            Assert.Equal(new[] { user }, Values(screen, "Username"));
            Assert.Equal(new[] { "Active" }, Values(screen, "AccountStatus"));
            // Worked case: for bob, "1830297600" is parsed to a long and formatted by Day. For
            // alice, the text "Unlimited" itself is expected.
            Assert.Equal(new[] { expiry == "Unlimited" ? expiry : Day(long.Parse(expiry)) }, Values(screen, "ExpiryDate"));
            Assert.Equal(new[] { trial }, Values(screen, "IsTrial"));
            Assert.Equal(new[] { active }, Values(screen, "ActiveConnection"));
            Assert.Equal(new[] { max }, Values(screen, "MaxConnection"));
            Assert.Equal(new[] { Day(created) }, Values(screen, "CreatedAt"));
            // Back must close the account panel, not only show the dashboard beside it.
            app.Do("click Back");
            Assert.Contains("DashBoardPanel", app.Screen);
            Assert.DoesNotContain("UserInfoPanel", app.Screen);
        }

        [Fact]
        public void AboutLinksOpenTheirUrls()
        {
            var app = new App(panel).Dashboard();
            app.Do("click About");
            // The opened-URL log is cleared after About opens, so only the link clicks below are
            // counted.
            Application.OpenedUrls.Clear();
            string[] links = { "Android app", "Player app", "iOS app", "Windows", "Mac", "Web TV", "Billing solution", "Website", "Email" };
            // Empty combined output means none of the nine clicks printed anything.
            Assert.Equal("", app.Do(links.Select(l => "click " + l).ToArray()));
            // Nine distinct URLs means each link opened its own address, with no two sharing one.
            Assert.Equal(9, Application.OpenedUrls.Distinct().Count());
            // Email is clicked last, so the last opened URL must be its mailto link.
            Assert.Equal("mailto:help@vendor.example", Application.OpenedUrls.Last());
            app.Do("click Back");
            Assert.DoesNotContain("AboutUsPanel", app.Screen);
            Assert.Contains("DashBoardPanel", app.Screen);
        }

        [Fact]
        public void MenuShowsHidesGoesHomeRefreshesAndLogsOut()
        {
            var app = new App(panel).Dashboard();
            // The Menu button toggles the menu panel: the first click shows it and the second
            // hides it.
            app.Do("click Menu");
            Assert.Contains("MenuPanel", app.Screen);
            app.Do("click Menu");
            Assert.DoesNotContain("MenuPanel", app.Screen);
            // Option 0 from inside the live category list returns to the dashboard and removes the
            // list.
            app.Do("click Live TV", "click Menu", "pick MenuOptions 0");
            Assert.Contains("DashBoardPanel", app.Screen);
            Assert.DoesNotContain("CategoryList", app.Screen);

            // Emptying the live categories first makes the refresh visible: a count of 4
            // afterwards can only come from a new download.
            app.Game.CurrentUserChannels.categories_LiveStream.Clear();
            app.Do("pick MenuOptions 1");
            // Option 1 asks for confirmation before refreshing.
            Assert.Contains("RefreshPrompt", app.Screen);
            app.Do("click Refresh");
            Assert.DoesNotContain("RefreshPrompt", app.Screen);
            Assert.Equal(4, app.Game.CurrentUserChannels.categories_LiveStream.Count);
            // The refresh also reloads the guide and writes it to EPGDATA.bin in the data folder.
            Assert.Contains(app.Game.CurrentEPGData.epgProgramme, p => p.title == "Match Day");
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(app.Data, "EPGDATA.bin")));

            // Option 3 opens the logout prompt, and confirming it must leave only the login panel
            // with the prompt gone.
            app.Do("pick MenuOptions 3", "click Log out");
            string screen = app.Screen;
            Assert.Contains("LoginPanel", screen);
            Assert.DoesNotContain("DashBoardPanel", screen);
            Assert.DoesNotContain("LogoutPrompt", screen);
        }

        [Fact]
        public void ClientBuildLogsOutToTheClientPanel()
        {
            // The --client build logs in through its own client fields, and its logout must land
            // on ClientLoginPanel.
            var app = new App(panel, "--client");
            app.Do("type ClientUserName alice", "type ClientPassword alice123", "click Login", "click Menu", "pick MenuOptions 3", "click Log out");
            Assert.Contains("ClientLoginPanel", app.Screen);
            Assert.DoesNotContain("DashBoardPanel", app.Screen);
        }

        [Fact]
        public void TopAddedIsHiddenOnTheCategoryListOnly()
        {
            var app = new App(panel).Dashboard();
            // Option 2 opens the sort panel, which offers no "Top added" entry on the category
            // list but does on a channel list (after Close and opening News).
            app.Do("click Live TV", "click Menu", "pick MenuOptions 2");
            Assert.DoesNotContain("Top added", app.Screen);
            app.Do("click Close", "click News", "pick MenuOptions 2");
            Assert.Contains("Top added", app.Screen);
        }

        /// <summary>
        /// Default keeps the panel's category order. The category sort panel has no Top added
        /// entry, so there is no such row here.
        /// </summary>
        [Theory]
        [InlineData("Default", "News,Sports,Cinema")]
        [InlineData("A-Z", "Cinema,News,Sports")]
        [InlineData("Z-A", "Sports,News,Cinema")]
        public void CategoryListSorts(string order, string expected) =>
            AssertSorted(order, expected, "Name", "click Live TV");

        /// <summary>
        /// Each of the four orders gives a different sequence, so every row checks a distinct
        /// result.
        /// </summary>
        [Theory]
        [InlineData("Default", "Goal TV,Arena One,Tennis Live")]
        [InlineData("A-Z", "Arena One,Goal TV,Tennis Live")]
        [InlineData("Z-A", "Tennis Live,Goal TV,Arena One")]
        [InlineData("Top added", "Arena One,Tennis Live,Goal TV")]
        public void ChannelListSorts(string order, string expected) =>
            AssertSorted(order, expected, "Name", "click Live TV", "click Sports");

        /// <summary>
        /// Sorting applies inside each category row. Action holds the first three titles and Comedy
        /// the last two, so A-Z gives "Blue Horizon, Iron Harbour, Night Chase" followed by "Lucky
        /// Shoes, Office Party".
        /// </summary>
        [Theory]
        [InlineData("Default", "Iron Harbour,Blue Horizon,Night Chase,Office Party,Lucky Shoes")]
        [InlineData("A-Z", "Blue Horizon,Iron Harbour,Night Chase,Lucky Shoes,Office Party")]
        [InlineData("Z-A", "Night Chase,Iron Harbour,Blue Horizon,Office Party,Lucky Shoes")]
        [InlineData("Top added", "Night Chase,Blue Horizon,Iron Harbour,Lucky Shoes,Office Party")]
        public void MovieListSorts(string order, string expected) =>
            AssertSorted(order, expected, "Title", "click Movies", "click ALL");

        /// <summary>
        /// Star Drift sits alone in its own row, so it stays last in every order while the three
        /// Drama titles are reordered.
        /// </summary>
        [Theory]
        [InlineData("Default", "Hospital Nights,Grand Hotel,River House,Star Drift")]
        [InlineData("A-Z", "Grand Hotel,Hospital Nights,River House,Star Drift")]
        [InlineData("Z-A", "River House,Hospital Nights,Grand Hotel,Star Drift")]
        [InlineData("Top added", "River House,Grand Hotel,Hospital Nights,Star Drift")]
        public void SeriesListSorts(string order, string expected) =>
            AssertSorted(order, expected, "Title", "click Series", "click ALL");

        /// <summary>
        /// Episodes sort within each season. Season 1 holds Admission, First Shift and Code Blue;
        /// Season 2 holds New Chief and Blackout.
        /// </summary>
        [Theory]
        [InlineData("Default", "Admission,First Shift,Code Blue,New Chief,Blackout")]
        [InlineData("A-Z", "Admission,Code Blue,First Shift,Blackout,New Chief")]
        [InlineData("Z-A", "First Shift,Code Blue,Admission,New Chief,Blackout")]
        [InlineData("Top added", "Code Blue,First Shift,Admission,Blackout,New Chief")]
        public void EpisodeListSorts(string order, string expected) =>
            AssertSorted(order, expected, "Title", "click Series", "click ALL", "click Hospital Nights", "click Episodes");

        /// <summary>
        /// Picks the order in the sort panel (from another one first, so the list really changes),
        /// checks the list and the mark, then checks that the order is kept across a restart.
        /// </summary>
        void AssertSorted(string order, string expected, string item, params string[] open)
        {
            // A new App means a new data folder, so sort choices saved by earlier tests cannot
            // leak into this one.
            var app = new App(panel).Dashboard();
            app.Do(open);
            // The opposite name order (A-Z for Z-A, otherwise Z-A) is picked first and the panel
            // is reopened before picking the wanted order. This way even "Default" has to move the
            // list back.
            app.Do("click Menu", "pick MenuOptions 2", "click " + (order == "Z-A" ? "A-Z" : "Z-A"), "pick MenuOptions 2", "click " + order);
            // The item field name differs by list: "Name" for live rows and "Title" for movie,
            // series and episode tiles.
            Assert.Equal(expected, string.Join(",", Values(app.Screen, item)));
            app.Do("pick MenuOptions 2");
            // Reopening the sort panel must show the selected mark next to the chosen order, and
            // Single over the regex matches checks that exactly one mark exists.
            Assert.Contains(order + " [image: selected]", app.Screen);
            Assert.Single(Regex.Matches(app.Screen, "image: selected"));

            // Start rebuilds the program on the same data folder. Clicking alice then picks the
            // saved account, so the order below can only come from stored data.
            app.Start();
            app.Do("click alice");
            app.Do(open);
            Assert.Equal(expected, string.Join(",", Values(app.Screen, item)));
        }

        [Fact]
        public void EachAccountKeepsItsOwnSortOrder()
        {
            // bob logs in first; alice is then added through Add account and opened by Dashboard,
            // and only her category list is set to Z-A.
            var app = new App(panel);
            app.Login("bob", "bob123");
            app.Do("click Add account");
            app.Dashboard();
            app.Do("click Live TV", "click Menu", "pick MenuOptions 2", "click Z-A");
            app.Start();
            // After the restart bob's categories are still in default order, showing alice's
            // choice did not spill over to him.
            app.Do("click bob", "click Live TV");
            Assert.Equal("News,Sports,Cinema", string.Join(",", Values(app.Screen, "Name")));
            // Switch user and Yes lead back to the account list, and logging alice in again
            // reloads the stored users.
            app.Do("click Back", "click Switch user", "click Yes", "click Add account");
            app.Login("alice", "alice123");
            // Z-A on the category list is stored in alice's own SortData as "Descending".
            Assert.Equal("Descending", DataHandler.GetUsersdata()["alice"].SortData.SortChannelCategory);
        }
    }
}
