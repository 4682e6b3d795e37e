// Stand-in for NGUI's UIButton (enabled state through the collider, onClick), UIProgressBar (value) and UICamera (control scheme).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// As NGUI: enabled with an enabled collider; switching it turns the collider (or, without one, the component) on or off.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f;

	// Clamped to 0..1.
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Controller }

	public static ControlScheme currentScheme = ControlScheme.Mouse;
}
