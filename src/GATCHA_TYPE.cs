using UnityEngine;

/// <summary>
/// The kind of pack the last purchase opened. UIGatCha shows the IGNITION pack art for IGNITION and
/// the standard pack art for the others.
/// </summary>
public enum GATCHA_TYPE
{
	NORMAL = 0,
	IGNITION = 1,
	STARTER = 2,
}
