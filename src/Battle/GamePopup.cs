using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Cast to int for GamePopup.ShowPopup/HidePopup.
	/// </summary>
	public enum eGamePopup
	{
		_PAUSE,
		_RETRY,
		_GIVEUP,
	}

	/// <summary>
	/// The battle's pause, retry and give-up popups. The scene points the buttons at IngameManager's
	/// public methods and at the answers here.
	/// </summary>
	public class GamePopup : MonoBehaviour
	{
		public GameObject	_Pause;
		public GameObject	_Retry;
		public GameObject	_GiveUp;

		static IngameManager Manager()
		{
			return Object.FindObjectOfType( typeof(IngameManager) ) as IngameManager;
		}

		GameObject Popup( int type )
		{
			if( type == (int)eGamePopup._PAUSE ) return _Pause;
			if( type == (int)eGamePopup._RETRY ) return _Retry;
			if( type == (int)eGamePopup._GIVEUP ) return _GiveUp;
			return null;
		}

		public void ShowPopup( int type )
		{
			GameObject popup = Popup( type );
			if( popup != null )
				popup.SetActive( true );
		}

		public void HidePopup( int type )
		{
			GameObject popup = Popup( type );
			if( popup != null )
				popup.SetActive( false );
		}

		/// <summary>
		/// Hides one popup, and the whole layer when no other is open.
		/// </summary>
		void Close( eGamePopup type )
		{
			HidePopup( (int)type );
			if( !IsOpen( _Pause ) && !IsOpen( _Retry ) && !IsOpen( _GiveUp ) )
				gameObject.SetActive( false );
		}

		static bool IsOpen( GameObject popup )
		{
			return popup != null && popup.activeSelf;
		}

		public void OnRetryYes()
		{
			HidePopup( (int)eGamePopup._PAUSE );
			Close( eGamePopup._RETRY );
			SelectorData.InGameData._bGamePause = false;
			Manager().goReTry();
		}

		public void OnRetryNo()
		{
			Close( eGamePopup._RETRY );
		}

		public void OnGiveUpYes()
		{
			Close( eGamePopup._GIVEUP );
			Manager().goLobbyScene();
		}

		public void OnGiveUpNo()
		{
			HidePopup( (int)eGamePopup._GIVEUP );
			ShowPopup( (int)eGamePopup._PAUSE );
		}
	}
}
