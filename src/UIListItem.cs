/*
 * Nodes for a scrolled list: ListItemBase links to its neighbours, and UIListItem ties a data
 * index to the GameObject showing it.
 */
using UnityEngine;
using System;

public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;
    public ListItemBase()
    {
        Prev = Next = null;
    }
}

public class UIListItem : ListItemBase
{
    public int Index;
    public GameObject Target;

    public UIListItem()
    {
        Index = -1;
        Target = null;
    }

    public void SetIndex(int index)
    {
        // A repeated index does nothing, so the target's cUIScrollListBase is pointed back at this
        // item only when the index changes.
        if (Index != index)
        {
            Index = index;
            if (Target != null)
            {
                var item = Target.GetComponent<cUIScrollListBase>();
                item.ListItem = this;
            }
        }
    }
}

public class cUIScrollListBase : MonoBehaviour
{
    public UIListItem ListItem;
}
