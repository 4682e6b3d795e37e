/*
 * Plays sfxName through AudioController when the chosen NGUI event arrives, but only while this
 * component is enabled and any UIButton on the object is enabled. The hover and press triggers
 * remember the last state in mIsOver, so a repeated event with the same state plays nothing. With
 * Custom, no event plays a sound and only Play does.
 */
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public string sfxName;
	public Trigger trigger = Trigger.OnClick;

	bool mIsOver = false;

	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}

	bool canPlay
	{
		get
		{
			if (!enabled)
				return false;
			UIButton btn = GetComponent<UIButton>();
			return btn == null || btn.isEnabled;
		}
	}

	void OnHover (bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay && (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut))
			AudioController.Play(sfxName);
	}

	void OnPress (bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease))
			AudioController.Play(sfxName);
	}

	void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick)
			AudioController.Play(sfxName);
	}
	
	void OnSelect (bool isSelected)
	{
		// Deselect is always passed on as hover-out; select counts as hover-in only under the
		// controller scheme.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}
	
	public void Play()
	{
		AudioController.Play(sfxName);
	}
}
