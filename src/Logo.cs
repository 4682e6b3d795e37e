using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {
	public UITweenPlayer[] tweenPlayerLogos;
	public float skipAbleTime = 1.5f;
	public float showTime = 1.0f;

	int m_curLogoIdx = 0;
	bool m_skipEnable = false;
	float m_elapsedTime = 0.0f;
	// Use this for initialization
	void Start() 
	{
		m_curLogoIdx = 0;
		ShowNextLogo();
	}

	public void ShowNextLogo()
	{
		// After the last logo, this loads the Title level and plays the opening movie, which any
		// input cancels.
		if(tweenPlayerLogos.Length <= m_curLogoIdx)
		{
			Application.LoadLevel("Title");
			Handheld.PlayFullScreenMovie("Android_OP.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			return;
		}

		StartCoroutine(CT_ShowLogo());
	}

	IEnumerator CT_ShowLogo()
	{
		// The current logo fades in (10201); skipping is ignored until skipAbleTime seconds have passed.
		tweenPlayerLogos[m_curLogoIdx].Play(10201, true);
		yield return new WaitForSeconds(skipAbleTime);
		m_skipEnable = true;

		m_elapsedTime = 0.0f;
		while(m_elapsedTime < showTime)
		{
			yield return null;
			m_elapsedTime += Time.deltaTime;
		}

		// It fades out (10202) before the next one.
		tweenPlayerLogos[m_curLogoIdx].Play(10202, true);
		yield return new WaitForSeconds(1.0f);
		m_curLogoIdx ++;
		ShowNextLogo();
	}

	void OnSkip() 
	{
		if(!m_skipEnable)
			return;

		// This ends the show loop only when showTime is at most 1.0, as with the default.
		m_elapsedTime = 1.0f;
	}
}
