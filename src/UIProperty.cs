using UnityEngine;

/// <summary>
/// The property bar a screen asks for through NOTIFICATION.SHOW_PROPERTY.
/// </summary>
public class UIProperty
{
	public enum MODE
	{
		OFF,
	}
}
