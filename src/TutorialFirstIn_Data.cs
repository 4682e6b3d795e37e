/*
 * Declares the tutorial table as three classes: the asset holding sheets, each sheet holding rows,
 * and each row keyed by id. SelectorDB finds these classes by their exact names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TutorialFirstIn_Data_Sheet : SheetBase
{
    public string name = string.Empty;

    public List<TutorialFirstIn_Data_Param> list = new List<TutorialFirstIn_Data_Param>();

    public override string Name
    {
        get { return name; }
    }

    /// <summary>
    /// Linear search returning the first row whose id equals idx, or null if none does.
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
public class TutorialFirstIn_Data_Param : ParamBase
{
    public int id;
    public string name;
    public string name_tw;
    public string eventType;
    public string param;
    public string startquestion;
    public string startquestion_tw;
    public string dialog_sheet;

    public override int ID
    {
        get { return id; }
    }
}

public class TutorialFirstIn_Data : ObdenexData
{
    public List<TutorialFirstIn_Data_Sheet> sheets = new List<TutorialFirstIn_Data_Sheet>();
    public override SheetBase GetSheet(int idx)
    {
        // Throws for an index outside the sheet list instead of returning null.
        return sheets[idx];
    }

    public override SheetBase GetSheet(string sheetName)
    {
        return sheets.Find((rhs) => rhs.Name.Equals(sheetName));
    }
}
