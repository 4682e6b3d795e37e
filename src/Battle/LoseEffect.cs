using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The defeat show; IngameManager opens the result once IsEndStart() is true.
	/// </summary>
	public class LoseEffect : BattleShow
	{
		public void ShowStart()
		{
			Show( null );
		}

		public bool IsEndStart()
		{
			return IsEnded();
		}
	}
}
