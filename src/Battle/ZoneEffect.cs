using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Tutorial pointer at the glow over the summon zone.
	/// </summary>
	public class ZoneEffect : TutorialGuide
	{
	}
}
