using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static Selector.Tests.World;

namespace Selector.Tests
{
    public class ShopTests
    {
        static void GachaOpens()
        {
            Assert.True(World.RunUntil(() => Host.Program.Find("UIGatCha") != null, 3f), "the gacha screen did not open");
        }

        static GameServer ShopAt(int subScene)
        {
            GameServer server = World.Lobby();
            UIManager.Instance.ChangeScene(SCENE_TYPE.UIShop, subScene);
            // The shop waits for the banner table, which the first run of the process downloads.
            Assert.True(World.RunUntil(() => Host.Program.Find("UIShop") != null), "the shop did not open");
            Engine.Run(1.5f);
            return server;
        }

        static void Buy(string id)
        {
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.BUY_ITEM, id);
            Engine.Run(0.1f);
        }

        static void Apply(string json) => SelectorData.MyData.Apply(JsonMapper.ToObject(json));

        static GameServer BuyWMBooster()
        {
            GameServer server = ShopAt(0);
            Click("UIShopMenu/BoosterPack", 1.5f);
            // The banner shows the first time: the shop waited for the banner table.
            Find("UIShopBoosterPack/Banner/ItemBanner");
            Click("ListWM/Grid/002.Item/Buy");
            Assert.Contains("50", Msg());
            Click("MsgBox/OK");
            GachaOpens();
            Engine.Run(1f);
            return server;
        }

        [Fact]
        public void GachaOpensThePackRevealsEachCardSkipsTheRestAndReturns()
        {
            GameServer server = BuyWMBooster();
            Assert.Equal(250, SelectorData.MyData.GetCurrency(CURRENCY.WM));
            Assert.Equal(250, server.Data.currency["WM"]);
            Assert.Equal(7, SelectorData.MyData.gatChaCards.Count);
            Assert.Equal(GATCHA_TYPE.IGNITION, SelectorData.MyData.gatChaType);
            Assert.Equal(22, SelectorData.MyData.CardCount);
            UIGatCha gc = Find("UIGatCha").GetComponent<UIGatCha>();
            Vector3 cardsAt = gc.gatChaCardParent.transform.localPosition;
            List<CardBase> cards = new List<CardBase>(SelectorData.MyData.gatChaCards);
            // Only the first card is new to the collection.
            OpenPack(cards);
            Engine.Run(0.5f);

            Click("Cards/Card0", 1f);
            Assert.NotNull(Host.Program.Find("UIGatCha/NewCard"));
            Assert.True(SelectorData.MyData.HasedCard(cards[0]._idx));
            Assert.True(World.RunUntil(() => gc.cardObjs[0].isDraw, 10f), "the new card's showcase did not end");

            Click("UIGatCha/SkipAll");
            int notOwned = 0;
            for (int i = 1; i < 7; i++)
            {
                Engine.Run(0.3f);
                Click("Cards/Card" + i);
                Assert.True(World.RunUntil(() => gc.cardObjs[i].isDraw, 3f), "card " + i + " did not flip");
                Assert.Null(Host.Program.Find("UIGatCha/NewCard"));
                if (i == 1)
                {
                    // Skip-all holds from here: a card not owned yet plays no showcase, and is still recorded as owned.
                    Assert.True(gc.isAllSkip);
                    notOwned = cards[Enumerable.Range(2, 5).First(k => !gc.cardObjs[k].isDraw)]._idx;
                    Apply("{\"collection\": [" + string.Join(",", cards.ConvertAll(c => c._idx).FindAll(id => id != notOwned)) + "]}");
                }
            }
            Assert.True(SelectorData.MyData.HasedCard(notOwned));
            Assert.True(gc.IsAllCardDrawed());
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(0.5f);
            Assert.NotEqual(cardsAt, gc.gatChaCardParent.transform.localPosition);

            Click("UIGatCha/OkBtn", 2f);
            Assert.NotNull(Host.Program.Find("UIShopBoosterPack"));
            Assert.Null(Host.Program.Find("UIGatCha"));
            Assert.Empty(SelectorData.MyData.gatChaCards);

            // A second pack plays as the first, from where the first's cards started: untouched, it opens card by
            // card, and the new one's showcase, tapped (5x), lets the rest open at normal speed.
            Click("ListWM/Grid/002.Item/Buy");
            Click("MsgBox/OK");
            GachaOpens();
            Engine.Run(1f);
            Assert.Equal(cardsAt, gc.gatChaCardParent.transform.localPosition);
            OpenPack(new List<CardBase>(SelectorData.MyData.gatChaCards));
            Assert.True(World.RunUntil(() => Host.Program.Find("UIGatCha/NewCard") != null, 10f), "no showcase");
            Click("UIGatCha/NewCard", 0f);
            Assert.Equal(5f, Time.timeScale);
            Assert.True(World.RunUntil(() => Host.Program.Find("UIGatCha/OkBtn") != null, 60f), "the second pack did not open");
            Assert.True(gc.IsAllCardDrawed());
            Assert.Equal(1f, Time.timeScale);
            Click("UIGatCha/OkBtn", 2f);
            Assert.NotNull(Host.Program.Find("UIShopBoosterPack"));
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>Only the pack's first card new; the closed pack dragged open bursts into the cards.</summary>
        internal static void OpenPack(List<CardBase> cards)
        {
            Apply("{\"collection\": [" + string.Join(",", cards.ConvertAll(c => c._idx).FindAll(id => id != cards[0]._idx)) + "]}");
            Assert.NotNull(Host.Program.Find("CardPack/HelpFinger"));
            GameObject pack = Find("UIGatCha/CardPack/PackClosed").transform.parent.gameObject;
            pack.SendMessage("OnDragStart");
            pack.SendMessage("OnDrag", new Vector2(60f, 0f));
            pack.SendMessage("OnDragEnd");
            Assert.True(World.RunUntil(() => Host.Program.Find("PackOpen/Burst") != null, 2f), "the pack did not burst");
            Assert.True(World.RunUntil(() => Host.Program.Find("UIGatCha/Cards") != null, 5f), "the cards did not come out");
            Assert.Null(Host.Program.Find("CardPack/PackClosed"));
        }

        [Fact]
        public void BuyItemRefusesShortCurrencyFullSlotsAndExtensionLimitsSendingNothing()
        {
            GameServer server = ShopAt(0);
            int wm = server.Data.currency["WM"], cards = server.Data.cards.Count;
            string confirm = UIUtil.GetText(SYSTEM_STRING.CONFIRM);

            // WM booster (50 WM, 7 cards): one medal short is refused, exactly enough is offered.
            Apply("{\"currency\": {\"WM\": 49}}");
            Buy("2");
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.NOT_ENOUGH_CURRENCY), Msg());
            Click("MsgBox/OK");
            Apply("{\"currency\": {\"WM\": 50}}");
            Buy("2");
            Assert.Equal(confirm, Msg("Title"));
            Click("MsgBox/CANCEL");

