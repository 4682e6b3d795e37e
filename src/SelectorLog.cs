using UnityEngine;

/// <summary>
/// Game log. Everything goes to the engine's log with a common tag.
/// </summary>
public class SelectorLog
{
	static SelectorLog m_instance = null;
	public static SelectorLog Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new SelectorLog();
			return m_instance;
		}
	}

	public void DebugLog(string msg)
	{
		Debug.Log("[Selector] " + msg);
	}

	public void DebugErrorLog(string msg)
	{
		Debug.LogError("[Selector] " + msg);
	}
}
