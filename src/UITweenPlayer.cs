using UnityEngine;

/// <summary>
/// Plays the UITweeners below this object by their tweenGroup, e.g. 10201 fade in, 10202 fade out.
/// </summary>
public class UITweenPlayer : MonoBehaviour
{
	/// <summary>
	/// Restarts every tween of the group from its beginning, forward or backward.
	/// </summary>
	public void Play(int grpIdx, bool forward)
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			if (tween.tweenGroup == grpIdx)
			{
				tween.ResetToBeginning();
				tween.Play(forward);
			}
		}
	}

	/// <summary>
	/// The longest duration plus delay in the group, the time the whole group takes to play.
	/// </summary>
	public float GetDuration(int grpIdx)
	{
		float r = 0f;
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			if (tween.tweenGroup == grpIdx && tween.duration + tween.delay > r)
			{
				r = tween.duration + tween.delay;
			}
		}
		return r;
	}
}
