using UnityEngine;

/// <summary>
/// Global data: the settings (GD), the player's account (MyData) and the running battle
/// (InGameData).
/// </summary>
public static class SelectorData
{
	static GameData m_gd = null;

	/// <summary>
	/// Settings from Resources/GameData, loaded on first use.
	/// </summary>
	public static GameData GD
	{
		get
		{
			if (m_gd == null)
				m_gd = Resources.Load("GameData") as GameData;
			return m_gd;
		}
	}

	public static MyData MyData = new MyData();

	public static InGameData InGameData = new InGameData();
}
