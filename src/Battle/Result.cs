using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The result panel: win or loss and the signi beaten, with retry and lobby buttons.
	/// IngameManager activates it when the win or lose show has ended.
	/// </summary>
	public class Result : MonoBehaviour
	{
		public UILabel	_lbResult;
		public UILabel	_lbKill;

		void OnEnable()
		{
			if( _lbResult != null )
				_lbResult.text = UIUtil.GetText( SelectorData.InGameData._bIsGameWin ? SYSTEM_STRING.WIN : SYSTEM_STRING.LOSE );
			if( _lbKill != null )
				_lbKill.text = SelectorData.InGameData._UnitKillList.Count.ToString();
		}

		public void HideResult()
		{
			if( _lbResult != null )
				_lbResult.text = "";
			if( _lbKill != null )
				_lbKill.text = "";
		}

		static IngameManager Manager()
		{
			return Object.FindObjectOfType( typeof(IngameManager) ) as IngameManager;
		}

		public void OnRetry()
		{
			// Only once the battle has been cleared up (WaitingBattle), so a retry starts afresh.
			if( SelectorData.InGameData._GameState == eGameState._WAITINGEND )
				Manager().goReTry();
		}
	}
}
