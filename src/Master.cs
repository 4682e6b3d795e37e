using UnityEngine;

/// <summary>
/// Common base of the game's managers and screens (UIBase, IngameManager).
/// </summary>
public abstract class Master : MonoBehaviour
{
	/// <summary>
	/// A random int in [0, max), e.g. Rand(7) picks one of the lines 0-6.
	/// </summary>
	protected int Rand(int max)
	{
		return Random.Range(0, max);
	}
}