            // 15 cards: a 7-card booster or starter does not fit 21 slots, fits 22.
            Apply("{\"card_slot\": 21}");
            foreach (string id in new[] { "2", "3" })
            {
                Buy(id);
                Assert.Equal(UIUtil.GetText(SYSTEM_STRING.NOT_ENOUGH_CARD_SLOT), Msg());
                Click("MsgBox/OK");
            }
            Apply("{\"card_slot\": 22}");
            Buy("2");
            Assert.Equal(confirm, Msg("Title"));
            Click("MsgBox/CANCEL");

            // Card slots (limit 5) and deck slots (limit 3) at their limits; one below is offered.
            Apply("{\"buy_count\": {\"SLOT\": 5, \"DECK\": 3}}");
            foreach (string id in new[] { "4", "5" })
            {
                Buy(id);
                Assert.Equal(UIUtil.GetText(SYSTEM_STRING.MAX_EXTENDED), Msg());
                Click("MsgBox/OK");
            }
            Apply("{\"buy_count\": {\"SLOT\": 4, \"DECK\": 3}}");
            Buy("4");
            Assert.Equal(confirm, Msg("Title"));
            Click("MsgBox/CANCEL");

            // An unknown goods id is dropped.
            Buy("99");
            Assert.Null(Msg());
            Engine.Run(0.5f);
            Assert.Equal(wm, server.Data.currency["WM"]);
            Assert.Equal(cards, server.Data.cards.Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void StarterAsksTwiceAndItsLineUpOpensTheCardDetail()
        {
            GameServer server = ShopAt(3);
            Click("UIShopStarterPack/List/Grid/003.Item/LineUp");
            Assert.Equal(7, Find("UIPopupLineUpStarter/Grid").transform.childCount);
            Click("UIPopupLineUpStarter/Grid/" + Find("UIPopupLineUpStarter/Grid").transform.GetChild(0).name);
            Assert.Equal("花代", Find("UIPopupCardDetail/Name").GetComponent<UILabel>().text);
            Click("UIPopupCardDetail/Close", 0.6f);
            Click("UIPopupLineUpStarter/Close", 0.6f);
            // Opened again, the thumbnails are laid out again.
            Click("UIShopStarterPack/List/Grid/003.Item/LineUp");
            Assert.Equal(200f, Find("UIPopupLineUpStarter/Grid").GetComponent<UIGrid>().GetChildList()[1].localPosition.x);
            Click("UIPopupLineUpStarter/Close", 0.6f);

            Click("UIShopStarterPack/List/Grid/003.Item/Buy");
            Click("MsgBox/OK");
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.STARTER_PACK_CONFIRM), Msg());
            Click("MsgBox/CANCEL", 0.5f);
            Assert.Equal(3000, server.Data.currency["SP"]);

