using UnityEngine;

/// <summary>
/// NONE (-1) sits outside the 0–4 class range.
/// </summary>
public enum UNIT_CLASS
{
	NONE = -1,

	MELEE,		// 近距離	
	RANGE,		// 遠距離
	TANK,		// 盾ユニット
	MAGIC,		// 魔法ユニット
	HEAL,		// 回復ユニット
}
