/*
 * Declares the table SelectorDB registers under the key Units: a ScriptableObject holding named
 * sheets, each a serializable list of unit rows. Rows are found by card_id; sheets are found by
 * list position or by exact name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Units_Data_Sheet : SheetBase
{
    public string name = string.Empty;

    public List<Units_Data_Param> list = new List<Units_Data_Param>();

    public override string Name
    {
        get { return name; }
    }

    /// <summary>
    /// Scans the list in order and returns the first row whose card_id equals idx; later duplicates
    /// are never reached, and a missing id gives null.
    /// </summary>
    public override ParamBase GetParam(int idx)
    {
        return list.Find((rhs) =>
        {
            return rhs.ID == idx;
        }
        );
    }
}

[Serializable]
public class Units_Data_Param : ParamBase
{
    /// <summary>
    /// Serves as the row ID through the ID property, so GetParam lookups compare against this
    /// value.
    /// </summary>
    public int card_id;
    public string unit_img_id;
    public string icon_id;
    public string name;
    public string name_tw;
    public int cost;
    public int level;
    public int limit_over;
    public int awaken;
    public int rarity;
    public string unit_type;
    public string attack_type;
    public string elemental;
    public int atk_fx;
    public int hit_fx;
    public float max_health;
    /// <summary>
    /// Each stat has five limit_ variants, suffixed 0 to 4, next to its base value; this class only
    /// stores them.
    /// </summary>
    public float limit_max_health_0;
    public float limit_max_health_1;
    public float limit_max_health_2;
    public float limit_max_health_3;
    public float limit_max_health_4;
    public float atk_power;
    public float limit_atk_power_0;
    public float limit_atk_power_1;
    public float limit_atk_power_2;
    public float limit_atk_power_3;
    public float limit_atk_power_4;
    public float asp;
    public float cri_chance;
    public float cri_damage;
    public float defense;
    public float limit_defense_0;
    public float limit_defense_1;
    public float limit_defense_2;
    public float limit_defense_3;
    public float limit_defense_4;
    public float col_range;
    public float atk_range;
    public float rec_range;
    public float move_spd;
    public float wp_regen;
    public float limit_wp_regen_0;
    public float limit_wp_regen_1;
    public float limit_wp_regen_2;
    public float limit_wp_regen_3;
    public float limit_wp_regen_4;
    public int health_grow;
    public int atk_grow;
    public int def_grow;
    public int wp_grow;

    public override int ID
    {
        get { return card_id; }
    }
}

public class Units_Data : ObdenexData
{
    public List<Units_Data_Sheet> sheets = new List<Units_Data_Sheet>();
    /// <summary>
    /// Indexes the serialized sheet list directly, so an out-of-range idx throws.
    /// </summary>
    public override SheetBase GetSheet(int idx)
    {
        return sheets[idx];
    }

    public override SheetBase GetSheet(string sheetName)
    {
        // Exact match on the sheet name; returns null when no sheet matches.
        return sheets.Find((rhs) => rhs.Name.Equals(sheetName));
    }
}
