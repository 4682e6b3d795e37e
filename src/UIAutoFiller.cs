/*
 * Animates the required sprite's fill on every enable: it empties the sprite, waits delay seconds,
 * then raises fillAmount linearly to full over time seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UIAutoFiller : MonoBehaviour
{
	public float delay;
	public float time;
	
	private UISprite m_sprite;
	
	void Awake()
	{
		m_sprite = gameObject.GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		StartCoroutine(CT_Animation());
	}
	
	private IEnumerator CT_Animation()
	{
		m_sprite.fillAmount = 0;
		yield return new WaitForSeconds(delay);
		
		float elapsed = 0.0f;
		while (elapsed <= time)
		{
			m_sprite.fillAmount = elapsed / time;
			yield return null;
			elapsed += Time.deltaTime;
		}
		
		// The loop exits once elapsed passes time, so its last ratio can be below 1; this sets the
		// exact end value.
		m_sprite.fillAmount = 1;
	}
}
