using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Repo.CardCategory;
using Repo.MessageBox_SC;

/// <summary>
/// The player's account as the server last sent it: currencies, cards, slots, purchases, mails,
/// deck and progress flags. NetManager applies the server's answers here; the mail calls remove a
/// mail once the server has answered that it was taken.
/// </summary>
public class MyData
{
	/// <summary>
	/// Today's login-bonus day, 1-based.
	/// </summary>
	public int AccAttendance;
	public int CardSlotCount;
	public int InfiniteBattleNowWinningStreak;
	public bool IsFinalBattleEntered;
	/// <summary>
	/// The account has been created (Join, at the new-player tutorial's end).
	/// </summary>
	public bool IsCreated;

	/// <summary>
	/// The cards of the last pack opened, shown by UIGatCha (which clears the list on close).
	/// </summary>
	public List<CardBase> gatChaCards = new List<CardBase>();
	public GATCHA_TYPE gatChaType = GATCHA_TYPE.NORMAL;

	Dictionary<CURRENCY, int> m_currency = new Dictionary<CURRENCY, int>();
	Dictionary<LIMIT_TYPE, int> m_buyCount = new Dictionary<LIMIT_TYPE, int>();
	Dictionary<CURRENCY, bool> m_freeGacha = new Dictionary<CURRENCY, bool>();
	List<CardBase> m_cards = new List<CardBase>();
	List<int> m_clearedFirstIn = new List<int>();
	List<int> m_clearedMissions = new List<int>();
	List<int> m_collection = new List<int>();
	List<Message_listData> m_messages = new List<Message_listData>();
	/// <summary>
	/// The mails the server's last MessageBox answer took, until TakeMessage/TakeAllMessage drop them.
	/// </summary>
	List<long> m_takenMessages = new List<long>();
	DeckInfo m_curDeck = new DeckInfo();

	public int CardCount
	{
		get { return m_cards.Count; }
	}

	#region Server data

	/// <summary>
	/// The whole account (GetUserInfo): everything is replaced.
	/// </summary>
	public void SetUserInfo(JsonData user)
	{
		m_currency.Clear();
		m_buyCount.Clear();
		m_freeGacha.Clear();
		m_cards.Clear();
		m_clearedFirstIn.Clear();
		m_clearedMissions.Clear();
		m_collection.Clear();
		m_messages.Clear();
		m_takenMessages.Clear();
		m_curDeck = new DeckInfo();
		InfiniteBattleNowWinningStreak = 0;
		IsFinalBattleEntered = false;

		Apply(user);
	}

	/// <summary>
	/// The values an answer carries, by their account names; values it does not carry stay.
	/// "new_cards" are cards the account gained.
	/// </summary>
	public void Apply(JsonData data)
	{
		if (Has(data, "attendance"))
			AccAttendance = ToInt(data["attendance"]);
		if (Has(data, "card_slot"))
			CardSlotCount = ToInt(data["card_slot"]);
		if (Has(data, "winning_streak"))
			InfiniteBattleNowWinningStreak = ToInt(data["winning_streak"]);
		if (Has(data, "final_entered"))
			IsFinalBattleEntered = (bool)data["final_entered"];
		if (Has(data, "created"))
			IsCreated = (bool)data["created"];

		if (Has(data, "currency"))
		{
			foreach (string key in data["currency"].Keys)
				m_currency[(CURRENCY)System.Enum.Parse(typeof(CURRENCY), key)] = ToInt(data["currency"][key]);
		}
		if (Has(data, "buy_count"))
		{
			foreach (string key in data["buy_count"].Keys)
				m_buyCount[(LIMIT_TYPE)System.Enum.Parse(typeof(LIMIT_TYPE), key)] = ToInt(data["buy_count"][key]);
		}
		if (Has(data, "free_gacha"))
		{
			foreach (string key in data["free_gacha"].Keys)
				m_freeGacha[(CURRENCY)System.Enum.Parse(typeof(CURRENCY), key)] = (bool)data["free_gacha"][key];
		}
		if (Has(data, "first_in"))
		{
			m_clearedFirstIn.Clear();
			foreach (JsonData id in data["first_in"])
				m_clearedFirstIn.Add(ToInt(id));
		}
		if (Has(data, "missions"))
		{
			m_clearedMissions.Clear();
			foreach (JsonData id in data["missions"])
				m_clearedMissions.Add(ToInt(id));
		}
		if (Has(data, "collection"))
		{
			m_collection.Clear();
			foreach (JsonData id in data["collection"])
				m_collection.Add(ToInt(id));
		}
		if (Has(data, "cards"))
		{
			m_cards.Clear();
			foreach (JsonData row in data["cards"])
				m_cards.Add(new CardBase(JsonMapper.ToObject<Card_listData>(row.ToJson())));
		}
		if (Has(data, "new_cards"))
		{
			foreach (JsonData row in data["new_cards"])
				m_cards.Add(new CardBase(JsonMapper.ToObject<Card_listData>(row.ToJson())));
		}
		if (Has(data, "deck"))
		{
			JsonData deck = data["deck"];
			m_curDeck = new DeckInfo();
			m_curDeck._ruliguIdx = ToLong(deck["lrig"]);
			foreach (JsonData dbIdx in deck["cards"])
			{
				CardBase card = GetCard(ToLong(dbIdx));
				if (card != null)
					m_curDeck.AddCard(card._dbIdx, card._idx);
			}
		}
		if (Has(data, "mails"))
		{
			m_messages.Clear();
			foreach (JsonData row in data["mails"])
				m_messages.Add(JsonMapper.ToObject<Message_listData>(row.ToJson()));
		}
	}

