using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The current deck: its LRIG and its cards by db index. A card's type comes from its table row,
/// so GetCardList sorts the cards when asked.
/// </summary>
public class DeckInfo
{
	public class DeckCard
	{
		public long _dbIdx;
		public int _idx;
	}

	public long _ruliguIdx;

	List<DeckCard> m_cards = new List<DeckCard>();

	public void AddCard(long dbIdx, int idx)
	{
		DeckCard card = new DeckCard();
		card._dbIdx = dbIdx;
		card._idx = idx;
		m_cards.Add(card);
	}

	public void RemoveCard(long dbIdx)
	{
		m_cards.RemoveAll(rhs => rhs._dbIdx == dbIdx);
	}

	/// <summary>
	/// The deck's cards of one type.
	/// </summary>
	public List<DeckCard> GetCardList(CARD_TYPE type)
	{
		return m_cards.FindAll(rhs => UIUtil.GetCardType(rhs._idx) == type);
	}
}
