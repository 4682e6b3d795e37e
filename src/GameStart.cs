using UnityEngine;

/// <summary>
/// The start screen shown at the tutorial's end (bundle prefab_etc, "gamestart"); UITutorialEnd
/// wires its start button.
/// </summary>
public class GameStart : MonoBehaviour
{
	public GameObject goStartButton;
}
