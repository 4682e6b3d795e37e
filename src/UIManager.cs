using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lobby's screen manager: switches screens by SCENE_TYPE with a history for BACK, hands out
/// the popups and runs the common message box, loading mark and fade through UICommon.
/// </summary>
public class UIManager : MonoBehaviour
{
	[Serializable]
	public class SceneInfo
	{
		public SCENE_TYPE type;
		public UIBase ui;
	}

	class MessageInfo
	{
		public string title;
		public string msg;
		public MSG_BOX_TYPE type;
		public Action<MSG_BOX_RETURN> callback;
	}

	/// <summary>
	/// The fade-in of a newly opened screen or popup.
	/// </summary>
	public const float FADE_IN_TIME = 0.5f;
	public const float FADE_OUT_TIME = 0.3f;

	static UIManager s_instance = null;
	public static UIManager Instance
	{
		get { return s_instance; }
	}

	public SceneInfo[] scenes = new SceneInfo[0];
	public UIPopUp[] popups = new UIPopUp[0];
	/// <summary>
	/// Screen backgrounds chosen by NOTIFICATION.CHANGE_BACKGROUND's index (-1 = none).
	/// </summary>
	public GameObject[] backgrounds = new GameObject[0];
	public UICommon common;
	/// <summary>
	/// The screen opened when the scene starts.
	/// </summary>
	public SCENE_TYPE firstScene = SCENE_TYPE.UILobby;

	static readonly NOTIFICATION[] s_notices = {
		NOTIFICATION.SCENE_CHANGE, NOTIFICATION.GO_SCENE, NOTIFICATION.BACK, NOTIFICATION.SHOW_LOADING,
		NOTIFICATION.CHANGE_BACKGROUND, NOTIFICATION.MSG_BOX_OK, NOTIFICATION.MSG_BOX_CANCEL,
		NOTIFICATION.OPEN_POPUP, NOTIFICATION.LOCK_ESCAPE,
	};

	SCENE_TYPE m_curScene = SCENE_TYPE.UNKNOWN;
	int m_curSubScene = 0;
	bool m_changing = false;
	bool m_lockEscape = false;
	Stack<KeyValuePair<SCENE_TYPE, int>> m_history = new Stack<KeyValuePair<SCENE_TYPE, int>>();

	MessageInfo m_curMsg = null;
	List<MessageInfo> m_msgQue = new List<MessageInfo>();

	UICommon Common
	{
		get
		{
			if (common == null)
			{
				GameObject obj = GameObject.FindGameObjectWithTag("UICommon");
				if (obj != null)
					common = obj.GetComponent<UICommon>();
			}
			return common;
		}
	}

	void Awake()
	{
		s_instance = this;

		UINotificationCenter.Instance.AddObserver(this, "_OnSceneChange", NOTIFICATION.SCENE_CHANGE);
		UINotificationCenter.Instance.AddObserver(this, "_OnSceneChange", NOTIFICATION.GO_SCENE);
		UINotificationCenter.Instance.AddObserver(this, "_OnBack", NOTIFICATION.BACK);
		UINotificationCenter.Instance.AddObserver(this, "_OnShowLoading", NOTIFICATION.SHOW_LOADING);
		UINotificationCenter.Instance.AddObserver(this, "_OnChangeBackground", NOTIFICATION.CHANGE_BACKGROUND);
		UINotificationCenter.Instance.AddObserver(this, "_OnMsgBoxOK", NOTIFICATION.MSG_BOX_OK);
		UINotificationCenter.Instance.AddObserver(this, "_OnMsgBoxCancel", NOTIFICATION.MSG_BOX_CANCEL);
		UINotificationCenter.Instance.AddObserver(this, "_OnOpenPopup", NOTIFICATION.OPEN_POPUP);
		UINotificationCenter.Instance.AddObserver(this, "_OnLockEscape", NOTIFICATION.LOCK_ESCAPE);
	}

	void Start()
	{
		if (firstScene != SCENE_TYPE.UNKNOWN)
			ChangeScene(firstScene, 0, false);
	}