	/// <summary>
	/// The mails the server answered as taken.
	/// </summary>
	public void SetTakenMessages(JsonData idxList)
	{
		m_takenMessages.Clear();
		foreach (JsonData idx in idxList)
			m_takenMessages.Add(ToLong(idx));
	}

	static bool Has(JsonData data, string key)
	{
		return data != null && data.IsObject && data.Keys.Contains(key) && data[key] != null;
	}

	public static int ToInt(JsonData value)
	{
		if (value.IsLong)
			return (int)(long)value;
		if (value.IsDouble)
			return (int)(double)value;
		return (int)value;
	}

	public static long ToLong(JsonData value)
	{
		if (value.IsInt)
			return (int)value;
		if (value.IsDouble)
			return (long)(double)value;
		return (long)value;
	}

	#endregion

	#region Currency and shop

	public int GetCurrency(CURRENCY currency)
	{
		int value = 0;
		m_currency.TryGetValue(currency, out value);
		return value;
	}

	/// <summary>
	/// False when the account holds less than price, telling the player so when showMessage.
	/// </summary>
	public bool IsEnoughCurrency(CURRENCY currency, int price, bool showMessage)
	{
		if (GetCurrency(currency) >= price)
			return true;

		if (showMessage && UIManager.Instance != null)
			UIManager.Instance.Message(SYSTEM_STRING.ERROR, SYSTEM_STRING.NOT_ENOUGH_CURRENCY, MSG_BOX_TYPE.OK);
		return false;
	}

	public int GetBuyCount(LIMIT_TYPE type)
	{
		int count = 0;
		m_buyCount.TryGetValue(type, out count);
		return count;
	}

	/// <summary>
	/// True while today's free draw of that currency's boosters is unused.
	/// </summary>
	public bool EnableFreeGacha(CURRENCY currency)
	{
		bool enable = false;
		m_freeGacha.TryGetValue(currency, out enable);
		return enable;
	}

	#endregion

	#region Cards

	/// <summary>
	/// An owned card by db index, or a card still waiting in a mail; null when neither holds it.
	/// </summary>
	public CardBase GetCard(long dbIdx)
	{
		CardBase card = m_cards.Find(rhs => rhs._dbIdx == dbIdx);
		if (card != null)
			return card;

		Message_listData mail = m_messages.Find(rhs => rhs.card != null && rhs.card.db_idx == dbIdx);
		if (mail != null)
			return new CardBase(mail.card);
		return null;
	}

	/// <summary>
	/// Drops every owned card of that table id (and takes it out of the deck).
	/// </summary>
	public void RemoveCardByID(int cardID)
	{
		foreach (CardBase card in m_cards.FindAll(rhs => rhs._idx == cardID))
		{
			m_curDeck.RemoveCard(card._dbIdx);
			m_cards.Remove(card);
		}
	}

	public DeckInfo GetCurDeck()
	{
		return m_curDeck;
	}

	/// <summary>
	/// Whether the card id is in the collection (cards the player has seen revealed).
	/// </summary>
	public bool HasedCard(int idx)
	{
		return m_collection.Contains(idx);
	}

