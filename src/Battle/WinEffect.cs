using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The victory show; IngameManager opens the result once IsEndStart() is true.
	/// </summary>
	public class WinEffect : BattleShow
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
