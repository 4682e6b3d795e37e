using UnityEngine;
using System.Collections;

/// <summary>
/// A character portrait of the first-in script. Its effects fade, slide or tint the picture over
/// fxTime seconds and then call back, which moves the script on.
/// </summary>
public class ChrImageCtrl : MonoBehaviour
{
	public UITexture texChr;
	public ImageLoader imgLoader;
	public string bundlePath = string.Empty;

	public float fxTime = 0.3f;
	public Vector3 slideOffset = Vector3.zero;
	public Color dimColor = Color.gray;

	Vector3 m_basePos;

	void Awake()
	{
		m_basePos = transform.localPosition;
	}

	/// <summary>
	/// Loads the named picture from bundlePath; null or empty clears it.
	/// </summary>
	public void SetTexture(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			imgLoader.ReleaseTexture();
			texChr.mainTexture = null;
			return;
		}

		imgLoader.LoadTexture(bundlePath, name);
	}

	/// <summary>
	/// isAnimate false jumps to the effect's end at once; onEnd is called either way.
	/// </summary>
	public void PlayEffect(CHAR_FX_TYPE type, bool isAnimate, System.Action onEnd)
	{
		StopAllCoroutines();
		StartCoroutine(CT_Effect(type, isAnimate ? fxTime : 0f, onEnd));
	}

	IEnumerator CT_Effect(CHAR_FX_TYPE type, float time, System.Action onEnd)
	{
		Color fromColor = texChr.color;
		Color toColor = fromColor;
		Vector3 fromPos = transform.localPosition;
		Vector3 toPos = fromPos;

		switch (type)
		{
			case CHAR_FX_TYPE.FADE_IN:
				fromColor.a = 0f;
				toColor.a = 1f;
				fromPos = toPos = m_basePos;
				break;
			case CHAR_FX_TYPE.FADE_OUT:
				toColor.a = 0f;
				break;
			case CHAR_FX_TYPE.SLIDE_IN:
				fromColor.a = toColor.a = 1f;
				fromPos = m_basePos + slideOffset;
				toPos = m_basePos;
				break;
			case CHAR_FX_TYPE.SLIDE_OUT:
				toPos = m_basePos + slideOffset;
				break;
			case CHAR_FX_TYPE.HIGHLIGHT:
				toColor = new Color(1f, 1f, 1f, fromColor.a);
				break;
			case CHAR_FX_TYPE.HIGHLIGHT_O:
				toColor = new Color(dimColor.r, dimColor.g, dimColor.b, fromColor.a);
				break;
		}

		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			texChr.color = Color.Lerp(fromColor, toColor, t / time);
			transform.localPosition = Vector3.Lerp(fromPos, toPos, t / time);
			yield return null;
		}

		texChr.color = toColor;
		transform.localPosition = toPos;

		if (onEnd != null)
			onEnd();
	}
}
