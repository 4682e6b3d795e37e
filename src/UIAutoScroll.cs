/*
 * Scrolls the object leftward at scrollSpeed, from half of fullWidth right of centre until its
 * whole widget bounds pass half of fullWidth to the left, then jumps back and repeats. Reset
 * derives the path and duration from the current bounds and runs on every enable.
 */
using UnityEngine;

public class UIAutoScroll : MonoBehaviour
{
	float m_elapsedTime;
	float m_duration;
	Vector3 m_startPos;
	Vector3 m_endPos;

	public float scrollSpeed = 100.0f;
	public float fullWidth = 1706.0f;

	void OnEnable()
	{
		Reset();
	}

	void LateUpdate()
	{
		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime >= m_duration)
		{
			ReStart();
			return;
		}

		transform.localPosition = Vector3.Lerp(m_startPos, m_endPos, m_elapsedTime / m_duration);
	}

	protected void ReStart()
	{
		m_elapsedTime = 0;
		transform.localPosition = m_startPos;
	}

	public void Reset() {
		Bounds widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, true);
		m_endPos = m_startPos = transform.localPosition;

		m_startPos.x = fullWidth * 0.5f;
		m_endPos.x = -widgetBounds.size.x - fullWidth * 0.5f;
		// Travel distance is content width plus fullWidth; e.g. content 294 wide with the defaults
		// gives (294 + 1706) / 100 = 20 seconds.
		m_duration = (widgetBounds.size.x + fullWidth) / scrollSpeed;

		ReStart();
	}
}
