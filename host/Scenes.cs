// The scenes a Unity scene file would hold, built in code: each scene's objects with the fields
// the inspector would set, and nothing else.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Loads a scene the way the game does and runs the frame that builds it.</summary>
        public static void Load(string name)
        {
            Application.LoadLevel(name);
            Engine.Frame(Program.FrameTime);
        }

        /// <summary>Engine.SceneLoader: builds the named scene's objects.</summary>
        public static void Build(string name)
        {
            switch (name)
            {
                case "Logo": BuildLogo(); break;
                case "Title": BuildTitle(); break;
                case "LobbyScene": BuildLobby(); break;
                case "InGameScene": BuildInGame(); break;
                case "Samples": BuildSamples(); break;
                default: throw new ArgumentException("no scene " + name);
            }
        }

        static partial void BuildInGame();
        static partial void BuildSamples();

        static void BuildLogo()
        {
            GameObject root = new GameObject("Logo");
            UITweenPlayer[] logos = new UITweenPlayer[2];
            for (int i = 0; i < logos.Length; i++)
            {
                logos[i] = Add<UITweenPlayer>(root, "Logo" + i);
                UISprite sprite = logos[i].gameObject.AddComponent<UISprite>();
                sprite.spriteName = "logo_" + i;
                // Hidden until its player fades it in (10201) and out (10202).
                sprite.alpha = 0f;
                IdleTween<TweenAlpha>(sprite.gameObject, 10201, 0.5f).from = 0f;
                IdleTween<TweenAlpha>(sprite.gameObject, 10202, 0.5f).to = 0f;
            }
            // A tap anywhere skips, as the scene's full-screen button does.
            Button(root, "Skip", NOTIFICATION.SKIP_LOGO, null).GetComponent<BoxCollider>().size = new Vector3(1280f, 720f, 0f);
            Logo logo = root.AddComponent<Logo>();
            logo.tweenPlayerLogos = logos;
            Observe(logo, NOTIFICATION.SKIP_LOGO, "OnSkip");
        }

        static void BuildTitle()
        {
            // The common overlay and a UIManager without screens, for the download error's message box.
            GameObject root = new GameObject("UIRoot");
            BuildCommon(root);
            Add<UIManager>(root, "UIManager").firstScene = SCENE_TYPE.UNKNOWN;
            new GameObject("Title").AddComponent<TitleScene>();
        }

        /// <summary>Opens the lobby popup of that class through UIManager.</summary>
        public static void OpenPopup(string typeName)
        {
            Type type = typeof(UIPopUp).Assembly.GetType(typeName, true);
            UIPopUp popup = (UIPopUp)typeof(UIManager).GetMethod("GetPopupUI").MakeGenericMethod(type).Invoke(UIManager.Instance, null);
            popup.OpenUI();
        }

        /// <summary>A child object of the given name under parent.</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>A child object carrying a component of type T.</summary>
        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }
    }
}
