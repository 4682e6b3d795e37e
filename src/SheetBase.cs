/*
 * Base for one sheet of a table: its name and an ID-based row lookup.
 */
using UnityEngine;

public abstract class SheetBase
{
    public abstract string Name { get; }

    public abstract ParamBase GetParam(int idx);
}
