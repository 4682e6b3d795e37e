using UnityEngine;
using System.Collections;

/// <summary>
/// The overlay common to every lobby screen (tagged "UICommon"): the loading mark, the message box
/// and the screen fade. UIManager decides what it shows.
/// </summary>
public class UICommon : MonoBehaviour
{
	public GameObject goLoading;

	public GameObject goMsgBox;
	public UILabel labelTitle;
	public UILabel labelMsg;
	public GameObject btnCancel;

	public UISprite spriteFade;

	public UILabel labelSceneTitle;

	public void ShowLoading(bool show)
	{
		if (goLoading != null)
			NGUITools.SetActive(goLoading, show);
	}

	/// <summary>
	/// CANCEL shows only for OKCANCEL; every other type is answered with OK.
	/// </summary>
	public void OpenMessage(string title, string msg, MSG_BOX_TYPE type)
	{
		labelTitle.text = title;
		labelMsg.text = msg;
		NGUITools.SetActive(btnCancel, type == MSG_BOX_TYPE.OKCANCEL);
		NGUITools.SetActive(goMsgBox, true);
	}

	public void CloseMessage()
	{
		NGUITools.SetActive(goMsgBox, false);
	}

	/// <summary>
	/// The screen's title bar; the third argument, true wherever it is posted, is not used.
	/// </summary>
	void _OnShowTitle(bool show, SYSTEM_STRING title, bool always)
	{
		labelSceneTitle.text = show ? UIUtil.GetText(title) : string.Empty;
		NGUITools.SetActive(labelSceneTitle.gameObject, show);
	}

	/// <summary>
	/// Fading in takes the color from opaque to clear and then hides the sprite; fading out takes
	/// it from clear to opaque and leaves it covering the screen.
	/// </summary>
	public void Fade(Color color, bool fadeIn, float time)
	{
		if (spriteFade == null)
			return;

		StopAllCoroutines();
		NGUITools.SetActive(spriteFade.gameObject, true);
		StartCoroutine(CR_Fade(color, fadeIn ? 1f : 0f, fadeIn ? 0f : 1f, time));
	}

	IEnumerator CR_Fade(Color color, float from, float to, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			color.a = Mathf.Lerp(from, to, elapsed / time);
			spriteFade.color = color;
			yield return null;
			elapsed += Time.deltaTime;
		}

		color.a = to;
		spriteFade.color = color;
		if (to <= 0f)
			NGUITools.SetActive(spriteFade.gameObject, false);
	}
}
