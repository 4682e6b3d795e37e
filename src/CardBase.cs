using UnityEngine;
using Repo.CardCategory;

/// <summary>
/// One card: its own values (db index, level, skill level, wake-up, rebirth) and what its table
/// row says (type, name, rarity, cost, class, image). The table values are read when asked, so a
/// card made before the tables are loaded still answers once they are.
/// </summary>
public class CardBase
{
	public int _idx;
	public long _dbIdx;
	public int _level;

	int m_skillLevel;
	bool m_isWakeUped;
	int m_rebirth;

	public CardBase(int idx, long dbIdx = 0, int level = 1)
	{
		_idx = idx;
		_dbIdx = dbIdx;
		_level = level;
		m_skillLevel = 1;
	}

	public CardBase(Card_listData row) : this(row.card_id, row.db_idx, row.level)
	{
		m_skillLevel = row.skill_level;
		m_isWakeUped = row.wake_up;
		m_rebirth = row.rebirth;
	}

	CardUnit_Data_Param UnitParam
	{
		get { return SelectorDB.Instance.GetParam<CardUnit_Data_Param>(_idx); }
	}

	CardSpell_Data_Param SpellParam
	{
		get { return SelectorDB.Instance.GetParam<CardSpell_Data_Param>(_idx); }
	}

	public CARD_TYPE _cardType
	{
		get { return UIUtil.GetCardType(_idx); }
	}

	public string Name
	{
		get
		{
			CardUnit_Data_Param unit = UnitParam;
			if (unit != null)
				return unit.name_tw;
			CardSpell_Data_Param spell = SpellParam;
			if (spell != null)
				return spell.name_tw;
			return string.Empty;
		}
	}

	public RARITY Rarity
	{
		get
		{
			CardUnit_Data_Param unit = UnitParam;
			if (unit != null)
				return (RARITY)unit.rarity;
			CardSpell_Data_Param spell = SpellParam;
			if (spell != null)
				return (RARITY)spell.rarity;
			return RARITY.NORMAL;
		}
	}

	public int Cost
	{
		get
		{
			CardUnit_Data_Param unit = UnitParam;
			if (unit != null)
				return unit.cost;
			CardSpell_Data_Param spell = SpellParam;
			if (spell != null)
				return spell.cost;
			return 0;
		}
	}

	/// <summary>
	/// The fighting class of the card's unit (Units table attack_type); NONE for spells and arts.
	/// </summary>
	public UNIT_CLASS AtkType
	{
		get
		{
			Units_Data_Param unit = SelectorDB.Instance.GetParam<Units_Data_Param>(_idx);
			if (unit == null || string.IsNullOrEmpty(unit.attack_type))
				return UNIT_CLASS.NONE;
			foreach (UNIT_CLASS cls in System.Enum.GetValues(typeof(UNIT_CLASS)))
			{
				if (string.Equals(cls.ToString(), unit.attack_type, System.StringComparison.OrdinalIgnoreCase))
					return cls;
			}
			return UNIT_CLASS.NONE;
		}
	}

	/// <summary>
	/// The card's image id (cardimg_id), the base of its unit, face and card texture names.
	/// </summary>
	public string ResPath
	{
		get
		{
			CardUnit_Data_Param unit = UnitParam;
			if (unit != null)
				return unit.cardimg_id;
			CardSpell_Data_Param spell = SpellParam;
			if (spell != null)
				return spell.cardimg_id;
			return string.Empty;
		}
	}

	public int SkillIdx
	{
		get
		{
			CardUnit_Data_Param unit = UnitParam;
			return unit != null ? unit.skill_id : 0;
		}
	}

	public int SkillLevel
	{
		get { return m_skillLevel; }
	}

	public bool IsWakeUped
	{
		get { return m_isWakeUped; }
	}

	public int Rebirth
	{
		get { return m_rebirth; }
	}
}
