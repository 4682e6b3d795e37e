using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Takes NGUI's press and drag messages on a card's object to its CardObj.
	/// </summary>
	public class CardTouch : MonoBehaviour
	{
		public CardObj _Card;

		void OnPress( bool pressed )
		{
			if( _Card != null )
				_Card.OnPress( pressed );
		}

		void OnDrag( Vector2 delta )
		{
			if( _Card != null )
				_Card.OnDrag( delta );
		}
	}
}
