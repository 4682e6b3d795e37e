using System;

namespace Repo.MessageBox_CS
{
	/// <summary>
	/// One mail id of a take-all request.
	/// </summary>
	[Serializable]
	public class Allmail_idxData
	{
		public long idx;
	}
}
