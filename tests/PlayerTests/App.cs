using System;
using System.IO;
using System.Linq;
using PanelServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlayerTests
{
    /// <summary>The panel replacement, started once in-process on a free port.</summary>
    public sealed class PanelFixture : IDisposable
    {
        public readonly Panel Panel = new Panel(0);
        public void Dispose() => Panel.Dispose();
    }

    [CollectionDefinition("panel")]
    public sealed class PanelCollection : ICollectionFixture<PanelFixture>
    {
    }

    /// <summary>
    /// Drives the program as Program.cs builds it, through the host's typed commands, with its own
    /// persistent data folder.
    /// </summary>
    public sealed class App
    {
        public readonly string Data = Directory.CreateTempSubdirectory("player").FullName;
        public readonly string Portal;

        public App(PanelFixture panel, params string[] args)
        {
            Portal = panel.Panel.Url;
            Start(args);
        }

        /// <summary>Starts the program (again) on the same data folder.</summary>
        public void Start(params string[] args)
        {
            Application.persistentDataPath = Data;
            Program.Build(args.Concat(new[] { "--portal", Portal }).ToArray());
            Host.Settle();
        }

        /// <summary>Runs the commands; no script may have thrown.</summary>
        public string Do(params string[] commands)
        {
            string output = string.Concat(commands.Select(Host.Execute));
            Assert.Empty(Runtime.Errors);
            return output;
        }

        public string Screen => Host.Show();

        public GameController Game => GameController.Instance;

        public void Login(string user, string password) =>
            Assert.Equal("", Do("type UserName " + user, "type Password " + password, "type PortalUrl " + Portal, "click Login"));

        /// <summary>Logs in as alice and opens the dashboard.</summary>
        public App Dashboard(string user = "alice", string password = "alice123")
        {
            Login(user, password);
            Assert.Equal("", Do("click " + user));
            return this;
        }
    }
}
