using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selector.Tests
{
    /// <summary>A fresh engine world with the host's folders, for one test.</summary>
    public static class World
    {
        static GameServer s_server;
        static string s_patched;

        public static string Start(string dataPath = null)
        {
            Engine.Reset();
            // ResourceMng lives as long as the program; the reset destroyed it, so it may start again.
            typeof(ResourceMng).GetField("s_isDestroy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "selector-test-" + Guid.NewGuid().ToString("N"));
            Host.Program.Start(dataPath);
            return dataPath;
        }

        /// <summary>
        /// The stand-in server on a free port with a fresh copy of the shipped account, and the
        /// settings pointed at it.
        /// </summary>
        public static GameServer Server(string dataDir = null)
        {
            if (s_server != null)
                s_server.Stop();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s_server = GameServer.Start(port, dataDir ?? Host.Program.FindFolder(Path.Combine("src", "Data")));
            SelectorData.GD.Server.DownLoadServer = "http://127.0.0.1:" + port;
            SelectorData.GD.Server.GameServer = "http://127.0.0.1:" + port;
            return s_server;
        }

        /// <summary>Runs frames, with a little real time for the patch threads, until done() or the limit.</summary>
        public static bool RunUntil(Func<bool> done, float seconds = 30f)
        {
            for (float t = 0; t < seconds; t += Host.Program.FrameTime)
            {
                if (done())
                    return true;
                Engine.Frame(Host.Program.FrameTime);
                Thread.Sleep(1);
            }
            return done();
        }

        /// <summary>
        /// The program's own start from the Title scene: patch, account and tables, on to the lobby
        /// as the host builds it. The patched folder is kept for the next test.
        /// </summary>
        public static GameServer Lobby()
        {
            Start(s_patched);
            GameServer server = Server();
            s_patched = Application.persistentDataPath;
            Host.Scenes.Load("Title");
            Assert.True(RunUntil(() => Application.loadedLevelName == "LobbyScene" && UIManager.Instance != null), "the lobby was not reached");
            Engine.Run(1f);
            return server;
        }
    }
}
