// The shop screen (menu, medals, boosters with their WM and SP lists, starter packs, slot
// extension), the line-up popups and the gacha screen that opens a bought pack, as the lobby scene
// file would hold them.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the shop under root. The UIShop screen gets five sub-screens, each created
        /// inactive: the menu, medals, booster packs, starter packs and slot extension. Each list
        /// gets a row template under one hidden "Prefabs" holder. The sub-screens are handed to the
        /// shop in a fixed order through m_subScenes, and the menu's buttons post SCENE_CHANGE
        /// parameters that count along that order. The two line-up popups share one card-thumbnail
        /// template. The method then builds the gacha screen through BuildGatCha.
        /// </summary>
        static partial void BuildShop(GameObject root)
        {
            UIShop shop = Screen<UIShop>(root, SCENE_TYPE.UIShop);
            GameObject go = shop.gameObject;
            // m_NeedLoadBanner is set to true by name through Set.
            Set(shop, "m_NeedLoadBanner", true);
            Observe(shop, NOTIFICATION.BUY_ITEM, "_OnBuyItem", NOTIFICATION.BUY_WM, "_OnBuyWM", NOTIFICATION.SHOW_LINEUP_STARTER, "_OnShowDetail");
            // The row prefabs the lists and popups instantiate.
            GameObject prefabs = Inactive(Child(go, "Prefabs"));

            // ShopSub names the child after the component type, so this one is "UIShopMenu".
            UIShopMenu menu = ShopSub<UIShopMenu>(go);
            string[] subs = { "Medal", "BoosterPack", "StarterPack", "SlotExtend" };
            for (int i = 0; i < subs.Length; i++)
                Button(menu.gameObject, subs[i], NOTIFICATION.SCENE_CHANGE, "UIShop," + (i + 1));

            UIShopMedal medal = ShopSub<UIShopMedal>(go);
            UIItemMedal medalRow = Add<UIItemMedal>(prefabs, "ItemMedal");
            medalRow.labelCount = Add<UILabel>(medalRow.gameObject, "Count");
            medalRow.labelPrice = Add<UILabel>(medalRow.gameObject, "Price");
            medalRow.labelSale = Add<UILabel>(medalRow.gameObject, "Bonus");
            medalRow.currency = Child(medalRow.gameObject, "Currency").transform;
            // {0} is a string.Format placeholder that receives the price.
            medalRow.priceFormat = "NT$ {0}";
            Button(medalRow.gameObject, "Buy", NOTIFICATION.BUY_WM, null);
            // The medal list gets the medal row as its template through ShopList.
            medal.scrollList = ShopList(medal.gameObject, "List", medalRow.gameObject);

            UIShopBoosterPack booster = ShopSub<UIShopBoosterPack>(go);
            Observe(booster, NOTIFICATION.SELECT_TAB, "_OnChangeTab", NOTIFICATION.SHOW_LINEUP, "_OnShowLineUp");
            UIItemBooster boosterRow = Add<UIItemBooster>(prefabs, "ItemBooster");
            boosterRow.labelCount = Add<UILabel>(boosterRow.gameObject, "Count");
            boosterRow.labelPrice = Add<UILabel>(boosterRow.gameObject, "Price");
            boosterRow.countFormat = "{0} cards";
            // Both the booster's price text and the starter's price text take two format
            // arguments.
            boosterRow.priceFormat = "{0} x{1}";
            // Indexed by CURRENCY: SP, WM.
            boosterRow.goFrees = new GameObject[2];
            boosterRow.labelPrices = new UILabel[2];
            for (int i = 0; i < 2; i++)
            {
                // The child's name comes from the enum value's name; with the order in the comment
                // above, i 0 gives "FreeSP" and i 1 gives "FreeWM". Each one starts inactive and
                // holds its own price label.
                boosterRow.goFrees[i] = Inactive(Child(boosterRow.gameObject, "Free" + (CURRENCY)i));
                boosterRow.labelPrices[i] = Add<UILabel>(boosterRow.goFrees[i], "Price");
            }
            Button(boosterRow.gameObject, "Buy", NOTIFICATION.BUY_ITEM, null);
            // In scrollLists, index 0 is the WM list and index 1 the SP list, and both lists share
            // the same booster row template.
            booster.scrollLists = new[] { ShopList(booster.gameObject, "ListWM", boosterRow.gameObject), ShopList(booster.gameObject, "ListSP", boosterRow.gameObject) };
            booster.bannerBooster = Add<UIBanner>(booster.gameObject, "Banner");
            UIItemBanner banner = booster.bannerBooster.itemBanner = Add<UIItemBanner>(booster.bannerBooster.gameObject, "ItemBanner");
            banner.texMainImage = Add<UITexture>(banner.gameObject, "Image");
            banner.labelTitle = Add<UILabel>(banner.gameObject, "Title");
            Button(booster.gameObject, "TabWM", NOTIFICATION.SELECT_TAB, "WM");
            booster.sprSelected = Add<UISprite>(booster.gameObject, "Selected");
            // The tabs post SELECT_TAB with "WM" or "SP". The "Free" sprite is a child of the SP
            // tab's button, using "icon_free".
            booster.sprFree = Add<UISprite>(Button(booster.gameObject, "TabSP", NOTIFICATION.SELECT_TAB, "SP"), "Free");
            booster.sprFree.spriteName = "icon_free";
            Button(booster.gameObject, "LineUp", NOTIFICATION.SHOW_LINEUP, null);

            UIShopStarterPack starter = ShopSub<UIShopStarterPack>(go);
            UIItemStarter starterRow = Add<UIItemStarter>(prefabs, "ItemStarter");
            starterRow.labelPrice = Add<UILabel>(starterRow.gameObject, "Price");
            starterRow.priceFormat = "{0} x{1}";
            starterRow.imageLoader = ShopImage(starterRow.gameObject, "Image");
            Button(starterRow.gameObject, "Buy", NOTIFICATION.BUY_ITEM, null);
            Button(starterRow.gameObject, "LineUp", NOTIFICATION.SHOW_LINEUP_STARTER, null);
            starter.scrollList = ShopList(starter.gameObject, "List", starterRow.gameObject);

            UIShopSlotExtend slot = ShopSub<UIShopSlotExtend>(go);
            UIItemSlotExtend slotRow = Add<UIItemSlotExtend>(prefabs, "ItemSlotExtend");
            slotRow.labelName = Add<UILabel>(slotRow.gameObject, "Name");
            slotRow.labelDesc = Add<UILabel>(slotRow.gameObject, "Desc");
            slotRow.labelCurCount = Add<UILabel>(slotRow.gameObject, "Bought");
            // goInfos index 0 is the Info block that holds the price, and index 1 is SoldOut.
            slotRow.goInfos = new[] { Child(slotRow.gameObject, "Info"), Child(slotRow.gameObject, "SoldOut") };
            slotRow.labelPrice = Add<UILabel>(slotRow.goInfos[0], "Price");
            slotRow.priceFormat = "WM x{0}";
            Button(slotRow.gameObject, "Buy", NOTIFICATION.BUY_ITEM, null);
            slot.scrollList = ShopList(slot.gameObject, "List", slotRow.gameObject);

            // This order sets the indices the menu's SCENE_CHANGE parameters count along, so
            // adding or moving a sub-screen shifts them.
            Set(shop, "m_subScenes", new UIBase[] { menu, medal, booster, starter, slot });

            // A card thumbnail of the line-ups: its button posts the card id.
            GameObject thumb = Button(prefabs, "CardThumb", NOTIFICATION.OPEN_DETAIL_POPUP, null);
            thumb.AddComponent<UITexture>();
            thumb.AddComponent<ImageLoader>();

            UIPopupLineUp lineUp = Popup<UIPopupLineUp>(root);
            Observe(lineUp, NOTIFICATION.OPEN_DETAIL_POPUP, "_OnOpenDetailPopup");
            lineUp.labelTitle = Add<UILabel>(lineUp.gameObject, "Title");
            // One odds line and one line-up per RARITY.
            lineUp.chances = new UIItemChance[5];
            lineUp.lineUps = new UIItemLineUp[5];
            for (int i = 0; i < 5; i++)
            {
                UIItemChance chance = lineUp.chances[i] = Add<UIItemChance>(lineUp.gameObject, "Chance" + i);
                chance.labelRarity = Add<UILabel>(chance.gameObject, "Rarity");
                chance.labelChance = Add<UILabel>(chance.gameObject, "Odds");
                UIItemLineUp cards = lineUp.lineUps[i] = Add<UIItemLineUp>(lineUp.gameObject, "LineUp" + i);
                cards.labelRarity = Add<UILabel>(cards.gameObject, "Rarity");
                cards.grid = Add<UIGrid>(cards.gameObject, "Grid");
                // Each line-up grid holds 5 cards per line in 90 by 120 cells, below a header 40
                // units high.
                cards.grid.maxPerLine = 5;
                cards.grid.cellWidth = 90f;
                cards.grid.cellHeight = 120f;
                cards.headerHeight = 40f;
                cards.prefabItem = thumb;
            }
            lineUp.borders = new[] { Add<UISprite>(lineUp.gameObject, "BorderL"), Add<UISprite>(lineUp.gameObject, "BorderR") };
            lineUp.bottomBorder = Child(lineUp.gameObject, "BorderBottom").transform;
            CloseButton(lineUp);

            UIPopupLineUpStarter starterLineUp = Popup<UIPopupLineUpStarter>(root);
            Observe(starterLineUp, NOTIFICATION.OPEN_DETAIL_POPUP, "_OnOpenDetailPopup");
            starterLineUp.labelTitle = Add<UILabel>(starterLineUp.gameObject, "Title");
            starterLineUp.grid = Add<UIGrid>(starterLineUp.gameObject, "Grid");
            starterLineUp.grid.maxPerLine = 5;
            starterLineUp.prefabItem = thumb;
            CloseButton(starterLineUp);

            // The gacha screen is built last, as part of the shop.
            BuildGatCha(root);
        }

        /// <summary>
        /// Builds the gacha screen. The pack is a dragged collider with a help finger, closed
        /// sprites and an inactive burst of card backs. A screen fader, seven card buttons with
        /// flip tweens and a new-card showcase follow, then the skip and OK controls. Tweens are
        /// added disabled through IdleTween and told apart by group number, so the numbers set here
        /// are the ones tween players must look for. cardBacks and cardObjs are filled by index
        /// without being allocated here, so UIGatCha must already hold arrays with at least seven
        /// entries.
        /// </summary>
        static void BuildGatCha(GameObject root)
        {
            UIGatCha gc = Screen<UIGatCha>(root, SCENE_TYPE.UIGatCha);
            GameObject go = gc.gameObject;
            Observe(gc, NOTIFICATION.GATCHA_OPEN, "_OnOpen", NOTIFICATION.SELECT_CARD, "_OnSelectCard", NOTIFICATION.GATCHA_SKIP, "_OnSkip");
            gc.bgTexture = Add<UITexture>(go, "Bg");
            // Three 1136 by 640 textures, indexed 0 to 2, are named bg_gacha_silver, bg_gacha_gold
            // and bg_gacha_rainbow.
            gc.texBgs = new Texture2D[3];
            string[] grades = { "silver", "gold", "rainbow" };
            for (int i = 0; i < 3; i++)
                gc.texBgs[i] = new Texture2D(1136, 640) { name = "bg_gacha_" + grades[i] };

            // The pack: dragged to the right it opens; the closed pack, then its burst with the card backs.
            GameObject pack = Child(go, "CardPack");
            pack.AddComponent<BoxCollider>();
            pack.AddComponent<UIGCHelpFinger>();
            gc.helperTweenPlayer = Add<UITweenPlayer>(pack, "HelpFinger");
            gc.cardTweenFirst = Child(pack, "PackClosed");
            // The burst is a child of "PackOpen" and starts inactive, and it carries the card
            // tween player.
            gc.cardTweenPlayer = Inactive(Child(Child(pack, "PackOpen"), "Burst")).AddComponent<UITweenPlayer>();
            gc.cpAtlas = Add<UIAtlas>(pack, "AtlasFX");
            gc.cpAtlas_Add = Add<UIAtlas>(pack, "AtlasFXAdd");
            gc.cardpackTexture = Add<UISprite>(gc.cardTweenPlayer.gameObject, "FX");
            gc.cardpackTexture_Add = Add<UISprite>(gc.cardTweenPlayer.gameObject, "FXAdd");
            gc.cardPackSprites = new UISprite[4];
            for (int i = 0; i < 4; i++)
                gc.cardPackSprites[i] = Add<UISprite>(i < 2 ? gc.cardTweenFirst : gc.cardTweenPlayer.gameObject, "Pack" + i);
            for (int i = 0; i < 7; i++)
                gc.cardBacks[i] = Add<UISprite>(gc.cardTweenPlayer.gameObject, "Back" + i);

            gc.screenFader = Add<UITweenPlayer>(go, "Fader");
            gc.screenFader.gameObject.AddComponent<UISprite>().spriteName = "fade";
            // The fader's two alpha tweens, group 10201 starting from 0 and group 10202 ending at
            // 0, both last 0.3; the fader object then starts hidden.
            IdleTween<TweenAlpha>(gc.screenFader.gameObject, 10201, 0.3f).from = 0f;
            IdleTween<TweenAlpha>(gc.screenFader.gameObject, 10202, 0.3f).to = 0f;
            gc.screenFader.gameObject.SetActive(false);

            // Where 1, 3 and 7 cards (bottom row, top row) lie, how far apart and how large.
            gc.startPos = new Transform[4];
            float[] ys = { 0f, 0f, -150f, 150f };
            for (int i = 0; i < 4; i++)
            {
                gc.startPos[i] = Child(go, "StartPos" + i).transform;
                // The x position is 0 for StartPos0, -255 for StartPos2 and -220 for the others.
                // With the gaps below, the rows come out symmetric: -220 plus two gaps of 220
                // reaches 220, and -255 plus three gaps of 170 reaches 255.
                gc.startPos[i].localPosition = new Vector3(i == 2 ? -255f : i == 0 ? 0f : -220f, ys[i], 0f);
            }
            gc.gap = new[] { 0f, 220f, 170f, 220f };
            // gap and scale are indexed like startPos, so the single card at index 0 has no gap
            // and is the largest, at 1.2.
            gc.scale = new[] { 1.2f, 0.87f, 0.7f, 0.7f };

            gc.gatChaCardParent = Child(go, "Cards");
            gc.cardBottomUp = gc.gatChaCardParent.AddComponent<UITweenPlayer>();
            // The card parent's position tween, group 30201, moves it to y 60 over 0.3.
            IdleTween<TweenPosition>(gc.gatChaCardParent, 30201, 0.3f).to = new Vector3(0f, 60f, 0f);
            for (int i = 0; i < 7; i++)
            {
                // Each of the seven cards is a button posting SELECT_CARD, which _OnSelectCard
                // receives.
                GameObject c = Button(gc.gatChaCardParent, "Card" + i, NOTIFICATION.SELECT_CARD, null);
                GatChaCard card = gc.cardObjs[i] = c.AddComponent<GatChaCard>();
                card.tweenPlayer = c.AddComponent<UITweenPlayer>();
                // Group 30101 is a 0.5 position tween that keeps TweenPosition's default from and
                // to.
                IdleTween<TweenPosition>(c, 30101, 0.5f);
                // The flip (face turning up) and the new card's pop.
                GameObject flip = Child(c, "Flip");
                // Group 30102 scales the flip from zero width, and group 30103 shrinks it from
                // 1.3; both last 0.3.
                IdleTween<TweenScale>(flip, 30102, 0.3f).from = new Vector3(0f, 1f, 1f);
                IdleTween<TweenScale>(flip, 30103, 0.3f).from = new Vector3(1.3f, 1.3f, 1f);
                card.cardIllust = ShopIllust(flip);
                card.sprBack = Add<UISprite>(Child(flip, "Back"), "Sprite");
                card.goHighEff = Child(c, "HighEff");
                GaChaAutoPlay auto = c.AddComponent<GaChaAutoPlay>();
                auto.uiGetCha = gc;
                auto.uiBtnClick = c.GetComponent<UIButtonClick>();
                // Each card's auto-play holds the screen, the card's click component and an empty
                // event parameter.
                auto.m_EventParam = string.Empty;
            }

            // The new card's showcase; a tap on it speeds the rest.
            UIGCNewCard newCard = gc.newCardResult = Add<UIGCNewCard>(go, "NewCard");
            // The collider lets the showcase take the tap.
            newCard.gameObject.AddComponent<BoxCollider>();
            newCard.cardIllust = ShopIllust(newCard.gameObject);
            newCard.rarity = ShopGrade<GradeCtrlExt>(newCard.gameObject);
            newCard.rarity.tweenPlayer = newCard.rarity.gameObject.AddComponent<UITweenPlayer>();
            // The rarity grows from zero size in group 20101, and its position tween in group
            // 20102 is kept as raritys.
            IdleTween<TweenScale>(newCard.rarity.gameObject, 20101, 0.3f).from = Vector3.zero;
            newCard.raritys = IdleTween<TweenPosition>(newCard.rarity.gameObject, 20102, 0.3f);
            newCard.animeCrad = Add<Animator>(newCard.gameObject, "CardAnime");
            newCard.animeNew = Child(newCard.gameObject, "New");
            newCard.anime_raritys = Add<Animator>(newCard.gameObject, "Raritys");
            newCard.raritysActives = new GameObject[5];
            // Five rarity objects, Rarity0 to Rarity4, go under the "Raritys" animator's object.
            for (int i = 0; i < 5; i++)
                newCard.raritysActives[i] = Child(newCard.anime_raritys.gameObject, "Rarity" + i);

            gc.goSkipBtn = Button(go, "Skip", NOTIFICATION.GATCHA_SKIP, null);
            SkipAllGaCha skipAll = Add<SkipAllGaCha>(go, "SkipAll");
            skipAll.gameObject.AddComponent<BoxCollider>();
            skipAll.uiGC = gc;
            UIButton ok = Add<UIButton>(go, "OkBtn");
            ok.gameObject.AddComponent<BoxCollider>();
            // The OK button calls gc's OnOk through an EventDelegate that names the method; it
            // goes through no notification.
            ok.onClick.Add(new EventDelegate(gc, "OnOk"));
            gc.goOkBtn = ok.gameObject;
        }

        /// <summary>
        /// Returns the new component on an inactive child named after the type, so each sub-screen
        /// starts hidden.
        /// </summary>
        static T ShopSub<T>(GameObject parent) where T : UIBase
        {
            return Inactive(Child(parent, typeof(T).Name)).AddComponent<T>();
        }

        /// <summary>
        /// The list's scroll view sits on the list object itself, with a vertical grid of 120-unit
        /// rows beneath it.
        /// </summary>
        static UIShopListCtrl ShopList(GameObject parent, string name, GameObject prefab)
        {
            UIShopListCtrl list = Add<UIShopListCtrl>(parent, name);
            list.prefabItem = prefab;
            list.scrollView = list.gameObject.AddComponent<UIScrollView>();
            list.grid = Add<UIGrid>(list.gameObject, "Grid");
            list.grid.arrangement = UIGrid.Arrangement.Vertical;
            list.grid.cellHeight = 120f;
            return list;
        }

        /// <summary>
        /// Puts a UITexture and an ImageLoader on one new child and returns the loader.
        /// </summary>
        static ImageLoader ShopImage(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UITexture>();
            return go.AddComponent<ImageLoader>();
        }

        /// <summary>
        /// Adds a grade control of type T with its own grid and five empty star children, Star0 to
        /// Star4.
        /// </summary>
        static T ShopGrade<T>(GameObject parent) where T : GradeCtrl
        {
            T grade = Add<T>(parent, "Grade");
            grade.grid = grade.gameObject.AddComponent<UIGrid>();
            grade.stars = new GameObject[5];
            for (int i = 0; i < 5; i++)
                grade.stars[i] = Child(grade.gameObject, "Star" + i);
            return grade;
        }

        static CardIllust ShopIllust(GameObject parent)
        {
            CardIllust illust = Add<CardIllust>(parent, "Illust");
            // The illustration gets its own panel at depth 2, with the image, frame, level label
            // and WakeUp child under it.
            illust.gameObject.AddComponent<UIPanel>().depth = 2;
            illust.texIllust = ShopImage(illust.gameObject, "Image");
            illust.sprFrame = Add<UISprite>(illust.gameObject, "Frame");
            illust.labelLevel = Add<UILabel>(illust.gameObject, "Level");
            illust.goWakeUp = Child(illust.gameObject, "WakeUp");
            // Four frame sprite names, one per card kind, in this order.
            illust.frameNames = new[] { "frame_lrig", "frame_signi", "frame_arts", "frame_spell" };
            return illust;
        }

        static T IdleTween<T>(GameObject go, int group, float duration) where T : UITweener
        {
            T tween = go.AddComponent<T>();
            tween.tweenGroup = group;
            tween.duration = duration;
            // Disabling the tween stops it from playing on its own when the object activates; it
            // runs only when something enables it, such as a player looking up its group.
            tween.enabled = false;
            return tween;
        }
    }
}
