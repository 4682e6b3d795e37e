/*
 * Exercises the lobby's UI plumbing: buttons posting to observers through the notification center,
 * screen changes with back history, sub-scene tabs, first-in prompts, long press, button sounds
 * and the title's retry after a download error. Probe handlers and Page overrides all append to
 * the static s_log, so each test clears it before acting and then compares it with the calls it
 * expects. Probes builds bare observers after World.Start and wipes the notification center.
 * Observer and Host.Scenes.Button instead place their objects under the lobby screen, so their
 * registration runs through the screen's own containers. The center and the log are static, so
 * tests that register observers directly end with ClearAll.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Selector.Tests.World;

namespace Selector.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// Static and shared by every test in the class. xUnit runs the tests of one class one
        /// after another, so the tests do not write to it at the same time.
        /// </summary>
        static readonly List<string> s_log = new List<string>();

        /// <summary>
        /// Each handler records its GameObject's name, plus its arguments in a fixed format.
        /// OnRemove unregisters its own script while a post is being delivered.
        /// </summary>
        class Probe : MonoBehaviour
        {
            /// <summary>
            /// Formats are "name", "name:p" and "name:" followed by a and b joined, for example
            /// "c:x1".
            /// </summary>
            void OnPlain() { s_log.Add(name); }
            void OnParam(string p) { s_log.Add(name + ":" + p); }
            void OnTwo(string a, int b) { s_log.Add(name + ":" + a + b); }
            void OnRemove(string a, int b)
            {
                s_log.Add(name + ":remove");
                UINotificationCenter.Instance.RemoveObserver(this, NOTIFICATION.CHANGE_TOOLTIP);
            }
        }

        /// <summary>
        /// Adds nothing. It only lets the test add UIScene's behaviour as its own component type.
        /// </summary>
        class Tabs : UIScene
        {
        }

        /// <summary>
        /// Logs before the base open and after the whole base close, so the log shows whether the
        /// old page finished closing before the new one opened.
        /// </summary>
        class Page : UIBase
        {
            public override void UpdateUI() { }
            public override void OpenUI() { s_log.Add("open " + name); base.OpenUI(); }
            public override IEnumerator CR_CloseUI()
            {
                // Passes through every step of the base close coroutine, so a caller waits just as
                // long. "closed" is logged only after the base has run to its end.
                IEnumerator e = base.CR_CloseUI();
                while (e.MoveNext())
                    yield return e.Current;
                s_log.Add("closed " + name);
            }
        }

        static GameObject LobbyScreen()
        {
            // GameObject.Find sees only active objects. When the lobby is hidden, the fallback
            // uses Transform.Find under UIManager's parent, which also finds inactive children.
            return GameObject.Find("UIRoot/UILobby") ?? UIManager.Instance.transform.parent.Find("UILobby").gameObject;
        }

        static Probe Observer(string name, params object[] pairs)
        {
            // The probe goes under the lobby screen, and Host.Scenes.Observe registers its
            // notification and method-name pairs there.
            Probe probe = Host.Scenes.Add<Probe>(LobbyScreen(), name);
            Host.Scenes.Observe(probe, pairs);
            return probe;
        }

        static Probe[] Probes(params string[] names)
        {
            // Starts a fresh world, then empties the center and the log. The probes are plain
            // GameObjects outside every screen.
            World.Start();
            UINotificationCenter.Instance.ClearAll();
            s_log.Clear();
            Probe[] probes = new Probe[names.Length];
            for (int i = 0; i < names.Length; i++)
                probes[i] = new GameObject(names[i]).AddComponent<Probe>();
            return probes;
        }

        [Fact]
        public void ButtonClickReachesTheObserverItsContainerRegistered()
        {
            World.Lobby();
            s_log.Clear();
            Probe probe = Observer("Probe", NOTIFICATION.UPDATE_UI, "OnParam");
            GameObject button = Host.Scenes.Button(LobbyScreen(), "Go", NOTIFICATION.UPDATE_UI, "7");
            button.SendMessage("OnClick");
            // The button posts UPDATE_UI with "7", which reaches OnParam as "Probe:7".
            Assert.Equal(new[] { "Probe:7" }, s_log);

            // The container takes its pairs off again when its object goes.
            Object.Destroy(probe.gameObject);
            // Unity defers Object.Destroy to the end of the frame, so one frame runs before the
            // second click.
            Engine.Frame(Host.Program.FrameTime);
            button.SendMessage("OnClick");
            // The second click adds nothing, so the destroyed probe's registration is gone.
            Assert.Single(s_log);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ScreenChangeKeepsHistoryAndBackReturnsThroughIt()
        {
            World.Lobby();
            GameObject back = Host.Program.Find("UIRoot/Back");
            // The first two steps change screens and push history. The last two press back, to
            // MyInfo and then to the lobby.
            SCENE_TYPE[] order = { SCENE_TYPE.UIMyInfo, SCENE_TYPE.UILoginBonus, SCENE_TYPE.UIMyInfo, SCENE_TYPE.UILobby };
            for (int i = 0; i < order.Length; i++)
            {
                if (i < 2)
                    UIManager.Instance.ChangeScene(order[i]);
                else
                    back.SendMessage("OnClick");
                // The closing lobby fades out (its group 10002 tween) before it hides.
                Engine.Run(0.25f);
                // Only in the first step does the lobby close, so only then is its alpha checked
                // partway through the fade.
                if (i == 0)
                    Assert.InRange(Screen<UIBase>(SCENE_TYPE.UILobby).GetComponent<UIPanel>().alpha, 0.1f, 0.9f);
                Engine.Run(1.25f);
                foreach (SCENE_TYPE type in new[] { SCENE_TYPE.UILobby, SCENE_TYPE.UIMyInfo, SCENE_TYPE.UILoginBonus })
                    Assert.True(Screen<UIBase>(type).gameObject.activeSelf == (type == order[i]), type + " at step " + i);
            }
            // The lobby shows no background: the mailbox screen's is gone.
            Assert.Null(Host.Program.Find("Background3"));

            // The history is used up: BACK stays.
            back.SendMessage("OnClick");
            Engine.Run(1.5f);
            Assert.True(Screen<UIBase>(SCENE_TYPE.UILobby).gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PostNotificationCallsLastAddedFirstWithArgsAndSurvivesBadHandlersAndSelfRemoval()
        {
            Probe[] p = Probes("a", "b", "c");
            UINotificationCenter center = UINotificationCenter.Instance;
            // Registered in the order a, b, c. b's handler removes itself while the first post is
            // running.
            center.AddObserver(p[0], "OnTwo", NOTIFICATION.CHANGE_TOOLTIP);
            center.AddObserver(p[1], "OnRemove", NOTIFICATION.CHANGE_TOOLTIP);
            center.AddObserver(p[2], "OnTwo", NOTIFICATION.CHANGE_TOOLTIP);

            center.PostNotification(NOTIFICATION.CHANGE_TOOLTIP, "x", 1);
            // Delivery runs from the newest observer to the oldest. b's self-removal does not stop
            // a from being called after it.
            Assert.Equal(new[] { "c:x1", "b:remove", "a:x1" }, s_log);
            s_log.Clear();
            center.PostNotification(NOTIFICATION.CHANGE_TOOLTIP, "y", 2);
            // b is absent from the second post.
            Assert.Equal(new[] { "c:y2", "a:y2" }, s_log);

            // Wrong argument types and counts are logged, and every observer is still called.
            s_log.Clear();
            StringWriter err = new StringWriter();
            TextWriter old = System.Console.Error;
            // Mismatch reports go to standard error, which is captured here and restored in the
            // finally.
            System.Console.SetError(err);
            try
            {
                // Two ints do not match OnTwo's string and int, and an empty call has the wrong
                // count. Either way no handler runs, so the log stays empty.
                center.PostNotification(NOTIFICATION.CHANGE_TOOLTIP, 5, 6);
                center.PostNotification(NOTIFICATION.CHANGE_TOOLTIP);
            }
            finally
            {
                System.Console.SetError(old);
            }
            Assert.Empty(s_log);
            // Each kind of mismatch is reported by its own message.
            Assert.Contains("OnTwo has wrong parameter matches", err.ToString());
            Assert.Contains("OnTwo has different number of parameters", err.ToString());
            center.ClearAll();
        }

        [Fact]
        public void RemoveObserverDropsOnlyThatScriptsObserversOfThatNotice()
        {
            Probe[] p = Probes("a", "b");
            UINotificationCenter center = UINotificationCenter.Instance;
            int actions = 0;
            // a has a named method and a delegate on the tooltip notice, and a method on a second
            // notice. b has only the tooltip method.
            center.AddObserver(p[0], "OnPlain", NOTIFICATION.CHANGE_TOOLTIP);
            center.AddObserver(p[0], NOTIFICATION.CHANGE_TOOLTIP, () => actions++);
            center.AddObserver(p[1], "OnPlain", NOTIFICATION.CHANGE_TOOLTIP);
            center.AddObserver(p[0], "OnPlain", NOTIFICATION.UPDATE_SPEECH_SCRIPT);

            center.RemoveObserver(p[0], NOTIFICATION.CHANGE_TOOLTIP);
            center.PostNotification(NOTIFICATION.CHANGE_TOOLTIP);
            center.PostNotification(NOTIFICATION.UPDATE_SPEECH_SCRIPT);
            // Only b answers the tooltip post, and a still answers the other notice. A count of 0
            // shows the delegate was removed along with a's method.
            Assert.Equal(new[] { "b", "a" }, s_log);
            Assert.Equal(0, actions);
            center.ClearAll();
        }

        [Fact]
        public void ChangeSubSceneRejectsOutOfRangeClosesOldBeforeOpeningNewAndLocksButtons()
        {
            World.Lobby();
            s_log.Clear();
            GameObject tabsObj = Host.Scenes.Child(LobbyScreen(), "Tabs");
            // Kept inactive while the pages are added and m_subScenes is filled, and activated
            // only afterwards. The tab container therefore starts with its pages in place.
            tabsObj.SetActive(false);
            Tabs tabs = tabsObj.AddComponent<Tabs>();
            Page[] pages = new Page[2];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = Host.Scenes.Add<Page>(tabsObj, "page" + i);
                pages[i].gameObject.SetActive(false);
            }
            Host.Scenes.Set(tabs, "m_subScenes", pages);
            tabsObj.SetActive(true);
            Observer("Probe", NOTIFICATION.UPDATE_UI, "OnPlain");
            GameObject button = Host.Scenes.Button(LobbyScreen(), "Go", NOTIFICATION.UPDATE_UI, null);

            // With two pages, only 0 and 1 are accepted. Out-of-range indexes return false and log
            // nothing.
            Assert.False(tabs.ChangeSubScene(-1));
            Assert.False(tabs.ChangeSubScene(2));
            // Opening the first page does not lock the buttons, since nothing has to close first.
            Assert.True(tabs.ChangeSubScene(0));
            Assert.Equal(new[] { "open page0" }, s_log);
            Assert.False(UIButtonClick.s_locked);

            Assert.True(tabs.ChangeSubScene(1));
            // Switching locks every UIButtonClick until the old page has closed and the new one
            // has opened. The click below during the lock posts nothing, which is why no "Probe"
            // appears in the next check.
            Assert.True(UIButtonClick.s_locked);
            button.SendMessage("OnClick");
            Engine.Run(1f);
            Assert.Equal(new[] { "open page0", "closed page0", "open page1" }, s_log);
            Assert.False(pages[0].gameObject.activeSelf);
            Assert.True(pages[1].gameObject.activeSelf);
            Assert.False(UIButtonClick.s_locked);

            button.SendMessage("OnClick");
            // Once unlocked, a click reaches the observer again.
            Assert.Equal("Probe", s_log[s_log.Count - 1]);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FirstInPromptAsksOnceAndPostsOnEitherAnswer()
        {
            World.Lobby();
            s_log.Clear();
            Observer("Probe", NOTIFICATION.UPDATE_UI, "OnParam");
            GameObject[] buttons = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                buttons[i] = Host.Scenes.Button(LobbyScreen(), "FirstIn" + (i + 1), NOTIFICATION.UPDATE_UI, "b" + (i + 1));
                UIButtonClick click = buttons[i].GetComponent<UIButtonClick>();
                // Each button gets its own first-in id, 1 and 2, which the prompts and the cleared
                // flags are keyed by.
                click.m_hasFirstIn = true;
                click.m_firstInID = i + 1;
            }

            // CANCEL: the event is posted and the prompt does not come again.
            buttons[1].SendMessage("OnClick");
            // The prompt comes before the post, so nothing is posted until it is answered.
            Assert.Empty(s_log);
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.TUTORIAL), Msg("Title"));
            Assert.Equal("要觀看抽卡的說明嗎？", Msg());
            Click("MsgBox/CANCEL", 0f);
            Assert.Null(Msg());
            Assert.Equal(new[] { "Probe:b2" }, s_log);
            // Answering either way marks the id cleared. The next click of this button posts at
            // once.
            Assert.True(SelectorData.MyData.IsClearFirstIn(2));
            buttons[1].SendMessage("OnClick");
            Assert.Null(Msg());
            Assert.Equal(new[] { "Probe:b2", "Probe:b2" }, s_log);

            // OK: the first-in script starts on the row's sheet, and the event is still posted.
            buttons[0].SendMessage("OnClick");
            Assert.Equal("要觀看商店的說明嗎？", Msg());
            Click("MsgBox/OK", 0f);
            Assert.Equal("Probe:b1", s_log[s_log.Count - 1]);
            Assert.True(SelectorData.MyData.IsClearFirstIn(1));
            // The first-in script popup is open after OK.
            Assert.True(UIManager.Instance.GetPopupUI<UIPopUpFirstInScript>().gameObject.activeSelf);

            // Locked buttons do nothing, prompt or not.
            UIButtonClick.s_locked = true;
            // A locked click neither prompts nor posts, so the log stays at 3 entries.
            buttons[0].SendMessage("OnClick");
            UIButtonClick.s_locked = false;
            Assert.Equal(3, s_log.Count);
            Assert.Empty(Engine.Exceptions);
        }
    
        [Fact]
        public void LongPressPostsAfterHalfASecondUnlessReleasedOrDragged()
        {
            Probe[] p = Probes("a");
            UINotificationCenter.Instance.AddObserver(p[0], "OnParam", NOTIFICATION.CHANGE_TOOLTIP);
            GameObject go = new GameObject("Hold");
            // The Test component holds the long-press logic. It is given a mailbox component and a
            // notification with a parameter to post.
            Test hold = go.AddComponent<Test>();
            hold.uiMailBox = go.AddComponent<UIItemMailBox>();
            hold.m_EventName = NOTIFICATION.CHANGE_TOOLTIP;
            hold.m_EventParam = "held";
            // The first try is released and the second dragged 5 px, each after 0.4 s. A further
            // second of waiting shows that neither posts later.
            foreach (object stop in new object[] { false, new Vector2(5f, 0f) })
            {
                go.SendMessage("OnPress", true);
                Engine.Run(0.4f);
                go.SendMessage(stop is bool ? "OnPress" : "OnDrag", stop);
                Engine.Run(1f);
            }
            Assert.Empty(s_log);
            go.SendMessage("OnPress", true);
            Engine.Run(0.4f);
            Assert.Empty(s_log);
            // Still silent at 0.4 s, posted by 0.6 s of holding.
            Engine.Run(0.2f);
            Assert.Equal(new[] { "a:held" }, s_log);
            UINotificationCenter.Instance.ClearAll();
        }

        [Fact]
        public void ButtonSoundPlaysOncePerMatchingEventOnlyOnAnEnabledButton()
        {
            World.Start();
            AudioController.Played.Clear();
            List<GameObject> buttons = new List<GameObject>();
            // One button per Trigger value, each with a sound named after its trigger, so the
            // Played list shows which trigger fired.
            foreach (UIButtonSound.Trigger trigger in System.Enum.GetValues(typeof(UIButtonSound.Trigger)))
            {
                GameObject go = new GameObject(trigger.ToString());
                go.AddComponent<BoxCollider>();
                go.AddComponent<UIButton>();
                UIButtonSound sound = go.AddComponent<UIButtonSound>();
                sound.trigger = trigger;
                sound.sfxName = trigger.ToString();
                buttons.Add(go);
            }
            for (int round = 0; round < 2; round++)
            {
                // The same events go to every button. Each one fires at most its own trigger's
                // sound.
                foreach (object[] e in new[] { new object[] { "OnHover", true }, new object[] { "OnHover", true }, new object[] { "OnPress", true },
                    new object[] { "OnPress", true }, new object[] { "OnPress", false }, new object[] { "OnClick", null }, new object[] { "OnHover", false } })
                {
                    foreach (GameObject go in buttons)
                        go.SendMessage((string)e[0], e[1]);
                }
                // A disabled button stays silent.
                foreach (GameObject go in buttons)
                    go.GetComponent<UIButton>().isEnabled = false;
            }
            // The repeated hover and press produced no second sound. The disabled round added
            // nothing.
            Assert.Equal(new[] { "OnMouseOver", "OnPress", "OnRelease", "OnClick", "OnMouseOut" }, AudioController.Played);
            Assert.Empty(Engine.Exceptions);
        }
    
        [Fact]
        public void TitleDownloadErrorReachesThePlayerAsAMessageAndOkRetries()
        {
            World.Start();
            // Binding to port 0 gets a free port, and stopping the listener leaves nothing
            // listening, so requests to that address fail to connect.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            string dead = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            SelectorData.GD.Server.DownLoadServer = dead;
            Host.Scenes.Load("Title");
            for (int i = 0; i < 3; i++)
            {
                // Each failure shows the network message and keeps the Title scene.
                Assert.True(World.RunUntil(() => Msg() != null));
                Assert.Equal("網路連線狀況不穩定。", Msg());
                Assert.Equal("Title", Application.loadedLevelName);
                // The second OK finds the patch server but not the game server (the account's box), the third both.
                if (i == 1)
                {
                    World.Server();
                    // The asset bundle manager is pointed at the started server, with a trailing
                    // slash.
                    AssetBundleManager.Instance.ServerUrl = SelectorData.GD.Server.DownLoadServer + "/";
                }
                // In the first round the download server is still the dead address, so this also
                // leaves the game server dead. The second round keeps it dead on purpose, and the
                // third points it at the live server.
                SelectorData.GD.Server.GameServer = i == 1 ? dead : SelectorData.GD.Server.DownLoadServer;
                Click("MsgBox/OK", 0f);
                Assert.Null(Msg());
            }
            // After the third OK both servers answer, and the lobby loads.
            Assert.True(World.RunUntil(() => Application.loadedLevelName == "LobbyScene"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
