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

        /// <summary>This run's folder under the temp folder, for every test's data; deleted when the run ends.</summary>
        public static readonly string Temp = Path.Combine(Path.GetTempPath(), "selector-test-" + Guid.NewGuid().ToString("N"));

        static World()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Temp, true);
        }

        public static string Start(string dataPath = null)
        {
            Engine.Reset();
            // ResourceMng lives as long as the program; the reset destroyed it, so it may start again.
            typeof(ResourceMng).GetField("s_isDestroy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            dataPath = dataPath ?? Path.Combine(Temp, Guid.NewGuid().ToString("N"));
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

        /// <summary>The active object at that path (an object's name or the end of its path).</summary>
        public static GameObject Find(string path)
        {
            GameObject go = Host.Program.Find(path);
            Assert.True(go != null, "no active " + path);
            return go;
        }

        /// <summary>NGUI's click on the object at that path, then that much game time.</summary>
        public static void Click(string path, float wait = 0.1f)
        {
            Find(path).SendMessage("OnClick");
            Engine.Run(wait);
        }

        /// <summary>The message box's label text (Title or Message), null while no box shows.</summary>
        public static string Msg(string label = "Message")
        {
            return Host.Program.Find("UICommon/MsgBox") == null ? null : Find("MsgBox/" + label).GetComponent<UILabel>().text;
        }

        /// <summary>The lobby screen of that type; with open, UIManager changes to it first and it gets time to open.</summary>
        public static T Screen<T>(SCENE_TYPE type, bool open = false) where T : UIBase
        {
            if (open)
            {
                UIManager.Instance.ChangeScene(type);
                Engine.Run(1.5f);
            }
            return (T)Array.Find(UIManager.Instance.scenes, s => s.type == type).ui;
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
        /// as the host builds it, with the server's account first changed by setUp. The patched
        /// folder is kept for the next test.
        /// </summary>
        public static GameServer Lobby(Action<GameServer> setUp = null)
        {
            Start(s_patched);
            GameServer server = Server();
            setUp?.Invoke(server);
            s_patched = Application.persistentDataPath;
            Host.Scenes.Load("Title");
            Assert.True(RunUntil(() => Application.loadedLevelName == "LobbyScene" && UIManager.Instance != null), "the lobby was not reached");
            Engine.Run(1f);
            return server;
        }
    }
}
