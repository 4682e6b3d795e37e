// The LobbyScene as its scene file would hold it: UIManager with the screens and popups, and the
// common overlay (UICommon) with the loading mark and the message box.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static readonly List<UIManager.SceneInfo> s_screens = new List<UIManager.SceneInfo>();
        static readonly List<UIPopUp> s_popups = new List<UIPopUp>();

        static void BuildLobby()
        {
            s_screens.Clear();
            s_popups.Clear();
            GameObject root = new GameObject("UIRoot");
            BuildCommon(root);
            Button(root, "Back", NOTIFICATION.BACK, null);

            // The manager wakes first, as the scene's other scripts reach it in their Awake.
            GameObject managerObj = Child(root, "UIManager");
            managerObj.SetActive(false);
            UIManager manager = managerObj.AddComponent<UIManager>();
            managerObj.SetActive(true);

            UILobby lobby = Screen<UILobby>(root, SCENE_TYPE.UILobby, true);
            lobby.labelMailCount = Add<UILabel>(lobby.gameObject, "MailCount");
            Observe(lobby, NOTIFICATION.MISSION_BTN_SHOW, "_OnMissionBtnShow", NOTIFICATION.UPDATE_MAIL_COUNT, "_OnUpdateMailCount");
            BuildMailbox(root);
            BuildShop(root);
            BuildEvents(root);
            BuildWidgets(root);

            manager.scenes = s_screens.ToArray();
            manager.popups = s_popups.ToArray();
            // Blank backgrounds at the indexes the screens ask for: shop 2, mailbox 3, login bonus 7.
            manager.backgrounds = new GameObject[8];
            foreach (int i in new[] { 2, 3, 7 })
                manager.backgrounds[i] = Inactive(Child(root, "Background" + i));
        }

        // Each part of the lobby adds its screens and popups in its own file.
        static partial void BuildMailbox(GameObject root);
        static partial void BuildShop(GameObject root);
        static partial void BuildEvents(GameObject root);
        static partial void BuildWidgets(GameObject root);

        static void BuildCommon(GameObject root)
        {
            GameObject commonObj = Child(root, "UICommon");
            commonObj.tag = "UICommon";
            commonObj.SetActive(false);
            UICommon common = commonObj.AddComponent<UICommon>();
            common.goLoading = Inactive(Child(commonObj, "Loading"));
            common.goLoading.AddComponent<UISprite>().spriteName = "loading";
            common.goMsgBox = Inactive(Child(commonObj, "MsgBox"));
            common.labelTitle = Add<UILabel>(common.goMsgBox, "Title");
            common.labelMsg = Add<UILabel>(common.goMsgBox, "Message");
            Button(common.goMsgBox, "OK", NOTIFICATION.MSG_BOX_OK, null);
            common.btnCancel = Button(common.goMsgBox, "CANCEL", NOTIFICATION.MSG_BOX_CANCEL, null);
            common.spriteFade = Add<UISprite>(commonObj, "Fade");
            common.spriteFade.spriteName = "fade";
            common.spriteFade.gameObject.SetActive(false);
            common.labelSceneTitle = Add<UILabel>(commonObj, "SceneTitle");
            Observe(common, NOTIFICATION.SHOW_TITLE, "_OnShowTitle");
            commonObj.SetActive(true);
        }

        /// <summary>A lobby screen of type T, inactive until UIManager opens it.</summary>
        static T Screen<T>(GameObject root, SCENE_TYPE type, bool historyClear = false, params UIBase[] subScenes) where T : UIScene
        {
            GameObject go = Inactive(Child(root, typeof(T).Name));
            T screen = go.AddComponent<T>();
            Set(screen, "m_subScenes", subScenes);
            Set(screen, "m_historyClear", historyClear);
            OpenCloseTweens(go);
            s_screens.Add(new UIManager.SceneInfo { type = type, ui = screen });
            return screen;
        }

        /// <summary>A lobby popup of type T, inactive until it is opened.</summary>
        static T Popup<T>(GameObject root) where T : UIPopUp
        {
            T popup = Inactive(Child(root, typeof(T).Name)).AddComponent<T>();
            OpenCloseTweens(popup.gameObject);
            s_popups.Add(popup);
            return popup;
        }

        /// <summary>A close button calling the popup's CloseUI, as an NGUI UIButton's On Click list does.</summary>
        static void CloseButton(UIPopUp popup)
        {
            UIButton close = Add<UIButton>(popup.gameObject, "Close");
            close.gameObject.AddComponent<BoxCollider>();
            close.onClick.Add(new EventDelegate(popup, "CloseUI"));
        }

        /// <summary>The fade in (group 10001) OpenUI plays and the fade out (10002), on the object's panel; idle until played.</summary>
        static void OpenCloseTweens(GameObject go)
        {
            go.AddComponent<UIPanel>();
            foreach (int group in new[] { UIBase.OPEN_ANIGRP_IDX, UIBase.CLOSE_ANIGRP_IDX })
            {
                TweenAlpha tween = go.AddComponent<TweenAlpha>();
                tween.tweenGroup = group;
                tween.from = group == UIBase.OPEN_ANIGRP_IDX ? 0f : 1f;
                tween.to = 1f - tween.from;
                tween.duration = group == UIBase.OPEN_ANIGRP_IDX ? UIManager.FADE_IN_TIME : UIBase.CLOSE_FADE_TIME;
                tween.enabled = false;
            }
        }

        /// <summary>A button object posting a notification on click, as NGUI's UIButtonClick does.</summary>
        public static GameObject Button(GameObject parent, string name, NOTIFICATION notice, string param)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            UIButtonClick click = go.AddComponent<UIButtonClick>();
            click.m_EventName = notice;
            click.m_EventParam = param;
            return go;
        }

        /// <summary>Joins notifications to the target's handlers, as the scene's UINotificationContainers do.</summary>
        public static void Observe(MonoBehaviour target, params object[] pairs)
        {
            GameObject go = target.gameObject;
            bool active = go.activeSelf;
            go.SetActive(false);
            UINotificationContainer container = go.AddComponent<UINotificationContainer>();
            container.m_targetBehaviour = target;
            NotificationInfos[] infos = new NotificationInfos[pairs.Length / 2];
            for (int i = 0; i < infos.Length; i++)
                infos[i] = new NotificationInfos { eventName = (NOTIFICATION)pairs[i * 2], functionName = (string)pairs[i * 2 + 1] };
            container.m_notifications = infos;
            go.SetActive(active);
        }

        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>Sets an inspector field, public or serialized private, as a scene file does.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
