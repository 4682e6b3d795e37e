// Stand-in for NGUI's TypewriterEffect: reveals the text of the UILabel on its object a few characters a second, then calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mTime;
	bool mActive;

	UILabel label { get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; } }

	// Takes the label's current text as the text to type and starts again from nothing.
	public void ResetToBeginning()
	{
		mFullText = label != null ? label.text : "";
		mCurrentOffset = 0;
		mTime = 0f;
		mActive = true;
		if (label != null) label.text = "";
	}

	void Update()
	{
		if (!mActive) return;
		mTime += Time.unscaledDeltaTime;
		int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mTime * Mathf.Max(1, charsPerSecond)) + 1);
		if (count > mCurrentOffset)
		{
			mCurrentOffset = count;
			if (label != null) label.text = mFullText.Substring(0, mCurrentOffset);
		}
		if (mCurrentOffset >= mFullText.Length) Finish();
	}

	// Shows the whole text at once and reports the end; nothing happens when not typing.
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		mCurrentOffset = mFullText.Length;
		if (label != null) label.text = mFullText;
		EventDelegate.Execute(onFinished);
	}
}
