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
		public UIButton	_btnRetry;
		public UIButton	_btnLobby;

		void Awake()
		{
			if( _btnRetry != null )
				EventDelegate.Add( _btnRetry.onClick, OnRetry );
			if( _btnLobby != null )
				EventDelegate.Add( _btnLobby.onClick, OnLobby );
		}

		void OnEnable()
		{
			if( _lbResult != null )
				_lbResult.text = SelectorData.InGameData._bIsGameWin ? "WIN" : "LOSE";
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

		void OnRetry()
		{
			// Only once the battle has been cleared up (WaitingBattle), so a retry starts afresh.
			if( SelectorData.InGameData._GameState == eGameState._WAITINGEND )
				Manager().goReTry();
		}

		void OnLobby()
		{
			Manager().goLobbyScene();
		}
	}
}
