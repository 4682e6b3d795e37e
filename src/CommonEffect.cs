using UnityEngine;

/// <summary>
/// An effect object. Each time it is enabled it plays for duration seconds and then hides itself,
/// unless it loops. Pause holds it where it is and Play goes on from there, following the game's
/// pause.
/// </summary>
public class CommonEffect : MonoBehaviour
{
	public float duration = 1f;
	public bool loop = false;

	float m_time = 0f;
	bool m_paused = false;

	/// <summary>
	/// The effect's length in seconds, what callers wait for before going on.
	/// </summary>
	public float Duration
	{
		get { return duration; }
	}

	void OnEnable()
	{
		m_time = 0f;
		m_paused = false;
	}

	void Update()
	{
		if (m_paused)
			return;

		m_time += Time.deltaTime;

		if (!loop && m_time >= duration)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	/// <summary>
	/// Draws the effect's renderers in this render queue, e.g. 3050 to lie above the UI panels.
	/// </summary>
	public void SetRenderQueue(int queue)
	{
		foreach (Renderer ren in GetComponentsInChildren<Renderer>(true))
		{
			ren.material.renderQueue = queue;
		}
	}

	/// <summary>
	/// Goes on from where Pause held it; withChildren also resumes the effects below this one.
	/// </summary>
	public void Play(bool withChildren)
	{
		m_paused = false;

		if (!withChildren)
			return;

		foreach (CommonEffect child in GetComponentsInChildren<CommonEffect>())
		{
			child.m_paused = false;
		}
	}

	public void Pause()
	{
		m_paused = true;
	}
}
