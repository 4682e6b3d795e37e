/*
 * Returns one of its IOSDevice_Data_Sheet objects as a SheetBase, chosen by list position or by
 * name.
 */
using System.Collections.Generic;

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class IOSDevice_Data : ObdenexData
{
	public List<IOSDevice_Data_Sheet> sheets = new List<IOSDevice_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}

	public override SheetBase GetSheet(string sheetName)
	{
		// This is the first exact, case-sensitive name match, or null when no name matches.
		return sheets.Find((IOSDevice_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
