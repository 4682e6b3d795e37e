using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The battle's opening: ShowOpen for a stage without a wixoss value, ShowStart otherwise.
	/// </summary>
	public class StartEffect : BattleShow
	{
		public GameObject _Open;
		public GameObject _Start;

		public void ShowOpen()
		{
			Show( _Open );
		}

		public void ShowStart()
		{
			Show( _Start );
		}
	}
}
