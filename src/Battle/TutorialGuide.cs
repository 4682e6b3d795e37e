using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// A pointer the tutorial battle shows or hides (SummonZone, ChargeWP, ZoneEffect).
	/// </summary>
	public class TutorialGuide : MonoBehaviour
	{
		public void Show( bool show )
		{
			gameObject.SetActive( show );
		}
	}
}
