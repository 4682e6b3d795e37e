/*
 * Base for loaded table assets, giving out sheets by position or by name.
 */
using UnityEngine;

public abstract class ObdenexData : ScriptableObject
{
    public abstract SheetBase GetSheet(int idx);
    public abstract SheetBase GetSheet(string sheetName);
}
