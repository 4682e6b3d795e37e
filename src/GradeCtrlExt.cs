using UnityEngine;

/// <summary>
/// Stars that also animate: Play runs a tween group, e.g. 20101 rarity in, 20102 rarity out.
/// </summary>
public class GradeCtrlExt : GradeCtrl
{
	public UITweenPlayer tweenPlayer;

	public void Play(int grpIdx)
	{
		tweenPlayer.Play(grpIdx, true);
	}
}
