// Stand-in for NGUI's NGUITools (AddChild, SetActive, SetLayer) and NGUIMath (widget bounds).
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab under the parent, on the parent's layer, at local zero with scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// As NGUI (compatibility mode): activating an object whose children are all inactive activates them too.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}
}

public static class NGUIMath
{
	// Bounds of the widgets under trans (itself included), in trans's local space; widgets are centred on their position.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(considerInactive);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled) continue;
			float hw = w.width * 0.5f, hh = w.height * 0.5f;
			Vector3[] corners = { new Vector3(-hw, -hh, 0f), new Vector3(hw, -hh, 0f), new Vector3(-hw, hh, 0f), new Vector3(hw, hh, 0f) };
			foreach (Vector3 c in corners)
			{
				Vector3 p = c;
				for (Transform t = w.transform; t != trans && t != null; t = t.parent)
					p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
				if (any) b.Encapsulate(p);
				else
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
			}
		}
		return b;
	}
}