	void OnDestroy()
	{
		foreach (NOTIFICATION notice in s_notices)
		{
			UINotificationCenter.Instance.RemoveObserver(this, notice);
		}

		// A change cut off by the scene's end must not leave every button locked.
		if (m_changing)
			UIButtonClick.s_locked = false;

		if (s_instance == this)
			s_instance = null;
	}

	#region Screens

	UIBase _FindScene(SCENE_TYPE type)
	{
		foreach (SceneInfo info in scenes)
		{
			if (info.type == type)
				return info.ui;
		}
		return null;
	}

	/// <summary>
	/// Closes the current screen and opens the one of that type on the given sub-screen. With
	/// history the current one is remembered for BACK.
	/// </summary>
	public void ChangeScene(SCENE_TYPE scene, int subScene = 0, bool history = true)
	{
		UIBase next = _FindScene(scene);
		if (next == null)
		{
			Debug.LogError("UIManager: no screen " + scene);
			return;
		}

		// One change at a time; buttons are locked meanwhile, so only code can ask twice.
		if (m_changing)
		{
			Debug.LogWarning("UIManager: " + scene + " asked while changing screens");
			return;
		}

		if (scene == m_curScene && subScene == m_curSubScene)
			return;

		StartCoroutine(CR_ChangeScene(scene, next, subScene, history));
	}

	IEnumerator CR_ChangeScene(SCENE_TYPE scene, UIBase next, int subScene, bool history)
	{
		m_changing = true;
		UIButtonClick.s_locked = true;

		// A screen's request goes first: it opens only on a result of 0 (NetManager shows any other).
		UIScene uiScene = next as UIScene;
		if (uiScene != null && uiScene.EventPacket != eReq.None)
		{
			int? result = null;
			NetManager.Instance.Send(uiScene.EventPacket, r => result = r);
			while (result == null)
				yield return null;

			if (result != 0)
			{
				UIButtonClick.s_locked = false;
				m_changing = false;
				yield break;
			}
		}

		// A screen that shows banners waits for their table.
		while (uiScene != null && uiScene.IsNeedLoadBanner && !BannerManager.Instance.IsLoaded)
			yield return null;

		UIBase cur = _FindScene(m_curScene);
		if (cur != null)
		{
			// Pushed before the next screen wakes, so a screen flagged m_historyClear wipes it too.
			if (history)
				m_history.Push(new KeyValuePair<SCENE_TYPE, int>(m_curScene, m_curSubScene));

			if (cur != next)
			{
				StartFade(Color.black, false, FADE_OUT_TIME);
				yield return StartCoroutine(cur.CR_CloseUI());
			}
		}

		m_curScene = scene;
		m_curSubScene = subScene;

		if (cur != next)
		{
			yield return StartCoroutine(next.CR_LoadRes());

			StartFade(Color.black, true, FADE_IN_TIME);
			next.OpenUI();
		}

		UIButtonClick.s_locked = false;
		m_changing = false;

		// A screen with sub-screens switches to the asked one (it locks the buttons itself).
		if (uiScene != null && uiScene.HasSubScene && !uiScene.ChangeSubScene(subScene))
			Debug.LogError("UIManager: " + scene + " has no sub-screen " + subScene);
	}

	public void ClearHistory()
	{
		m_history.Clear();
	}

	/// <summary>
	/// The param is a SCENE_TYPE name or number, optionally followed by ",subScene", e.g.
	/// "UIShop,1".
	/// </summary>
	void _OnSceneChange(object obj)
	{
		string[] args = obj.ToString().Split(',');
		SCENE_TYPE scene = (SCENE_TYPE)Enum.Parse(typeof(SCENE_TYPE), args[0].Trim());
		int subScene = args.Length > 1 ? int.Parse(args[1]) : 0;

		ChangeScene(scene, subScene, true);
	}

	void _OnBack()
	{
		if (m_lockEscape || m_changing || m_history.Count == 0)
			return;

		KeyValuePair<SCENE_TYPE, int> prev = m_history.Pop();
		ChangeScene(prev.Key, prev.Value, false);
	}

	void _OnChangeBackground(int idx)
	{
		for (int i = 0; i < backgrounds.Length; ++i)
		{
			if (backgrounds[i] != null)
				NGUITools.SetActive(backgrounds[i], i == idx);
		}
	}

