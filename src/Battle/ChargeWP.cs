using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Tutorial pointer at the mana (WP) and arts gauge.
	/// </summary>
	public class ChargeWP : TutorialGuide
	{
	}
}
