using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// A battle show (start, win, lose): shows its object for the length of its effects (a
	/// CommonEffect's Duration plus 0.2 s) or _fShowTime, then hides it and reports the end.
	/// </summary>
	public class BattleShow : MonoBehaviour
	{
		public float _fShowTime;

		GameObject _Shown;
		float _fTime;
		bool _bEnded;

		protected void Show( GameObject obj )
		{
			_Shown = obj != null ? obj : gameObject;
			gameObject.SetActive( true );
			_Shown.SetActive( true );

			_fTime = _fShowTime;
			foreach( CommonEffect fx in _Shown.GetComponentsInChildren<CommonEffect>() )
				_fTime = Mathf.Max( _fTime, fx.Duration + 0.2f );
			_bEnded = false;
		}

		protected bool IsEnded()
		{
			return _bEnded;
		}

		void Update()
		{
			if( _Shown == null || _bEnded )
				return;

			_fTime -= Time.deltaTime;
			if( _fTime > 0f )
				return;

			_bEnded = true;
			_Shown.SetActive( false );
			if( _Shown != gameObject )
				gameObject.SetActive( false );
		}
	}
}