	public void AddCardCollection(int idx)
	{
		if (!m_collection.Contains(idx))
			m_collection.Add(idx);
	}

	/// <summary>
	/// Fills gatChaCards with the owned cards of those db indexes.
	/// </summary>
	public void SetGatChaCards(List<long> dbIdxList, GATCHA_TYPE type)
	{
		gatChaCards.Clear();
		foreach (long dbIdx in dbIdxList)
		{
			CardBase card = GetCard(dbIdx);
			if (card != null)
				gatChaCards.Add(card);
		}
		gatChaType = type;
	}

	#endregion

	#region First in

	public bool IsClearFirstIn(int firstInID)
	{
		return m_clearedFirstIn.Contains(firstInID);
	}

	/// <summary>
	/// Whether the server has recorded the mission (Mission table id) as claimed.
	/// </summary>
	public bool IsClearMission(int missionID)
	{
		return m_clearedMissions.Contains(missionID);
	}

	public void ClearFirstIn(int firstInID)
	{
		if (!m_clearedFirstIn.Contains(firstInID))
			m_clearedFirstIn.Add(firstInID);
	}

	#endregion

	#region Mail

	public List<Message_listData> GetMessageList()
	{
		return m_messages;
	}

	Message_listData _GetMessage(long idx)
	{
		return m_messages.Find(rhs => rhs.idx == idx);
	}

	static bool _IsCardMessage(Message_listData msg)
	{
		return msg.card != null || UIUtil.GetCardType(msg.kind) != CARD_TYPE.UNKNOWN;
	}

	/// <summary>
	/// A mail can be taken when it exists and, for a card, a card slot is free; otherwise the
	/// player is told why.
	/// </summary>
	public bool IsTakeEnable(long idx, bool isPopup = false)
	{
		Message_listData msg = _GetMessage(idx);
		if (msg == null)
		{
			Debug.LogError(string.Format("Can't Found Mail! ({0})", idx));
			if (UIManager.Instance != null)
				UIManager.Instance.Message(UIUtil.GetText(SYSTEM_STRING.ERROR), SelectorDB.Instance.GetParam<ErrorCode_Data_Param>((int)ERROR_CODE._NO_ID).text_tw, MSG_BOX_TYPE.OK);
			return false;
		}

		if (_IsCardMessage(msg) && CardCount >= CardSlotCount)
		{
			if (UIManager.Instance != null)
				UIManager.Instance.Message(SYSTEM_STRING.ERROR, SYSTEM_STRING.NOT_ENOUGH_CARD_SLOT, MSG_BOX_TYPE.OK);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Drops a mail the server took (its contents already joined the account with the answer).
	/// A card from the mailbox screen is then shown; the mailbox popup shows none over itself.
	/// </summary>
	public void TakeMessage(long idx, bool isPopup = false)
	{
		Message_listData msg = _GetMessage(idx);
		m_takenMessages.Remove(idx);
		if (msg == null)
			return;

		m_messages.Remove(msg);

		if (!isPopup && msg.card != null)
		{
			CardBase card = GetCard(msg.card.db_idx);
			if (card != null && UIManager.Instance != null)
				_ShowCard(msg.y_nick, card);
		}
	}

	/// <summary>
	/// Drops every mail the server's last take answer named.
	/// </summary>
	public void TakeAllMessage()
	{
		m_messages.RemoveAll(rhs => m_takenMessages.Contains(rhs.idx));
		m_takenMessages.Clear();
	}

	/// <summary>
	/// A card mail shows its card; any other mail its detail.
	/// </summary>
	public void ShowMessage(long idx, bool isPopup = false)
	{
		Message_listData msg = _GetMessage(idx);
		if (msg == null || UIManager.Instance == null)
			return;

		if (_IsCardMessage(msg))
		{
			CardBase card = msg.card != null ? new CardBase(msg.card) : new CardBase(msg.kind);
			_ShowCard(msg.y_nick, card);
		}
		else
		{
			UIPopupAncDetail detail = UIManager.Instance.GetPopupUI<UIPopupAncDetail>();
			if (detail != null)
				detail.Set(idx);
		}
	}

	void _ShowCard(string title, CardBase card)
	{
		UIPopupGetMailCard popup = UIManager.Instance.GetPopupUI<UIPopupGetMailCard>();
		if (popup == null)
			return;
		popup.OpenUI();
		popup.SetCardList(title, new CardBase[] { card });
	}

	#endregion
}
