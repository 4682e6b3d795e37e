/*
 * Advances the shared battle clock each frame during an unpaused battle, and shows it on the label
 * as minutes and seconds.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The time-attack clock: battle time (InGameData._fLocalTime) as minutes and seconds.
	/// </summary>
	public class GameTime : MonoBehaviour
	{
		public UILabel _lbTime;

		public void ShowTime( bool show )
		{
			gameObject.SetActive( show );
			Refresh();
		}

		void Update()
		{
			InGameData data = SelectorData.InGameData;
			if( data._GameState == eGameState._BATTLE && !data._bGamePause )
				data._fLocalTime += Time.deltaTime;
			Refresh();
		}

		void Refresh()
		{
			if( _lbTime == null )
				return;
			// Truncates to whole seconds: 125.7 becomes 125, shown as "02:05".
			int nSec = (int)SelectorData.InGameData._fLocalTime;
			_lbTime.text = string.Format( "{0:00}:{1:00}", nSec / 60, nSec % 60 );
		}
	}
}
