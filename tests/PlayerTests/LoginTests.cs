/*
 * Tests of login and account handling: the start panels of both builds, saving accounts after a
 * successful login, error messages for a refused login or an empty field, opening the dashboard
 * from a saved account, deleting accounts, and the client build's saved fields. Accounts are
 * checked through DataHandler.GetUsersdata, the Usersdata.json file in the App's data folder, and
 * restarts on the same folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace PlayerTests
{
    [Collection("panel")]
    public class LoginTests
    {
        readonly PanelFixture panel;
        public LoginTests(PanelFixture panel) { this.panel = panel; }

        [Fact]
        public void StartShowsLoginPanelAndClientBuildShowsClientPanel()
        {
            Assert.Contains("LoginPanel", new App(panel).Screen);
            string client = new App(panel, "--client").Screen;
            Assert.Contains("ClientLoginPanel", client);
            // The client build's portal dropdown shows the fixture URL that Start passed as
            // --portal.
            Assert.Contains("[dropdown: " + panel.Panel.Url + "]", client);
        }

        [Fact]
        public void LoginStoresAccountsAndListsThem()
        {
            var app = new App(panel);
            app.Login("alice", "alice123");
            Assert.Contains("UserName \"alice\"", app.Screen);
            app.Do("click Add account");
            app.Login("bob", "bob123");
            string screen = app.Screen;
            Assert.Contains("UserName \"alice\"", screen);
            Assert.Contains("UserName \"bob\"", screen);
            // The stored account keys come back in login order.
            Assert.Equal(new[] { "alice", "bob" }, DataHandler.GetUsersdata().Keys);
        }

        [Fact]
        public void RefusedLoginAndEmptyFieldShowErrorsAndStoreNothing()
        {
            var app = new App(panel);
            // A refused login shows the panel's error, and no account is stored.
            app.Login("alice", "wrong");
            Assert.Contains("Message \"Invalid username or password\"", app.Screen);
            Assert.Empty(DataHandler.GetUsersdata());
            // OK closes the message. Emptying PortalUrl then makes login fail before any request,
            // with a message naming all three fields.
            app.Do("click OK", "type Password alice123", "type PortalUrl ", "click Login");
            Assert.Contains("Message \"Please enter username, password and portal URL\"", app.Screen);
            Assert.Contains("LoginPanel", app.Screen);
            // Neither failure writes the account file to the data folder.
            Assert.False(File.Exists(Path.Combine(app.Data, "Usersdata.json")));
        }

        [Fact]
        public void PickingAnAccountDownloadsItsListsAndShowsTheDashboard()
        {
            var app = new App(panel).Dashboard();
            string screen = app.Screen;
            Assert.Contains("DashBoardPanel", screen);
            Assert.DoesNotContain("ManageUserPanel", screen);
            // The dashboard shows today's date in "MMMM dd,yyyy" format and a 12-hour clock.
            Assert.Contains("Date \"" + DateTime.Now.ToString("MMMM dd,yyyy") + "\"", screen);
            Assert.Matches("Time \"[0-9]{1,2}:[0-9]{2} (AM|PM)\"", screen);
            // Picking the account downloads its lists: 4 live categories and 5 movies for alice.
            Assert.Equal(4, app.Game.CurrentUserChannels.categories_LiveStream.Count);
            Assert.Equal(5, app.Game.CurrentUserChannels.available_channele_Movie.Count);
            Assert.Equal("alice", app.Game.CurrentUserData.user_info.username);
        }

        [Fact]
        public void DeletedAccountIsGoneAlsoAfterRestartAndSavedAccountsShowAtStart()
        {
            var app = new App(panel);
            app.Login("alice", "alice123");
            app.Do("click Add account");
            app.Login("bob", "bob123");
            app.Do("click Delete alice");
            Assert.DoesNotContain("\"alice\"", app.Screen);
            // After the restart the saved bob account opens the account list instead of the login
            // panel, and alice stays deleted.
            app.Start();
            string screen = app.Screen;
            Assert.Contains("ManageUserPanel", screen);
            Assert.Contains("UserName \"bob\"", screen);
            Assert.DoesNotContain("\"alice\"", screen);
        }

        [Fact]
        public void ClientLoginOpensDashboardAndNextStartShowsSavedFields()
        {
            var app = new App(panel, "--client");
            // "pick Portal 0" selects the dropdown's first entry, which is the fixture URL.
            app.Do("type ClientUserName bob", "type ClientPassword bob123", "pick Portal 0", "click Login");
            Assert.Contains("DashBoardPanel", app.Screen);
            Assert.Equal("bob", app.Game.CurrentUserData.user_info.username);
            Assert.Equal(2, app.Game.CurrentUserChannels.categories_SeriesStream.Count);
            app.Start("--client");
            // Restarting the client build refills user name, password and portal from saved
            // values, and the user id is kept in PlayerPrefs.
            Assert.Contains("ClientUserName [input: bob]\n    ClientPassword [input: bob123]\n    Portal [dropdown: " + app.Portal + "]", app.Screen);
            Assert.Equal("bob", PlayerPrefs.GetString("Userid"));
        }
    }
}
