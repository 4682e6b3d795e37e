// Stand-in for NGUI's layout and scrolling (UIWidgetContainer, UIGrid, UITable, UIScrollView, UIDragScrollView): real child layout at local positions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
	// Children in name order (stable: equal names keep their order), the inactive ones left out when hidden.
	protected static List<Transform> SortedChildren(Transform parent, bool hideInactive, bool byName)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return byName ? list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList() : list;
	}
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public List<Transform> GetChildList()
	{
		return SortedChildren(transform, hideInactive, true);
	}

	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform) return false;
		t.parent = null;
		Reposition();
		return true;
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// Lays out children in rows of `columns` cells (0: one row), each column as wide and each row as tall as its largest child's widget bounds.
public class UITable : UIWidgetContainer
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool sorted = true;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> list = SortedChildren(transform, hideInactive, sorted);
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
			{
				int i = r * cols + c;
				Transform t = list[i];
				// The cell's top-left corner gets the child's bounds' top-left corner.
				t.localPosition = new Vector3(x + padding.x - bounds[i].min.x, y - padding.y - bounds[i].max.y, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y -= rowHeight[r] + padding.y * 2f;
		}
	}
}

// Drags its content (this object) along its movement; ResetPosition puts it back where it started.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	Vector3 mStartPos;
	bool mStarted;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPos = transform.localPosition;
	}

	public void Drag(Vector2 delta)
	{
		Remember();
		if (movement == Movement.Horizontal) delta.y = 0f;
		else if (movement == Movement.Vertical) delta.x = 0f;
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStartPos;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	// Project modification of NGUI: while set, no drag scrolls.
	public static bool s_dragLock = false;

	public UIScrollView scrollView;

	void OnDrag(Vector2 delta)
	{
		if (s_dragLock) return;
		UIScrollView sv = scrollView;
		for (Transform t = transform; sv == null && t != null; t = t.parent) sv = t.GetComponent<UIScrollView>();
		if (sv != null) sv.Drag(delta);
	}
}
