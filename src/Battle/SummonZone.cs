using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Tutorial pointer at the field zone where a signi is dropped.
	/// </summary>
	public class SummonZone : TutorialGuide
	{
	}
}
