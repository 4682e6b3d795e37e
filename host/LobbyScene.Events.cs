// The lobby's events: the login-bonus calendar, the mission and mission-reward popups, the first-in
// script popup and the tutorial end screen, with the lobby's mission button (first-in 3).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the lobby's event screens and popups under root: the login-bonus calendar screen,
        /// the mission popup, the mission-reward popup, the first-in script popup and the tutorial
        /// end screen. Row and effect templates are created under one inactive "EventPrefabs"
        /// holder, which is shared by the screens built here. Buttons post NOTIFICATION values with
        /// an optional string parameter. Observe ties each notification to a handler on the target
        /// by name, so the name strings must match methods of those scripts. The method ends by
        /// adding the mission button to the already-built UILobby screen, so that screen must be
        /// registered in s_screens before this runs.
        /// </summary>
        static partial void BuildEvents(GameObject root)
        {
            // Templates under this inactive holder stay hidden, and the screens receive them as
            // prefabs to copy.
            GameObject prefabs = Inactive(Child(root, "EventPrefabs"));

            UILoginBonus login = Screen<UILoginBonus>(root, SCENE_TYPE.UILoginBonus);
            GameObject go = login.gameObject;
            // m_eventPacket is assigned by name through Set rather than as a field, just as the
            // shop's m_NeedLoadBanner and m_subScenes are.
            Set(login, "m_eventPacket", eReq.Attendance);
            login.grid = Add<UIGrid>(go, "Grid");
            login.prefabReward = LoginBonusRow(prefabs);
            // Both page buttons post LOGIN_CHANGE_PAGE and differ only in the step they send, "-1"
            // for previous and "1" for next; the Observe below routes both to _OnChangePage.
            login.pageBtns = new[] {
                Button(go, "PagePrev", NOTIFICATION.LOGIN_CHANGE_PAGE, "-1"),
                Button(go, "PageNext", NOTIFICATION.LOGIN_CHANGE_PAGE, "1") };
            login.rewardIcon = RewardIcon(go, "TodayReward");
            login.prefabEffect = Effect(prefabs, "GetEffect");
            Button(go, "GetReward", NOTIFICATION.LOGIN_GETREWARD, null);
            // Observe takes the notification and the handler name as alternating pairs, here two
            // pairs.
            Observe(login, NOTIFICATION.LOGIN_GETREWARD, "_OnGetDailyReward", NOTIFICATION.LOGIN_CHANGE_PAGE, "_OnChangePage");

            UIPopupMission mission = Popup<UIPopupMission>(root);
            go = mission.gameObject;
            mission.labelTitle = Add<UILabel>(go, "Title");
            mission.labelProgress = Add<UILabel>(go, "Progress");
            mission.labelProgressCur = Add<UILabel>(go, "ProgressCur");
            mission.labelProgressMax = Add<UILabel>(go, "ProgressMax");
            mission.progress = Add<UIProgressBar>(go, "ProgressBar");
            mission.labelDesc = Add<UILabel>(go, "Desc");
            mission.labelImportant = Add<UILabel>(go, "Important");
            mission.rewardIcon = RewardIcon(go, "Reward");
            // Both mission tweens come from TweenGroup with the same 0.5 duration, so each uses
            // scale tween group 10101 on its own inactive object.
            mission.tweenGetEffect = TweenGroup(go, "GetEffect", 0.5f);
            mission.tweenProgEffect = TweenGroup(go, "ProgEffect", 0.5f);
            mission.transCurSor = Child(go, "Cursor").transform;
            mission.prefabEffect = Effect(prefabs, "MissionEffect");
            // start and end lie on the x axis, 300 units either side of the popup's centre, 600
            // apart.
            mission.start = new Vector3(-300f, 0f, 0f);
            mission.end = new Vector3(300f, 0f, 0f);
            CloseButton(mission);

            UIPopupMSReward reward = Popup<UIPopupMSReward>(root);
            reward.labelTitle = Add<UILabel>(reward.gameObject, "Title");
            reward.labelDesc = Add<UILabel>(reward.gameObject, "Desc");
            reward.grid = Add<UIGrid>(reward.gameObject, "Grid");
            // The reward popup's template is a full RewardIcon built under the hidden holder,
            // stored as its GameObject.
            reward.prefab = RewardIcon(prefabs, "MSRewardItem").gameObject;
            CloseButton(reward);

            UIPopUpFirstInScript script = Popup<UIPopUpFirstInScript>(root);
            go = script.gameObject;
            // Index 0 is the left character and index 1 the right; Character places them at x -400
            // and 400.
            script.chrCtrls = new[] { Character(go, "ChrLeft"), Character(go, "ChrRight") };
            script.pivots = new[] { Child(go, "PivotTop").transform, Child(go, "PivotBottom").transform };
            // pivots[0] is the top pivot at y 250 and pivots[1] the bottom one at y -250, matching
            // their names.
            script.pivots[0].localPosition = new Vector3(0f, 250f, 0f);
            script.pivots[1].localPosition = new Vector3(0f, -250f, 0f);
            GameObject box = Child(go, "Script");
            script.scriptPivot = box.transform;
            script.labelName = Add<UILabel>(box, "Name");
            script.labelScript = Add<UILabel>(box, "Text");
            // The typewriter effect sits on the script text label itself and is kept in twScriipt.
            script.twScriipt = script.labelScript.gameObject.AddComponent<TypewriterEffect>();
            script.helper = Inactive(Child(box, "Helper"));
            // The blinder starts inactive and gets four mask sprites, one for each side: top,
            // bottom, left and right.
            script.blinder = Inactive(Child(go, "Blinder")).AddComponent<UIRectBlinder>();
            script.blinder.maskTop = Add<UISprite>(script.blinder.gameObject, "MaskTop");
            script.blinder.maskBottom = Add<UISprite>(script.blinder.gameObject, "MaskBottom");
            script.blinder.maskLeft = Add<UISprite>(script.blinder.gameObject, "MaskLeft");
            script.blinder.maskRight = Add<UISprite>(script.blinder.gameObject, "MaskRight");
            script.transArrow = Inactive(Child(go, "Arrow")).transform;
            script.transArrow.gameObject.AddComponent<UISprite>().spriteName = "arrow";
            // The full-screen Tap button posts ON_NEXT, and only its BoxCollider is kept, as
            // scriptEvent.
            script.scriptEvent = Button(go, "Tap", NOTIFICATION.ON_NEXT, null).GetComponent<BoxCollider>();
            Observe(script, NOTIFICATION.ON_NEXT, "_OnTab", NOTIFICATION.FIRSTIN_EVENT, "_OnEvent");

            UITutorialEnd tutorialEnd = Screen<UITutorialEnd>(root, SCENE_TYPE.UITutorialEnd, true);
            // The tutorial end screen listens only for GAME_START.
            Observe(tutorialEnd, NOTIFICATION.GAME_START, "_OnGameStart");

            // The lobby's mission button opens the missions, explained the first time (first-in 3).
            UILobby lobby = (UILobby)s_screens.Find(s => s.type == SCENE_TYPE.UILobby).ui;
            lobby.btnMission = Button(lobby.gameObject, "BtnMission", NOTIFICATION.OPEN_POPUP, "UIPopupMission");
            // The UIButtonClick fetched here is the one Button put on the mission button; first-in
            // id 3 is set on it.
            UIButtonClick click = lobby.btnMission.GetComponent<UIButtonClick>();
            click.m_hasFirstIn = true;
            click.m_firstInID = 3;
        }

        /// <summary>One day of the calendar (the row prefab).</summary>
        static GameObject LoginBonusRow(GameObject prefabs)
        {
            // Builds the calendar row template under the hidden holder and returns its object for
            // login.prefabReward.
            UIItemLoginBonus item = Add<UIItemLoginBonus>(prefabs, "ItemLoginBonus");
            GameObject go = item.gameObject;
            item.labelDay = Add<UILabel>(go, "Day");
            item.labelAmount = Add<UILabel>(go, "Amount");
            item.sprItemIcon = Add<UISprite>(go, "Icon");
            item.rewardCard = Add<UIRewardCard>(go, "Card");
            item.rewardCard.labelName = Add<UILabel>(item.rewardCard.gameObject, "Name");
            item.rewardCard.labelDesc = Add<UILabel>(item.rewardCard.gameObject, "Desc");
            item.rewardCard.gradeCtrl = Add<GradeCtrl>(item.rewardCard.gameObject, "Grade");
            // The grade control gets exactly five star sprites, Star0 to Star4, created in order.
            item.rewardCard.gradeCtrl.stars = new GameObject[5];
            for (int i = 0; i < 5; i++)
                item.rewardCard.gradeCtrl.stars[i] = Add<UISprite>(item.rewardCard.gradeCtrl.gameObject, "Star" + i).gameObject;
            item.rewardCard.texCardImage = Add<ImageLoader>(item.rewardCard.gameObject, "Image");
            // The card image's ImageLoader and its UITexture share one object.
            item.rewardCard.texCardImage.gameObject.AddComponent<UITexture>();
            item.goToday = Child(go, "Today");
            item.goToday.AddComponent<UISprite>().spriteName = "today";
            // The "Taked" object serves both as the tween player and as goTaked. TweenGroup leaves
            // it inactive, so the taken mark starts hidden.
            item.tweenTake = TweenGroup(go, "Taked", 0.4f);
            item.goTaked = item.tweenTake.gameObject;
            item.goTaked.AddComponent<UISprite>().spriteName = "taked";
            return go;
        }

        /// <summary>A reward icon: a card thumbnail or an item sprite, with its name.</summary>
        static UIItemMSReward RewardIcon(GameObject parent, string name)
        {
            // Builds a reward icon: an ImageLoader with a UITexture on a "Thumb" child, an item
            // sprite and a name label, so one icon can show either a card thumbnail or an item.
            UIItemMSReward icon = Add<UIItemMSReward>(parent, name);
            icon.imgLoader = Add<ImageLoader>(icon.gameObject, "Thumb");
            icon.imgLoader.gameObject.AddComponent<UITexture>();
            icon.sprItemIcon = Add<UISprite>(icon.gameObject, "Icon");
            icon.labelName = Add<UILabel>(icon.gameObject, "Name");
            return icon;
        }

        /// <summary>An effect object (prefab) that plays for a second.</summary>
        static GameObject Effect(GameObject prefabs, string name)
        {
            // Each effect is a CommonEffect drawing the "fx_get" sprite, and is made under the
            // given parent, here the hidden holder.
            GameObject go = Add<CommonEffect>(prefabs, name).gameObject;
            go.AddComponent<UISprite>().spriteName = "fx_get";
            return go;
        }

        /// <summary>A tween player with one scale tween of group 10101 lasting time seconds.</summary>
        static UITweenPlayer TweenGroup(GameObject parent, string name, float time)
        {
            // The player's object is made inactive, and the scale tween sits on that same object.
            UITweenPlayer player = Inactive(Child(parent, name)).AddComponent<UITweenPlayer>();
            TweenScale tween = player.gameObject.AddComponent<TweenScale>();
            tween.tweenGroup = 10101;
            tween.duration = time;
            // Only from is set, at 1.5 on x and y, so the tween runs from that size toward
            // TweenScale's own to value.
            tween.from = new Vector3(1.5f, 1.5f, 1f);
            return player;
        }

        /// <summary>A character slot of the first-in script, on its own panel.</summary>
        static ChrImageCtrl Character(GameObject parent, string name)
        {
            ChrImageCtrl chr = Add<ChrImageCtrl>(parent, name);
            // The slot's name picks its side: "ChrLeft" gives x -400, and any other name, such as
            // "ChrRight", gives 400.
            chr.transform.localPosition = new Vector3(name == "ChrLeft" ? -400f : 400f, 0f, 0f);
            // Each character gets its own UIPanel, and the texture and ImageLoader sit on the same
            // object.
            chr.gameObject.AddComponent<UIPanel>();
            chr.texChr = chr.gameObject.AddComponent<UITexture>();
            chr.imgLoader = chr.gameObject.AddComponent<ImageLoader>();
            chr.bundlePath = "texture_character";
            return chr;
        }
    }
}
