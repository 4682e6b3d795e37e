using System;

namespace Repo.MessageBox_SC
{
	/// <summary>
	/// One mail row as the server sends it. kind is an item id (Item table) or a card id; a card
	/// mail also carries the card itself in card.
	/// </summary>
	[Serializable]
	public class Message_listData
	{
		public long idx;
		public int kind;
		public int amount;
		public string y_nick;
		public Repo.CardCategory.Card_listData card;
	}
}
