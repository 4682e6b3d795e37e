using System;

namespace Repo.CardCategory
{
	/// <summary>
	/// One owned card as the server sends it: db_idx is the card's own index in the account,
	/// card_id its row in the CardUnit or CardSpell table.
	/// </summary>
	[Serializable]
	public class Card_listData
	{
		public long db_idx;
		public int card_id;
		public int level = 1;
		public int skill_level = 1;
		public bool wake_up;
		public int rebirth;
	}
}
