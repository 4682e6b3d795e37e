// The InGameScene as its scene file would hold it: the common overlay and a UIManager without
// screens, the stage background, "EffectObj" for the spells' effects, and IngameManager with its
// labels, buttons, card panels, effects, popups and result panel.
using AssemblyCSharp;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the in-game scene's object tree under a new "UIRoot". It adds the common overlay,
        /// a UIManager whose firstScene is UNKNOWN, the stage background, an empty "EffectObj", and
        /// an "InGame" object carrying IngameManager. Every IngameManager field is wired to a child
        /// widget, button, effect, popup, result panel or tutorial guide. UIManager's object and
        /// the InGame object are each made inactive while their components and fields are set, and
        /// are activated only after that. Unity defers a component's Awake on an inactive object
        /// until activation, so these scripts start with their references already assigned.
        /// </summary>
        static partial void BuildInGame()
        {
            GameObject root = new GameObject("UIRoot");
            BuildCommon(root);
            GameObject managerObj = Inactive(Child(root, "UIManager"));
            // firstScene is assigned while the object is still inactive, so UIManager's Awake sees
            // UNKNOWN rather than the field's default.
            managerObj.AddComponent<UIManager>().firstScene = SCENE_TYPE.UNKNOWN;
            managerObj.SetActive(true);

            UIBackground background = Add<UIBackground>(root, "Background");
            background._texBackground = Add<UITexture>(background.gameObject, "Texture");
            background._Field = Child(background.gameObject, "Field").transform;
            background._Map = Add<UIWidget>(background.gameObject, "Map");
            Child(root, "EffectObj");

            GameObject go = Inactive(Child(root, "InGame"));
            IngameManager m = go.AddComponent<IngameManager>();
            m._Background = background;
            m._lbMana = Add<UILabel>(go, "Mana");
            m._lbCards = Add<UILabel>(go, "Cards");
            m._lbSpeed = Add<UILabel>(go, "Speed");
            m._lbSpeed.text = "x1";
            // Back, Pause and Dash keep their UIButton in a manager field, while Change is only
            // routed to setChange and nothing stores its button.
            m._btnUIBack = Click(go, "Back", m.goLobbyScene);
            m._btnPause = Click(go, "Pause", m.setPause);
            m._btnDash = Click(go, "Dash", m.setDash);
            Click(go, "Change", m.setChange);
            m._sprCharCircle = Add<UISprite>(go, "CharCircle");
            m._texLrigChar = Add<UITexture>(go, "LrigChar");
            // The base panel's Animator is on the manager's object, so its clips' event (SwitchCardPanel)
            // reaches the manager on every switch.
            m._BaseCardObj = go;
            Animator baseAni = go.AddComponent<Animator>();
            // Each of the base panel's two clips gets a SwitchCardPanel event, passing 1 for clip
            // 1 and 2 for clip 2.
            baseAni.AddEvent(1, "SwitchCardPanel", 1);
            baseAni.AddEvent(2, "SwitchCardPanel", 2);
            m._CardPanel = Add<UIPanel>(m._BaseCardObj, "CardPanel");
            m._ArtsCardObj = Child(go, "ArtsCard");
            m._ArtsCardObj.AddComponent<Animator>();
            m._CardArtsPanel = Add<UIPanel>(m._ArtsCardObj, "CardArtsPanel");

            m._StartEffObj = Add<StartEffect>(go, "StartEffect");
            // The StartEffect object itself stays active; only its Open and Start children start
            // inactive.
            m._StartEffObj._Open = Inactive(Child(m._StartEffObj.gameObject, "Open"));
            m._StartEffObj._Start = Inactive(Child(m._StartEffObj.gameObject, "Start"));
            m._StartEffObj._fShowTime = 1.5f;
            m._WinEffObj = Add<WinEffect>(go, "WinEffect");
            m._WinEffObj._fShowTime = 1.5f;
            // The win and lose effects start inactive as whole objects, unlike the start effect.
            Inactive(m._WinEffObj.gameObject);
            m._LoseEffObj = Add<LoseEffect>(go, "LoseEffect");
            m._LoseEffObj._fShowTime = 1.5f;
            Inactive(m._LoseEffObj.gameObject);
            m._BattleIn = Add<CommonEffect>(go, "BattleIn");
            m._Flower = Add<CommonEffect>(go, "Flower");

            GamePopup popup = Add<GamePopup>(go, "GamePopup");
            popup._Pause = Inactive(Child(popup.gameObject, "PausePopup"));
            // Resume calls m.setPause, the same method the Pause button calls.
            Click(popup._Pause, "Resume", m.setPause);
            // Retry and GiveUp in the pause popup go to the manager, while Yes and No in the two
            // confirmation popups go to GamePopup's own handlers.
            Click(popup._Pause, "Retry", m.RetryPopup);
            Click(popup._Pause, "GiveUp", m.GiveUpPopup);
            popup._Retry = Inactive(Child(popup.gameObject, "RetryPopup"));
            Click(popup._Retry, "Yes", popup.OnRetryYes);
            Click(popup._Retry, "No", popup.OnRetryNo);
            popup._GiveUp = Inactive(Child(popup.gameObject, "GiveUpPopup"));
            Click(popup._GiveUp, "Yes", popup.OnGiveUpYes);
            Click(popup._GiveUp, "No", popup.OnGiveUpNo);
            m._GamePopupObj = popup;
            Inactive(popup.gameObject);

            Result result = Add<Result>(go, "Result");
            result._lbResult = Add<UILabel>(result.gameObject, "Result");
            result._lbKill = Add<UILabel>(result.gameObject, "Kill");
            Click(result.gameObject, "Retry", result.OnRetry);
            // The result panel's Lobby button shares goLobbyScene with the in-game Back button,
            // while its Retry goes to Result itself.
            Click(result.gameObject, "Lobby", m.goLobbyScene);
            m._ResultObj = result;
            Inactive(result.gameObject);

            m._GameTime = Add<GameTime>(go, "GameTime");
            m._GameTime._lbTime = Add<UILabel>(m._GameTime.gameObject, "Time");
            m._GameCardObj = Child(go, "GameCard");
            m.goLoading = Inactive(Child(go, "Loading"));
            m._summonZone = Add<SummonZone>(go, "SummonZone");
            m._chargeWP = Add<ChargeWP>(go, "ChargeWP");
            m._zoneeff = Add<ZoneEffect>(go, "ZoneEffect");
            // Declaring the array as TutorialGuide[] requires all three guide types to derive from
            // TutorialGuide, so one loop can deactivate them together.
            foreach (TutorialGuide guide in new TutorialGuide[] { m._summonZone, m._chargeWP, m._zoneeff })
                Inactive(guide.gameObject);
            // This activation comes last so IngameManager wakes up with every field above already
            // set.
            go.SetActive(true);
        }

        /// <summary>A button whose onClick the inspector points at a method of the scene's scripts.</summary>
        static UIButton Click(GameObject parent, string name, EventDelegate.Callback call)
        {
            // Btn supplies the collider and UIButton, and EventDelegate.Add appends the callback
            // to the button's onClick list. The button is returned so the caller can keep it in a
            // field or ignore it.
            UIButton button = Btn(parent, name);
            EventDelegate.Add(button.onClick, call);
            return button;
        }

        /// <summary>An NGUI button: a UIButton with its collider.</summary>
        static UIButton Btn(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            // NGUI delivers touches to widgets by raycasting colliders, so without this
            // BoxCollider the button would never receive a click.
            go.AddComponent<BoxCollider>();
            return go.AddComponent<UIButton>();
        }
    }
}
