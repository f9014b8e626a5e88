using System.IO;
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
            Assert.Equal(new[] { "alice", "bob" }, DataHandler.GetUsersdata().Keys);
        }
    }
}