            Click("UIShopStarterPack/List/Grid/003.Item/Buy");
            Click("MsgBox/OK");
            Click("MsgBox/OK");
            GachaOpens();
            Assert.Equal(2500, server.Data.currency["SP"]);
            Assert.Equal(GATCHA_TYPE.STARTER, SelectorData.MyData.gatChaType);
            Assert.Equal(7, SelectorData.MyData.gatChaCards.Count);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FreeBoosterShowsOnTheListAndDrawsWithoutCharge()
        {
            GameServer server = ShopAt(2);
            // The WM booster has no free goods: its own price and id.
            GameObject wm = Find("ListWM/Grid/002.Item");
            Assert.False(wm.transform.Find("FreeWM").gameObject.activeSelf);
            Assert.Equal("2", wm.transform.Find("Buy").GetComponent<UIButtonClick>().m_EventParam);
            Assert.Equal("WM x50", wm.transform.Find("Price").GetComponent<UILabel>().text);
            // The SP booster offers its free goods (store 6) while the free draw is unused.
            Assert.NotNull(Host.Program.Find("TabSP/Free"));
            Click("TabSP");
            Assert.Null(Host.Program.Find("ListWM"));
            GameObject sp = Find("ListSP/Grid/001.Item");
            Assert.NotNull(Host.Program.Find("001.Item/FreeSP"));
            Assert.Equal("", sp.transform.Find("Price").GetComponent<UILabel>().text);
            Assert.Equal("6", sp.transform.Find("Buy").GetComponent<UIButtonClick>().m_EventParam);
            Click("ListSP/Grid/001.Item/Buy");
            Click("MsgBox/OK");
            GachaOpens();
            Assert.Equal(3000, server.Data.currency["SP"]);
            Assert.False(server.Data.free_gacha["SP"]);
            Assert.Equal(GATCHA_TYPE.NORMAL, SelectorData.MyData.gatChaType);

            // The gacha locks BACK until its OK.
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.BACK);
            Engine.Run(2.5f);
            Assert.NotNull(Host.Program.Find("UIGatCha"));
            Screen<UIGatCha>(SCENE_TYPE.UIGatCha).OnOk();
            Engine.Run(2.5f);
            Assert.Null(Host.Program.Find("TabSP/Free"));
            // The free draw used, the SP row sells the paid booster (store 1) at its price.
            Click("TabSP");
            Assert.Null(Host.Program.Find("001.Item/FreeSP"));
            Assert.Equal("SP x300", Find("ListSP/Grid/001.Item/Price").GetComponent<UILabel>().text);
            Assert.Equal("1", Find("ListSP/Grid/001.Item/Buy").GetComponent<UIButtonClick>().m_EventParam);
            Assert.Empty(Engine.Exceptions);
        }

        static void ShowPack(UIGatCha gc, GATCHA_TYPE type, params int[] cardIDs)
        {
            SelectorData.MyData.gatChaCards.Clear();
            for (int i = 0; i < cardIDs.Length; i++)
                SelectorData.MyData.gatChaCards.Add(new CardBase(cardIDs[i], 100 + i));
            SelectorData.MyData.gatChaType = type;
            if (gc.gameObject.activeSelf)
                gc.UpdateUI();
            else
            {
                UIManager.Instance.ChangeScene(SCENE_TYPE.UIGatCha);
                Engine.Run(1.5f);
            }
        }

        static Vector3 To(GatChaCard card) { return card.GetComponent<TweenPosition>().to; }

        [Fact]
        public void GatChaBackgroundFollowsTheBestRarityAndLayoutTheCardCount()
        {
            World.Lobby();
            UIGatCha gc = Screen<UIGatCha>(SCENE_TYPE.UIGatCha);
            // NORMAL and MAGIC silver, RARE gold, UNIQUE and LEGEND rainbow; IGNITION always silver.
            int[] best = { 1200001, 1200002, 1200003, 1300002, 1200004 };
            int[] bg = { 0, 0, 1, 2, 2 };
            for (int i = 0; i < best.Length; i++)
            {
                ShowPack(gc, GATCHA_TYPE.NORMAL, 1200001, best[i], 1400001);
                Assert.Same(gc.texBgs[bg[i]], gc.bgTexture.mainTexture);
            }
            ShowPack(gc, GATCHA_TYPE.IGNITION, 1200004);
            Assert.Same(gc.texBgs[0], gc.bgTexture.mainTexture);
            Assert.Equal("Gacha_package021", gc.cardPackSprites[3].spriteName);

            ShowPack(gc, GATCHA_TYPE.NORMAL, 1200001);
            Assert.Equal(gc.startPos[0].localPosition, To(gc.cardObjs[0]));
            Assert.Equal(new Vector3(1.2f, 1.2f, 1f), gc.cardObjs[0].cardIllust.transform.localScale);
            Assert.False(gc.cardObjs[1].gameObject.activeSelf);

            ShowPack(gc, GATCHA_TYPE.NORMAL, 1200001, 1200002, 1200003);
            for (int i = 0; i < 3; i++)
                Assert.Equal(gc.startPos[1].localPosition + new Vector3(220f * i, 0f, 0f), To(gc.cardObjs[i]));
            Assert.False(gc.cardObjs[3].gameObject.activeSelf);

            // Seven: three on the top row, four below, the bottom row turned over first.
            ShowPack(gc, GATCHA_TYPE.NORMAL, 1200001, 1200002, 1200003, 1300001, 1300002, 1400001, 1400002);
            for (int i = 0; i < 7; i++)
            {
                Vector3 to = i < 3 ? gc.startPos[3].localPosition + new Vector3(220f * i, 0f, 0f) : gc.startPos[2].localPosition + new Vector3(170f * (i - 3), 0f, 0f);
                Assert.Equal(to, To(gc.cardObjs[i]));
                Assert.Equal(to + new Vector3(0f, 1000f, 0f), gc.cardObjs[i].transform.localPosition);
                Assert.Equal(1.4f * (i < 3 ? i + 5 : i - 2), gc.cardObjs[i].GetComponent<GaChaAutoPlay>().waitTime, 3);
                Assert.True(gc.cardObjs[i].gameObject.activeSelf);
            }
            // Other counts have no layout: the cards stay where they were.
            ShowPack(gc, GATCHA_TYPE.NORMAL, 1200001, 1200002, 1200003, 1300001, 1300002);
            Assert.Equal(gc.startPos[3].localPosition, To(gc.cardObjs[0]));
            Assert.False(gc.cardObjs[5].gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AllCardsDrawnOnlyCountsThePacksCards()
        {
            World.Lobby();
            UIGatCha gc = Screen<UIGatCha>(SCENE_TYPE.UIGatCha);
            SelectorData.MyData.gatChaCards.Clear();
            Assert.True(gc.IsAllCardDrawed());
            for (int i = 0; i < 3; i++)
                SelectorData.MyData.gatChaCards.Add(new CardBase(1200001, i + 1));
            gc.cardObjs[0].isDraw = gc.cardObjs[1].isDraw = true;
            Assert.False(gc.IsAllCardDrawed());
            gc.cardObjs[2].isDraw = true;
            Assert.True(gc.IsAllCardDrawed());
        }

        [Fact]
        public void LineUpHidesRaritiesWithoutOddsAndItsCardsOpenTheDetail()
        {
            World.Lobby();
            UIPopupLineUp popup = UIManager.Instance.GetPopupUI<UIPopupLineUp>();
            // SP: NORMAL..UNIQUE have odds, LEGEND has 0.
            popup.Set(UIShopBoosterPack.TAB.SP);
            Engine.Run(0.1f);
            string[] odds = { "60%", "30%", "9%", "1%" };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(odds[i], popup.chances[i].labelChance.text);
                Assert.Equal(2, popup.lineUps[i].grid.transform.childCount);
            }
            Assert.False(popup.chances[4].gameObject.activeSelf);
            Assert.False(popup.lineUps[4].gameObject.activeSelf);
            Assert.Equal(48 * 3 + 16, popup.borders[0].height);
            popup.CloseUI();
            Engine.Run(0.6f);

            // WM: no NORMAL row at all.
            popup.Set(UIShopBoosterPack.TAB.WM);
            Engine.Run(0.1f);
            Assert.False(popup.chances[0].gameObject.activeSelf);
            Assert.False(popup.lineUps[0].gameObject.activeSelf);
            Assert.Equal("3%", popup.chances[4].labelChance.text);
            Assert.Equal(UIUtil.GetText(SYSTEM_STRING.RARITY_LEGEND), popup.lineUps[4].labelRarity.text);

            Click("LineUp4/Grid/000");
            Assert.Equal("大天使 弧光蓋因", Find("UIPopupCardDetail/Name").GetComponent<UILabel>().text);

            // SP again: its NORMAL odds, hidden for WM, show again.
            popup.CloseUI();
            Engine.Run(0.6f);
            popup.Set(UIShopBoosterPack.TAB.SP);
            Engine.Run(0.1f);
            Assert.True(popup.chances[0].gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
