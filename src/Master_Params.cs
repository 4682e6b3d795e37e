using System;

/// <summary>
/// Each row class is marked Serializable, derives from ParamBase and overrides ID to return one of
/// its own int fields; for banners that field is banner_id.
/// </summary>
[Serializable]
public class Banner_Data_Param : ParamBase
{
	public int banner_id;
	public string image_id;
	public string title;
	public string title_tw;
	public string dates;
	public string dates_tw;
	public int use;
	public string linkType;
	public string param;
	public string description;

	/// <summary>
	/// ID reads banner_id on every call, so assigning a new banner_id changes what ID returns.
	/// </summary>
	public override int ID { get { return banner_id; } }
}

[Serializable]
public class CardSpell_Data_Param : ParamBase
{
	public int card_id;
	public string cardimg_id;
	public int bufficon_id;
	public string card_type;
	public string action_type;
	public string target_type;
	public string ally_type;
	/// <summary>
	/// Runtime serializers match fields by name, so renaming a field such as elemetal would stop it
	/// from matching data written under the old name.
	/// </summary>
	public string elemetal;
	public string colorlimit;
	public int cost;
	public int sell;
	public int cast_fx;
	public int hit_fx;
	public float delay;
	public int deck_card_limit;
	public int rarity;
	public int wp_charge;
	public int max_hit;
	public float range;
	public float range_max;
	public float duration;
	public float duration_max;
	/// <summary>
	/// Each of the three numbered parameters is a set/max float pair, in the same way as
	/// range/range_max and duration/duration_max.
	/// </summary>
	public float param_01_set;
	public float param_01_max;
	public float param_02_set;
	public float param_02_max;
	public float param_03_set;
	public float param_03_max;
	public string name;
	public string name_jp;
	public string name_tw;
	public string description;
	public string description_jp;
	public string description_tw;
	public string flavortext;
	public string flavortext_tw;
	public string comments;
	public string comments_tw;

	/// <summary>
	/// ID returns card_id, the same key field name used by CardUnit_Data_Param.
	/// </summary>
	public override int ID { get { return card_id; } }
}

[Serializable]
public class CardUnit_Data_Param : ParamBase
{
	public int card_id;
	public string cardimg_id;
	public string card_type;
	public int unit_id;
	public string elemetal;
	public int cost;
	public int rarity;
	public int deck_card_limit;
	/// <summary>
	/// wp_charge is a float here but an int in CardSpell_Data_Param.
	/// </summary>
	public float wp_charge;
	public int sell;
	public int exp_min;
	public int exp_max;
	public int arts_limit;
	public int skill_id;
	public string name;
	public string name_tw;
	public string description;
	public string comments;

	public override int ID { get { return card_id; } }
}

[Serializable]
public class Dialogue_Data_Param : ParamBase
{
	public int order;
	public string command;
	public string parameter;
	public string parameter_tw;
	public string parameter2;
	public string parameter2_tw;

	/// <summary>
	/// ID returns the order field, so dialogue rows are keyed by their order value rather than by a
	/// separate id field.
	/// </summary>
	public override int ID { get { return order; } }
}

[Serializable]
public class ErrorCode_Data_Param : ParamBase
{
	public int id;
	public string state;
	public string text_jp;
	public string text_tw;
	public string text_kr;

	public override int ID { get { return id; } }
}

[Serializable]
public class EventCode_Data_Param : ParamBase
{
	public int id;
	public string kind;
	public string event_code;
	public string image_Id;
	public string title;
	public string title_tw;
	public string dates;

	public override int ID { get { return id; } }
}

[Serializable]
public class FirstInDialogue_Data_Param : ParamBase
{
	public int order;
	public string command;
	public string parameter;
	public string parameter_tw;
	public string parameter2;
	public string parameter2_tw;
	public string nextevent;

	/// <summary>
	/// This class has the same fields as Dialogue_Data_Param plus nextevent, and ID again returns
	/// order.
	/// </summary>
	public override int ID { get { return order; } }
}
[Serializable]
public class Help_Data_Param : ParamBase
{
	public int id;
	public int type;
	public int group;
	public string title;
	public string title_tw;
	public string description;
	public string description_tw;

	/// <summary>
	/// Only id forms the key, so several rows can share the same type or group.
	/// </summary>
	public override int ID { get { return id; } }
}
