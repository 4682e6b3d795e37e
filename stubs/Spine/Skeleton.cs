// Stand-in for the Spine runtime (spine-unity SkeletonUtility/SkeletonRenderer, spine-csharp Skeleton/Slot): slots keep their alpha, made on first use.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Slot
	{
		public float a = 1f;
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!slots.TryGetValue(slotName, out slot)) slots[slotName] = slot = new Slot();
			return slot;
		}
	}
}

public class SkeletonRenderer : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
}

public class SkeletonUtility : MonoBehaviour
{
	public SkeletonRenderer skeletonRenderer;

	void Awake()
	{
		if (skeletonRenderer == null) skeletonRenderer = GetComponent<SkeletonRenderer>();
	}
}
