/// <summary>
/// A mission's progress: its Mission table row (ID), type and parameter, the count reached and the
/// count it needs.
/// </summary>
public class MissionData
{
	public int ID;
	public MISSION_TYPE MissionType;
	public int Param;
	public int Cur;
	public int Target;

	public bool IsComplete
	{
		get { return Cur >= Target; }
	}

	public MissionData(Mission_Data_Param param)
	{
		ID = param.ID;
		MissionType = (MISSION_TYPE)param.mission_type;
		Param = param.mission_param0;
		Target = param.mission_param1;
	}
}
