using UnityEngine;

/// <summary>
/// ATTACK is pinned at 0, and the rest follow in order up to HP at 6.
/// </summary>
public enum eConditionType
{
    ATTACK = 0,		// 攻撃
    DEFFENCE,		// 防御
    MOVE,	        // 移動
    CRI_DAMAGE,		// クリティカルダメージ
    CRI_CHANCE,		// クリティカル発生率
    ATTACK_SPEED,	// 攻撃速度
    HP,		// ＨＰ上限
}
