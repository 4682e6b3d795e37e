/*
 * Tests the mailbox as a full screen, where the UIMyInfo scene holds a UIMailBox, and as a popup,
 * against the simulated GameServer. Every take is checked in three places: the grid rows, the
 * client's message list and the server's stored mails. Rows and Click both identify a row by the
 * mail idx its Take button carries as its event parameter. ManyMails adds mails on the server and
 * applies the same list to the client through JSON, so both sides start equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

namespace Selector.Tests
{
    public class MailboxTests
    {
        static UIMailBox OpenScreen()
        {
            UIManager.Instance.ChangeScene(SCENE_TYPE.UIMyInfo);
            Engine.Run(1.5f);
            return (UIMailBox)UIManager.Instance.scenes.First(s => s.type == SCENE_TYPE.UIMyInfo).ui;
        }

        static UIPopupMailBox OpenPopup()
        {
            UIPopupMailBox popup = UIManager.Instance.GetPopupUI<UIPopupMailBox>();
            popup.OpenUI();
            Engine.Run(0.1f);
            return popup;
        }

        /// <summary>The mail idx of each row, in grid order.</summary>
        static List<long> Rows(UIGrid grid)
        {
            // long.Parse throws if a row's Take parameter is not a number.
            return grid.GetChildList().Select(t => long.Parse(t.Find("Take").GetComponent<UIButtonClick>().m_EventParam)).ToList();
        }

        static void Click(UIGrid grid, long idx, string button = "Take", float wait = 0.2f)
        {
            // First throws when no row has that idx. The default 0.2 s lets the click be handled.
            // Passing 0 leaves the request pending.
            grid.GetChildList().First(t => t.Find("Take").GetComponent<UIButtonClick>().m_EventParam == idx.ToString()).Find(button).gameObject.SendMessage("OnClick");
            Engine.Run(wait);
        }

        static List<long> Mails()
        {
            return SelectorData.MyData.GetMessageList().Select(m => m.idx).ToList();
        }

        static List<long> ServerMails(GameServer server)
        {
            return server.Data.mails.Select(m => m.idx).ToList();
        }

        /// <summary>Gives the account (server and client) n item mails of 10 SP more, idx 1001...</summary>
        static void ManyMails(GameServer server, int n)
        {
            for (int i = 0; i < n; i++)
                server.Data.mails.Add(new GameServer.Mail { idx = 1001 + i, kind = (int)SPC_ITEM_ID.SP, amount = 10, y_nick = "Selector" });
            // The mail list goes through a JSON round trip so that MyData.Apply receives JsonData
            // under a "mails" key.
            SelectorData.MyData.Apply(JsonMapper.ToObject(JsonMapper.ToJson(new Dictionary<string, object> { { "mails", server.Data.mails } })));
        }

        [Fact]
        public void ScreenTakesOneThenAllChangingListAndAccount()
        {
            GameServer server = World.Lobby();
            UIMailBox screen = OpenScreen();
            Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, Rows(screen.grid));
            Assert.Contains("Selector", screen.grid.GetChildList()[0].Find("Message").GetComponent<UILabel>().text);

            // Taking mail 1 raises SP from 3000 to 3500, on both sides.
            Click(screen.grid, 1);
            // The extra 1.2 s lets the reply arrive and the list refresh.
            Engine.Run(1.2f);
            Assert.Equal(new long[] { 2, 3, 4, 5 }, Rows(screen.grid));
            Assert.Equal(new long[] { 2, 3, 4, 5 }, Mails());
            Assert.Equal(new long[] { 2, 3, 4, 5 }, ServerMails(server));
            Assert.Equal(3500, SelectorData.MyData.GetCurrency(CURRENCY.SP));
            Assert.Equal(3500, server.Data.currency["SP"]);

            Host.Program.Find("UIMailBox/TakeAll").SendMessage("OnClick");
            Engine.Run(1.5f);
            Assert.Empty(Rows(screen.grid));
            Assert.Empty(Mails());
            Assert.Empty(server.Data.mails);
            // Take-all delivers the currency, extra card slots, the new card and the items shown
            // here on both sides.
            Assert.Equal(350, SelectorData.MyData.GetCurrency(CURRENCY.WM));
            Assert.Equal(35, SelectorData.MyData.CardSlotCount);
            Assert.NotNull(SelectorData.MyData.GetCard(101));
            Assert.Contains(server.Data.cards, c => c.db_idx == 101 && c.card_id == 1200004);
            Assert.Equal(10, server.Data.items["1500030"]);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CardMailShowsItsCardAndTheDetail()
        {
            World.Lobby();
            UIPopupMailBox popup = OpenPopup();
            UIButtonClick icon = popup.grid.GetChildList()[1].Find("Icon").GetComponent<UIButtonClick>();
            // The icon is held for 0.7 s to open the card popup.
            icon.SendMessage("OnPress", true);
            Engine.Run(0.7f);
            UIPopupGetMailCard card = UIManager.Instance.GetPopupUI<UIPopupGetMailCard>();
            Assert.True(card.gameObject.activeSelf);
            Assert.Equal("大天使 弧光蓋因", card.labelCardName.text);
            Transform slot = card.grid.GetChildList()[0];
            // Textures load over several frames, so the test waits for them instead of checking at
            // once.
            Assert.True(World.RunUntil(() => slot.GetComponent<UITexture>().mainTexture != null));
            Assert.Equal("thum_c1200004", slot.GetComponent<UITexture>().mainTexture.name);

            slot.gameObject.SendMessage("OnClick");
            Engine.Run(0.2f);
            UIPopupCardDetail detail = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
            Assert.Equal("大天使 弧光蓋因", detail.labelName.text);
            Assert.Equal("3", detail.labelLevel.text);
            Assert.True(World.RunUntil(() => detail.texCardImage.GetComponent<UITexture>().mainTexture != null));
            Assert.Equal("card_c1200004", detail.texCardImage.GetComponent<UITexture>().mainTexture.name);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RowsAreCappedAt100AndRefilledAfterATakeAndOnReopen()
        {
            GameServer server = World.Lobby();
            // There are now 105 mails: 1 to 5, then 1001 to 1100. The first 100 end at 1095, so
            // 1096 is the first one left out.
            ManyMails(server, 100);
            UIPopupMailBox popup = OpenPopup();
            Assert.Equal(100, Rows(popup.grid).Count);
            Assert.DoesNotContain(1096L, Rows(popup.grid));

            Click(popup.grid, 1);
            // The taken row goes at once. After the refresh, 1096 moves up into the hundredth
            // place.
            Assert.Equal(99, Rows(popup.grid).Count);
            Engine.Run(1.2f);
            Assert.Equal(100, Rows(popup.grid).Count);
            Assert.Contains(1096L, Rows(popup.grid));

            popup.CloseUI();
            Engine.Run(1f);
            // Reopening rebuilds the rows from the 104 remaining mails, again capped at 100.
            OpenPopup();
            Assert.Equal(100, Rows(popup.grid).Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ViewingAnotherMailBeforeTheTakesReplyStillTakesTheTakenOne()
        {
            foreach (bool fromPopup in new[] { false, true })
            {
                GameServer server = World.Lobby();
                UIGrid grid = fromPopup ? OpenPopup().grid : OpenScreen().grid;
                // The take of mail 1 is sent without waiting. The icon of mail 3 is then clicked
                // before the reply arrives.
                Click(grid, 1, "Take", 0f);
                Click(grid, 3, "Icon", 0f);
                Engine.Run(1.2f);
                // Only mail 1 is gone, so the reply applied to the taken mail and not to the one
                // last viewed.
                Assert.Equal(new long[] { 2, 3, 4, 5 }, Rows(grid));
                Assert.Equal(new long[] { 2, 3, 4, 5 }, Mails());
                Assert.Equal(new long[] { 2, 3, 4, 5 }, ServerMails(server));
            }
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TakeIsRefusedWhenTheCardSlotsAreFull()
        {
            GameServer server = World.Lobby();
            // Setting the slot count equal to the cards owned fills every slot.
            SelectorData.MyData.CardSlotCount = SelectorData.MyData.CardCount;
            UIMailBox screen = OpenScreen();
            // Mail 2 is taken to fill a card slot, so it is refused before any request and nothing
            // changes.
            Click(screen.grid, 2);
            Assert.True(UIManager.Instance.common.goMsgBox.activeSelf);
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.NOT_ENOUGH_CARD_SLOT), UIManager.Instance.common.labelMsg.text);
            Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, Rows(screen.grid));
            Assert.Equal(5, server.Data.mails.Count);
            // An unknown idx is not takeable and leaves the missing-ID message in the box.
            Assert.False(SelectorData.MyData.IsTakeEnable(99));
            Assert.Equal("不存在的ID。", UIManager.Instance.common.labelMsg.text);
        }

        [Fact]
        public void AnErrorResultChangesNothing()
        {
            GameServer server = World.Lobby();
            UIPopupMailBox popup = OpenPopup();
            // The server no longer holds the first mail, but the client still lists it. Both the
            // single take and take-all then get an error reply.
            server.Data.mails.RemoveAt(0);
            Action takeAll = () => Host.Program.Find("UIPopupMailBox/TakeAll").SendMessage("OnClick");
            // A refused take-all may be sent again: each shows its box, closed after.
            foreach (Action take in new Action[] { () => Click(popup.grid, 1), takeAll, takeAll })
            {
                take();
                Engine.Run(1.2f);
                Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, Rows(popup.grid));
                Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, Mails());
                // SP stays at 3000 and the server keeps its 4 mails, so an error reply changes
                // nothing on either side.
                Assert.Equal(3000, SelectorData.MyData.GetCurrency(CURRENCY.SP));
                Assert.Equal(4, server.Data.mails.Count);
                Assert.Equal(UIUtil.GetText(SYSTEM_STRING.ERROR), UIManager.Instance.common.labelTitle.text);
                Assert.Equal("不存在的ID。", UIManager.Instance.common.labelMsg.text);
                // OK closes the box before the next try.
                Host.Program.Find("MsgBox/OK").SendMessage("OnClick");
            }
        }

        [Fact]
        public void BothTakeAllFormsSendTheSameRequest()
        {
            TextWriter stderr = Console.Error;
            List<string> requests = new List<string>();
            try
            {
                foreach (bool fromPopup in new[] { false, true })
                {
                    World.Lobby();
                    StringWriter log = new StringWriter();
                    Console.SetError(log);
                    string button = fromPopup ? "UIPopupMailBox/TakeAll" : "UIMailBox/TakeAll";
                    // Closed and opened again: the rows are those of the last opening, and the
                    // hidden screen no longer takes the popup's mail.
                    OpenScreen();
                    UIManager.Instance.ChangeScene(SCENE_TYPE.UILobby);
                    Engine.Run(1.5f);
                    if (fromPopup)
                        OpenPopup();
                    else
                        OpenScreen();
                    Host.Program.Find(button).SendMessage("OnClick");
                    Engine.Run(0.2f);
                    // Standard error is restored right after the request, so later output is not
                    // captured. The finally covers a throw before this point.
                    Console.SetError(stderr);
                    // Single requires exactly one MessageBox request per press.
                    requests.Add(log.ToString().Split('\n').Single(l => l.StartsWith("[GameServer] MessageBox")));
                    Assert.Empty(Mails());
                }
            }
            finally
            {
                Console.SetError(stderr);
            }
            // Take-all sends one request listing all five mail idx values.
            Assert.Equal("[GameServer] MessageBox [-8,[{\"idx\":1},{\"idx\":2},{\"idx\":3},{\"idx\":4},{\"idx\":5}]] -> 0", requests[0].TrimEnd());
            Assert.Equal(requests[0], requests[1]);
        }
    }
}
