/*
 * Posts GATCHA_OPEN when a drag ends after a net rightward movement of at least threshold;
 * leftward movement subtracts from the total.
 */
using UnityEngine;

public class UIGCHelpFinger : MonoBehaviour {
	public float threshold = 30f;
	
	private float m_dragDelta = 0f;
	
	void OnDragStart()
	{
		m_dragDelta = 0f;
	}
	
	void OnDrag(Vector2 delta)
	{
		m_dragDelta += delta.x;
	}
	
	void OnDragEnd()
	{
		if (m_dragDelta >= threshold)
		{
			m_dragDelta = 0f;
			UINotificationCenter.Instance.PostNotification(NOTIFICATION.GATCHA_OPEN);
		}
	}
}
