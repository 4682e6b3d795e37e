/*
 * Tests that drive the game's screens through a simulated world: the login-bonus calendar, mission
 * progress and rewards, the first-in script sheets with their blinder, and the new-player
 * tutorial. Each test starts from World.Lobby, which returns the GameServer whose Data holds the
 * account. It then opens screens, clicks objects by name and advances engine time. Finally it
 * checks both the UI objects and the server's data, so a reward is seen granted on both sides.
 * Most flows end by asserting that Engine.Exceptions is empty. Get and Row read private state by
 * reflection where no public member shows it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Selector.Tests.World;

namespace Selector.Tests
{
    public class EventsTests
    {
        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField with NonPublic
        /// does not return private fields declared on a base class. It returns null when no type in
        /// the chain declares the field, which a caller cannot tell apart from a field that holds
        /// null.
        /// </summary>
        static object Get(object target, string field)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f.GetValue(target);
            }
            return null;
        }

        /// <summary>
        /// Drops the GameServer that World.Lobby returns, for tests that never look at server data.
        /// </summary>
        static void Lobby()
        {
            World.Lobby();
        }

        /// <summary>Days shown on the calendar's page.</summary>
        static int[] Days(UILoginBonus screen)
        {
            // Only active rows count, in transform child order. Each row must have a "Day" child
            // whose label parses as an int, or Find gives null or int.Parse throws and the test
            // fails.
            return screen.grid.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => int.Parse(t.Find("Day").GetComponent<UILabel>().text)).ToArray();
        }

        /// <summary>
        /// With the default account today is day 9, so the page shows days 9 to 16:
        /// Enumerable.Range(9, 8) yields eight values starting at 9.
        /// </summary>
        [Fact]
        public void LoginBonusOpensOnTodaysPageAndTakingPlaysEffectThenLobby()
        {
            GameServer server = World.Lobby();
            UILoginBonus screen = Screen<UILoginBonus>(SCENE_TYPE.UILoginBonus, true);
            Assert.Equal(Enumerable.Range(9, 8), Days(screen));
            // Day 9's reward, card 1200003, granted once: the second open the same day adds nothing.
            Assert.Equal(16, server.Data.cards.Count);
            // The newest card on the server is the day's reward, and the client's count matches
            // the server's 16.
            Assert.Equal(1200003, server.Data.cards.Last().card_id);
            Assert.Equal(16, SelectorData.MyData.CardCount);
            Assert.Equal(1, MissionManager.CurMission().Cur);

            Click("GetReward", 0.45f);
            // Rows are named "Item_" plus the day in three digits, so day 9 is "Item_009".
            Transform today = screen.grid.transform.Find("Item_009");
            Assert.True(today.Find("Taked").gameObject.activeSelf);
            // Single fails unless exactly one CommonEffect exists under the screen, inactive ones
            // included because of the true argument.
            GameObject effect = screen.GetComponentsInChildren<CommonEffect>(true).Single().gameObject;
            Assert.True(effect.activeSelf);
            Engine.Run(2.5f);
            Assert.False(effect.activeSelf);
            Assert.True(UIManager.Instance.scenes.First(s => s.type == SCENE_TYPE.UILobby).ui.gameObject.activeSelf);
            Assert.False(screen.gameObject.activeSelf);

            // Opened again it works as the first time, granting nothing more: one row a day, and the take ends in the lobby.
            Screen<UILoginBonus>(SCENE_TYPE.UILoginBonus, true);
            // The grid holds all 20 days, not just one page; reopening does not duplicate rows,
            // which would give 40. Days counts only the active eight.
            Assert.Equal(20, screen.grid.transform.childCount);
            Assert.Equal(16, server.Data.cards.Count);
            Assert.Equal(16, SelectorData.MyData.CardCount);
            Click("GetReward", 3f);
            Assert.False(screen.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CalendarPagesStopAtTheEndsAndDaysBeforeTodayAreTaken()
        {
            // The attendance is set on the server's data before the screen opens, so day 17 is
            // today and falls on the last page.
            World.Lobby().Data.attendance = 17;
            UILoginBonus screen = Screen<UILoginBonus>(SCENE_TYPE.UILoginBonus, true);
            // (17-1)/8 = page 2, the last of (20-1)/8: its four days and no next button.
            Assert.Equal(new[] { 17, 18, 19, 20 }, Days(screen));
            Assert.Null(Host.Program.Find("PageNext"));
            Click("PagePrev");
            Assert.Equal(Enumerable.Range(9, 8), Days(screen));
            Click("PagePrev");
            // Page 0 is days 1 to 8, and being first it has no previous button.
            Assert.Equal(Enumerable.Range(1, 8), Days(screen));
            Assert.Null(Host.Program.Find("PagePrev"));
            // The page param is a step; the clamp keeps it at the ends.
            screen.SendMessage("_OnChangePage", "5");
            Assert.Equal(new[] { 17, 18, 19, 20 }, Days(screen));

            // Unlike Days, foreach over the transform visits every row, inactive ones too, so the
            // flags are checked for all 20 days.
            foreach (Transform row in screen.grid.transform)
            {
                int day = int.Parse(row.Find("Day").GetComponent<UILabel>().text);
                Assert.Equal(day == 17, row.Find("Today").gameObject.activeSelf);
                Assert.Equal(day < 17, row.Find("Taked").gameObject.activeSelf);
                // Day 5 is a card (1200002): its card shows, not an item icon.
                Assert.Equal(day == 5 || day == 8 || day == 9, row.Find("Card").gameObject.activeSelf);
            }
            // Day 1 is not a card, so its Icon sprite carries the item's sprite name.
            Assert.Equal("icon_sp", screen.grid.transform.Find("Item_001/Icon").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void CompletedMissionPlaysEffectThenRewardThenShowsNextMission()
        {
            GameServer server = World.Lobby();
            // One step completes the first mission, whose target is 1, as the next test shows when
            // progress stops there.
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 1);
            Host.Scenes.OpenPopup("UIPopupMission");
            UIPopupMission popup = UIManager.Instance.GetPopupUI<UIPopupMission>();
            UIPopupMSReward reward = UIManager.Instance.GetPopupUI<UIPopupMSReward>();
            Assert.Equal("領取登入獎勵", popup.labelTitle.text);
            Engine.Run(2.5f);
            Assert.True(reward.gameObject.activeSelf);
            Assert.Equal("任務完成", reward.labelTitle.text);
            Assert.Equal(new[] { "Selector點數" }, reward.grid.GetChildList().Select(t => t.Find("Name").GetComponent<UILabel>().text));
            // Claimed: the server granted its 100 SP and recorded it.
            Assert.Equal(3100, server.Data.currency["SP"]);
            Assert.Equal(3100, SelectorData.MyData.GetCurrency(CURRENCY.SP));

            Click("UIPopupMSReward/Close", 2f);
            Assert.False(reward.gameObject.activeSelf);
            Assert.Equal("再次領取登入獎勵", popup.labelTitle.text);
            Assert.Equal(new[] { "領取登入獎勵 2 次", "0", "2" }, new[] { popup.labelProgress.text, popup.labelProgressCur.text, popup.labelProgressMax.text });
            // The third argument is xUnit's precision: both values are rounded to three decimals
            // before comparing.
            Assert.Equal(1f / 3f, popup.progress.value, 3);
            Assert.True(popup.gameObject.activeSelf);

            // The next reward lists its own two items only.
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 2);
            Host.Scenes.OpenPopup("UIPopupMission");
            Engine.Run(2.5f);
            // Two rows, not the previous reward's one plus two: the grid is rebuilt for each
            // reward, not appended to.
            Assert.Equal(2, reward.grid.GetChildList().Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void MissionProgressGoesToItsTypeAndClaimingHandsOver()
        {
            Lobby();
            // Wrong type: nothing; progress stops at the target.
            MissionManager.UpdateMission(MISSION_TYPE.BATTLE_WIN, 0, 5);
            MissionData first = MissionManager.CurMission();
            Assert.Equal(0, first.Cur);
            Assert.Null(MissionManager.GetCompleteMissions());
            // The first mission of the type takes it all, even when full: the later ones wait their turn.
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 4);
            // Four steps leave the first mission at 1: the excess is dropped, not passed on to the
            // next mission.
            Assert.Equal(1, first.Cur);
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 1);
            // GetCompleteMissions returns the mission object itself, once. After the handover the
            // current mission is the next one at 0, and a second call returns null.
            Assert.Same(first, MissionManager.GetCompleteMissions());
            Assert.Equal(0, MissionManager.CurMission().Cur);
            Assert.Null(MissionManager.GetCompleteMissions());
            // Two steps complete mission 2, whose target is 2, matching the "0" and "2" progress
            // labels in the previous test.
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 2);
            Assert.Equal(2, MissionManager.GetCompleteMissions().ID);
            MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 3);

            // The last completed mission: effect, reward, then with none left the popup closes.
            Host.Scenes.OpenPopup("UIPopupMission");
            Engine.Run(2.5f);
            Assert.Null(MissionManager.CurMission());
            Click("UIPopupMSReward/Close", 2.5f);
            Assert.False(UIManager.Instance.GetPopupUI<UIPopupMission>().gameObject.activeSelf);
            Assert.Null(Host.Program.Find("BtnMission"));
            Assert.Empty(Engine.Exceptions);

            // With every mission claimed, the lobby shows no mission button.
            World.Lobby(s => s.Data.missions.AddRange(new[] { 1, 2, 3 }));
            Assert.Null(Host.Program.Find("BtnMission"));
        }

        /// <summary>
        /// The mission button first asks in a message box; OK starts the script sheet. While it
        /// runs, UIDragScrollView.s_dragLock is set, so no drag scrolls.
        /// </summary>
        static UIPopUpFirstInScript StartMissionFirstIn()
        {
            Click("BtnMission");
            Assert.Equal("要觀看任務的說明嗎？", Host.Program.Find("MsgBox/Message").GetComponent<UILabel>().text);
            Click("MsgBox/OK");
            UIPopUpFirstInScript script = UIManager.Instance.GetPopupUI<UIPopUpFirstInScript>();
            Assert.True(script.IsProcessing && UIDragScrollView.s_dragLock);
            return script;
        }

        static int Row(UIPopUpFirstInScript script)
        {
            // The private index is zero-based, so the +1 makes the first line row 1. If the field
            // were missing, unboxing the null result would throw.
            return (int)Get(script, "m_dialogIdx") + 1;
        }

        [Fact]
        public void FirstInSheetAdvancesPerTapWaitsForItsEventAndEndUnlocksDrag()
        {
            Lobby();
            UIPopUpFirstInScript script = StartMissionFirstIn();
            // The first line typing (the character comes in on its own); a tap shows it whole.
            Assert.True(World.RunUntil(() => Row(script) == 2 && script.labelScript.text.Length > 0, 5f));
            Assert.NotEqual("完成任務就能獲得獎勵。", script.labelScript.text);
            Click("Tap");
            Assert.Equal(2, Row(script));
            Assert.Equal("完成任務就能獲得獎勵。", script.labelScript.text);
            // The character's texture can take a while to arrive, hence the 30-second limit.
            Assert.True(World.RunUntil(() => script.chrCtrls[0].texChr.mainTexture != null, 30f));
            Assert.Equal("chr_tama", script.chrCtrls[0].texChr.mainTexture.name);
            Click("Tap", 0f);
            Engine.Frame(Host.Program.FrameTime);
            // BLINDER waits NONE: the arrow's row runs one frame later.
            Assert.True(script.blinder.gameObject.activeSelf);
            Assert.False(script.transArrow.gameObject.activeSelf);
            Engine.Frame(Host.Program.FrameTime);
            Assert.True(script.transArrow.gameObject.activeSelf);
            // After 0.2 s the sheet has reached row 5: the arrow sits at (0, -120, 0) and the text
            // box is at the first pivot.
            Engine.Run(0.2f);
            Assert.Equal(5, Row(script));
            Assert.True(script.transArrow.gameObject.activeSelf);
            Assert.Equal(new Vector3(0f, -120f, 0f), script.transArrow.localPosition);
            Assert.Equal(script.pivots[0].localPosition, script.scriptPivot.localPosition);
            Engine.Run(1f);
            Click("Tap", 0f);
            Engine.Frame(Host.Program.FrameTime);
            // Text, arrow and blinder hide IMMEDIATELY in one frame, then the shop is asked for.
            Assert.Equal(9, Row(script));
            Assert.False(script.transArrow.gameObject.activeSelf || script.blinder.gameObject.activeSelf || script.scriptPivot.gameObject.activeSelf);

            // A tap or another event does not move an event step on; its own event does.
            Click("Tap", 0f);
            // MSG_OK is not the event this step waits for, so after a frame the row is still 9.
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.FIRSTIN_EVENT, UIPopUpFirstInScript.WAIT_EVENT.MSG_OK);
            Engine.Frame(Host.Program.FrameTime);
            Assert.Equal(9, Row(script));
            // SCENE_CHANGE is its event. Two seconds later the sheet has ended, the drag lock is
            // cleared and first-in 3 is recorded as cleared.
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.FIRSTIN_EVENT, UIPopUpFirstInScript.WAIT_EVENT.SCENE_CHANGE);
            Engine.Run(2f);
            Assert.False(script.IsProcessing || UIDragScrollView.s_dragLock || TutorialMng.IsProgressing);
            Assert.False(script.gameObject.activeSelf);
            Assert.True(SelectorData.MyData.IsClearFirstIn(3));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BlinderParsesRectAllAndHide()
        {
            Lobby();
            UIPopUpFirstInScript script = StartMissionFirstIn();
            // SetBlinder is private and takes a string array: a mode followed by its argument.
            MethodInfo set = typeof(UIPopUpFirstInScript).GetMethod("SetBlinder", BindingFlags.Instance | BindingFlags.NonPublic);
            UIRectBlinder b = script.blinder;

            set.Invoke(script, new object[] { new[] { "RECT", "0,-200,300,120" } });
            Assert.True(b.gameObject.activeSelf);
            // The open rect spans x -150..150, y -260..-140 of the 1280x720 area.
            Assert.Equal(new[] { 1280, 500 }, new[] { b.maskTop.width, b.maskTop.height });
            // With the area running from y 360 down to -360, the top mask spans 360 to -140, 500
            // high, and the bottom mask spans -260 to -360, 100 high.
            Assert.Equal(new[] { 1280, 100 }, new[] { b.maskBottom.width, b.maskBottom.height });
            // Left and right masks fill only the opening's 120-unit band: the left one is 640 -
            // 150 = 490 wide.
            Assert.Equal(new[] { 490, 120 }, new[] { b.maskLeft.width, b.maskLeft.height });
            // The right mask covers x 150 to 640, so its centre is (150 + 640) / 2 = 395, at the
            // opening's y of -200.
            Assert.Equal(new Vector3(395f, -200f, 0f), b.maskRight.transform.localPosition);

            set.Invoke(script, new object[] { new[] { "ALL", "" } });
            // ALL shows only the top and bottom masks, which together cover the full 720 height.
            Assert.True(b.maskTop.gameObject.activeSelf && b.maskBottom.gameObject.activeSelf);
            Assert.False(b.maskLeft.gameObject.activeSelf || b.maskRight.gameObject.activeSelf);
            Assert.Equal(720, b.maskTop.height + b.maskBottom.height);

            set.Invoke(script, new object[] { new[] { "HIDE", "" } });
            Assert.False(b.gameObject.activeSelf);
            // Three numbers where four are needed make the call fail. Through reflection the error
            // comes wrapped in TargetInvocationException, hence ThrowsAny.
            Assert.ThrowsAny<System.Exception>(() => set.Invoke(script, new object[] { new[] { "RECT", "0,0,200" } }));
        }

        /// <summary>Taps the script on until done().</summary>
        static void TapUntil(System.Func<bool> done)
        {
            // Each step sends OnClick to the Tap object when it exists (?. skips it otherwise),
            // then tests done. If time runs out, the failure message is Host.Program.Show().
            Assert.True(World.RunUntil(() => { Host.Program.Find("UIPopUpFirstInScript/Tap")?.SendMessage("OnClick"); return done(); }), Host.Program.Show());
        }

        [Fact]
        public void NewPlayerTutorialRunsThroughTheShopsDrawAndTheGachaToJoin()
        {
            // A new account: the lobby starts the tutorial, whose opening sheet leads to the shop's "Gacha" sheet.
            GameServer server = World.Lobby(s => s.Data.created = false);
            UIPopUpFirstInScript script = UIManager.Instance.GetPopupUI<UIPopUpFirstInScript>();
            Assert.True(TutorialMng.IsProgressing && script.IsProcessing);
            TapUntil(() => script.labelScript.text == "這裡是商店。");
            Assert.True(Screen<UIShop>(SCENE_TYPE.UIShop).gameObject.activeSelf);
            TapUntil(() => !script.gameObject.activeSelf);

            // Any buy is the tutorial's free draw.
            Click("UIShopMenu/BoosterPack", 1.5f);
            Click("ListWM/Grid/002.Item/Buy", 2f);
            // The server records that the tutorial's draw was used.
            Assert.True(server.Data.tutorial_gacha);
            Assert.Equal(300, server.Data.currency["WM"]);
            // OpenPack gets a copy of the drawn cards rather than the live list.
            ShopTests.OpenPack(new System.Collections.Generic.List<CardBase>(SelectorData.MyData.gatChaCards));
            Assert.True(World.RunUntil(() => Host.Program.Find("UIGatCha/OkBtn") != null, 60f), "the pack did not open");

            // OK: Tutorial_E, then the end screen, whose start button (from its bundle) creates the account.
            Click("UIGatCha/OkBtn");
            TapUntil(() => Host.Program.Find("UITutorialEnd/gamestart/StartButton") != null);
            // The gacha closes behind the end screen with the tutorial's music; the tutorial runs on until Join.
            Assert.True(World.RunUntil(() => AudioController.CurrentMusic != "bgm_003", 2f), "the gacha did not close");
            Assert.Equal("bgm_005", AudioController.CurrentMusic);
            Assert.True(TutorialMng.IsProgressing);
            // The start button's click posts GAME_START; this is the step that creates the
            // account.
            Assert.Equal(NOTIFICATION.GAME_START, Find("StartButton").GetComponent<UIButtonClick>().m_EventName);
            Click("StartButton", 1.5f);
            // The account is created only now, after the whole tutorial, and the tutorial and its
            // sheet end with it.
            Assert.True(server.Data.created);
            Assert.False(TutorialMng.IsProgressing || script.gameObject.activeSelf);
            Assert.True(Screen<UILobby>(SCENE_TYPE.UILobby).gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