	public void ClearUIBG()
	{
		_OnChangeBackground(-1);
	}

	/// <summary>
	/// While locked (e.g. by the gacha until its OK), BACK does nothing.
	/// </summary>
	void _OnLockEscape(bool lockEscape)
	{
		m_lockEscape = lockEscape;
	}

	#endregion

	#region Popups

	public T GetPopupUI<T>() where T : UIPopUp
	{
		foreach (UIPopUp popup in popups)
		{
			T ui = popup as T;
			if (ui != null)
				return ui;
		}

		Debug.LogError("UIManager: no popup " + typeof(T).Name);
		return null;
	}

	/// <summary>
	/// The param names the popup's class, e.g. "UIPopupMission".
	/// </summary>
	void _OnOpenPopup(string name)
	{
		foreach (UIPopUp popup in popups)
		{
			if (popup.GetType().Name == name)
				popup.OpenUI();
		}
	}

	#endregion

	#region Common

	/// <summary>
	/// Shows the box at once. A box it covers is shown again after it closes.
	/// </summary>
	public void Message(string title, string msg, MSG_BOX_TYPE type, Action<MSG_BOX_RETURN> callback = null)
	{
		if (m_curMsg != null)
			m_msgQue.Insert(0, m_curMsg);

		_ShowMessage(_MakeMessage(title, msg, type, callback));
	}

	public void Message(SYSTEM_STRING title, SYSTEM_STRING msg, MSG_BOX_TYPE type, Action<MSG_BOX_RETURN> callback = null)
	{
		Message(UIUtil.GetText(title), UIUtil.GetText(msg), type, callback);
	}

	/// <summary>
	/// Shows the box after the open ones have closed (at once when none is open).
	/// </summary>
	public void MessageQue(string title, string msg, MSG_BOX_TYPE type, Action<MSG_BOX_RETURN> callback = null)
	{
		MessageInfo info = _MakeMessage(title, msg, type, callback);
		if (m_curMsg != null)
			m_msgQue.Add(info);
		else
			_ShowMessage(info);
	}

	MessageInfo _MakeMessage(string title, string msg, MSG_BOX_TYPE type, Action<MSG_BOX_RETURN> callback)
	{
		MessageInfo info = new MessageInfo();
		info.title = title;
		info.msg = msg;
		info.type = type;
		info.callback = callback;
		return info;
	}

	void _ShowMessage(MessageInfo info)
	{
		if (Common == null)
		{
			Debug.LogError("UIManager: no UICommon for message " + info.title + ": " + info.msg);
			return;
		}

		m_curMsg = info;
		Common.OpenMessage(info.title, info.msg, info.type);
	}

	/// <summary>
	/// The box closes before its callback runs, so the callback may open another box.
	/// </summary>
	void _CloseMessage(MSG_BOX_RETURN ret)
	{
		if (m_curMsg == null)
			return;

		MessageInfo info = m_curMsg;
		m_curMsg = null;
		Common.CloseMessage();

		if (info.callback != null)
			info.callback(ret);

		if (m_curMsg == null && m_msgQue.Count > 0)
		{
			MessageInfo next = m_msgQue[0];
			m_msgQue.RemoveAt(0);
			_ShowMessage(next);
		}
	}

	void _OnMsgBoxOK()
	{
		_CloseMessage(MSG_BOX_RETURN.OK);
	}

	void _OnMsgBoxCancel()
	{
		_CloseMessage(MSG_BOX_RETURN.CANCEL);
	}

	/// <summary>
	/// Loading shows only over a UICommon with no message box open.
	/// </summary>
	public bool CheckCanShowLoading()
	{
		return Common != null && m_curMsg == null;
	}

	void _OnShowLoading(bool show)
	{
		if (Common != null)
			Common.ShowLoading(show);
	}

	/// <summary>
	/// fadeIn: from the color to clear over time; otherwise from clear to the color.
	/// </summary>
	public void StartFade(Color color, bool fadeIn, float time)
	{
		if (Common != null)
			Common.Fade(color, fadeIn, time);
	}

	#endregion
}
