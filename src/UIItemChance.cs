using UnityEngine;

/// <summary>
/// One line of a booster's odds: the rarity's name and its probability.
/// </summary>
public class UIItemChance : MonoBehaviour
{
	public UILabel labelRarity;
	public UILabel labelChance;

	public void Set(int rarity, float probability)
	{
		// The rarity names run NORMAL..LEGEND in the String table.
		labelRarity.text = UIUtil.GetText(SYSTEM_STRING.RARITY_NORMAL + rarity);
		labelChance.text = probability + "%";
	}
}
