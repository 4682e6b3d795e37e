/*
 * Wraps one scroll list: it adds prefab rows under its grid or table and repositions them.
 * Reposition resets the scroll view, then lays out grid and table in the order set by gridFirst,
 * skipping any that are null. OnEnable runs it each time the list is shown.
 */
using UnityEngine;

public class UIShopListCtrl : MonoBehaviour {
    // 인스펙터에서 할당해줍시다
    public GameObject prefabItem;		// 아이템 프리팹
    public UIScrollView scrollView = null;
    public UIGrid grid = null;
    public UITable table = null;
    public bool gridFirst = false;

    void OnEnable()
    {
        Reposition();
    }

    public GameObject AddChildGrid()
    {
        // 인벤토리에 아이템 하나 추가시키기
        return NGUITools.AddChild(grid.gameObject, prefabItem);
    }

    public GameObject AddChildTable()
    {
        return NGUITools.AddChild(table.gameObject, prefabItem);
    }

    public void Reposition()
    {
        // 채워놓은 다음에 재배치시키기
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }

        if (gridFirst)
        {
            if (grid != null)
            {
                grid.Reposition();
            }
            if (table != null)
            {
                table.Reposition();
            }
        }
        else
        {
            if (table != null)
            {
                table.Reposition();
            }
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }
}
