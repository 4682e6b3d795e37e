using System.Collections.Generic;

/// <summary>
/// The missions of the Mission table, one after another in table order. Progress goes to the first
/// unclaimed mission of its type; the current mission is the first unclaimed one, and claiming it
/// (taking it as completed) moves on to the next.
/// </summary>
public static class MissionManager
{
	static Mission_Data_Sheet s_sheet = null;
	static List<MissionData> s_missions = new List<MissionData>();
	static int s_curIdx = 0;

	static List<MissionData> Missions
	{
		get
		{
			// Built from the loaded Mission table, and built anew when the tables are loaded again.
			Mission_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Mission_Data_Sheet>();
			if (sheet != s_sheet)
			{
				s_sheet = sheet;
				s_missions = new List<MissionData>();
				s_curIdx = 0;

				if (sheet != null)
				{
					foreach (Mission_Data_Param param in sheet.list)
					{
						// Missions the account has claimed are done with.
						if (!SelectorData.MyData.IsClearMission(param.ID))
							s_missions.Add(new MissionData(param));
					}
				}
			}
			return s_missions;
		}
	}

	/// <summary>
	/// The current mission, or null when all are claimed.
	/// </summary>
	public static MissionData CurMission()
	{
		return (s_curIdx < Missions.Count) ? Missions[s_curIdx] : null;
	}

	/// <summary>
	/// The current mission if it is completed: it is claimed and the next one becomes current.
	/// Null while the current one is not completed.
	/// </summary>
	public static MissionData GetCompleteMissions()
	{
		MissionData md = CurMission();

		if (md == null || !md.IsComplete)
			return null;

		s_curIdx++;
		NetManager.Instance.Send(eReq.Mission, null, md.ID);
		return md;
	}

	/// <summary>
	/// Adds value to the first unclaimed mission of that type whose parameter is param (a mission
	/// parameter of 0 takes any), up to its target; a completed one waits to be claimed.
	/// </summary>
	public static void UpdateMission(MISSION_TYPE type, int param, int value)
	{
		// Missions first: a reload of the tables starts the list over at index 0.
		List<MissionData> missions = Missions;
		for (int i = s_curIdx; i < missions.Count; i++)
		{
			MissionData md = missions[i];

			if (md.MissionType != type || (md.Param != 0 && md.Param != param))
				continue;

			if (!md.IsComplete)
				md.Cur = System.Math.Min(md.Cur + value, md.Target);
			return;
		}
	}
}
