using UnityEngine;

/// <summary>
/// Helpers shared by the screens: table texts and names, card kinds, scenes and battle music.
/// </summary>
public static class UIUtil
{
	/// <summary>
	/// What a reward or mail id stands for, decided by the table that holds the id.
	/// </summary>
	public enum CATEGORY
	{
		LRIG,
		SIGN,
		ARTS,
		SPELL,
		ITEM,
		NOTIFICANTION,
	}

	static bool s_isPlayBattleSound = false;

	/// <summary>
	/// The text of a String table row; an empty string when the row is missing.
	/// </summary>
	public static string GetText(SYSTEM_STRING id)
	{
		String_Data_Param param = SelectorDB.Instance.GetParam<String_Data_Param>((int)id);
		if (param == null)
		{
			Debug.LogWarning("Can't found String - " + id);
			return string.Empty;
		}
		return param.text_tw;
	}

	public static string GetText(SYSTEM_STRING id, params object[] args)
	{
		return string.Format(GetText(id), args);
	}

	/// <summary>
	/// The name of what a mail or reward id gives: an item's name, or a card's.
	/// </summary>
	public static string GetItemName(int kind)
	{
		Item_Data_Param item = SelectorDB.Instance.GetParam<Item_Data_Param>(kind);
		return item != null ? item.name_tw : new CardBase(kind).Name;
	}

	/// <summary>
	/// A card id's type from its table row: CardUnit rows are LRIG or SIGN, CardSpell rows ARTS or
	/// SPELL, by their card_type column. UNKNOWN for any other id.
	/// </summary>
	public static CARD_TYPE GetCardType(int cardID)
	{
		CardUnit_Data_Param unit = SelectorDB.Instance.GetParam<CardUnit_Data_Param>(cardID);
		if (unit != null)
			return unit.card_type == "LRIG" ? CARD_TYPE.RULIGU : CARD_TYPE.SHIGUNI;

		CardSpell_Data_Param spell = SelectorDB.Instance.GetParam<CardSpell_Data_Param>(cardID);
		if (spell != null)
			return spell.card_type == "ARTS" ? CARD_TYPE.ARTS : CARD_TYPE.SPELL;

		return CARD_TYPE.UNKNOWN;
	}

	public static CATEGORY GetCategory(int kind)
	{
		if (SelectorDB.Instance.GetParam<Item_Data_Param>(kind) != null)
			return CATEGORY.ITEM;

		switch (GetCardType(kind))
		{
			case CARD_TYPE.RULIGU:
				return CATEGORY.LRIG;
			case CARD_TYPE.SHIGUNI:
				return CATEGORY.SIGN;
			case CARD_TYPE.ARTS:
				return CATEGORY.ARTS;
			case CARD_TYPE.SPELL:
				return CATEGORY.SPELL;
		}
		return CATEGORY.NOTIFICANTION;
	}

	public static string CardTypeToString(CARD_TYPE type)
	{
		switch (type)
		{
			case CARD_TYPE.RULIGU:
				return GetText(SYSTEM_STRING.LRIG);
			case CARD_TYPE.SHIGUNI:
				return GetText(SYSTEM_STRING.SIGN);
			case CARD_TYPE.ARTS:
				return GetText(SYSTEM_STRING.ARTS);
			case CARD_TYPE.SPELL:
				return GetText(SYSTEM_STRING.SPELL);
		}
		return string.Empty;
	}

	/// <summary>
	/// The sort id of a card type: CARD_SORT's RULIGU..SPELL run (14-17) in CARD_TYPE order.
	/// </summary>
	public static int GetTypeToSortID(CARD_TYPE type)
	{
		if (type < CARD_TYPE.RULIGU || type > CARD_TYPE.SPELL)
			return (int)CARD_SORT.NONE;
		return (int)CARD_SORT.RULIGU + (int)type;
	}

	/// <summary>
	/// The device folder of the bundles, as ResourceMng names it.
	/// </summary>
	public static string GetDeviceType()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXEditor)
		{
			return "iphone";
		}
		return "android";
	}

	/// <summary>
	/// The three labels of a mission's progress: [0] the mission kind's text (String table,
	/// formatted with param0, cur and target), [1] cur, [2] target.
	/// </summary>
	public static string[] GetMissionTargetString(MISSION_TYPE type, int param0, int cur, int target)
	{
		SYSTEM_STRING text = SYSTEM_STRING.MS_PROGRESS;
		bool hasParam = param0 != 0;

		switch (type)
		{
			case MISSION_TYPE.BATTLE_WIN: text = SYSTEM_STRING.MS_BATTLE_WIN; break;
			case MISSION_TYPE.CLEAR_STORY: text = hasParam ? SYSTEM_STRING.MS_CLEAR_STORY2 : SYSTEM_STRING.MS_CLEAR_STORY1; break;
			case MISSION_TYPE.CLEAR_STORY_CLEARED: text = SYSTEM_STRING.MS_CLEAR_STORY_CLEARED; break;
			case MISSION_TYPE.CLEAR_DAILY_DUNGEON: text = SYSTEM_STRING.MS_CLEAR_DAILY_DUNGEON; break;
			case MISSION_TYPE.MUGEN_BATTLE_WIN:
				// Five texts, one for each streak length 1..5.
				text = SYSTEM_STRING.MS_MUGEN_BATTLE_WIN1 + Mathf.Clamp(param0 - 1, 0, 4);
				break;
			case MISSION_TYPE.GET_CARD: text = SYSTEM_STRING.MS_GET_CARD; break;
			case MISSION_TYPE.BUY_CARD: text = hasParam ? SYSTEM_STRING.MS_BUY_CARD_2 : SYSTEM_STRING.MS_BUY_CARD_1; break;
			case MISSION_TYPE.LEVEL_UP: text = hasParam ? SYSTEM_STRING.MS_LEVEL_UP_2 : SYSTEM_STRING.MS_LEVEL_UP_1; break;
			case MISSION_TYPE.COLLECT_CURRENCY: text = SYSTEM_STRING.MS_COLLECT_CURRENCY; break;
			case MISSION_TYPE.COLLECT_SELECTOR_POINT: text = hasParam ? SYSTEM_STRING.MS_COLLECT_SELECTOR_POINT_2 : SYSTEM_STRING.MS_COLLECT_SELECTOR_POINT_1; break;
			case MISSION_TYPE.COLLECT_WIXOS_MEDAL: text = hasParam ? SYSTEM_STRING.MS_COLLECT_WIXOS_MEDAL_2 : SYSTEM_STRING.MS_COLLECT_WIXOS_MEDAL_1; break;
			case MISSION_TYPE.CARD_ENCHANT: text = SYSTEM_STRING.MS_CARD_ENCHANT; break;
			case MISSION_TYPE.LRIG_UPGRADE: text = SYSTEM_STRING.MS_LRIG_UPGRADE; break;
			case MISSION_TYPE.LRIG_EVOLUTION: text = SYSTEM_STRING.MS_LRIG_EVOLUTION; break;
			case MISSION_TYPE.SIGN_UPGRADE: text = SYSTEM_STRING.MS_SIGN_UPGRADE; break;
			case MISSION_TYPE.SIGN_UPGRADE_SP: text = SYSTEM_STRING.MS_SIGN_UPGRADE_SP; break;
			case MISSION_TYPE.SIGN_REBIRTH: text = SYSTEM_STRING.MS_SIGN_REBIRTH; break;
			case MISSION_TYPE.ARTS_UPGRADE: text = SYSTEM_STRING.MS_ARTS_UPGRADE; break;
			case MISSION_TYPE.SPELL_UPGRADE: text = SYSTEM_STRING.MS_SPELL_UPGRADE; break;
			case MISSION_TYPE.EXTEND_SLOT: text = SYSTEM_STRING.MS_EXTEND_SLOT; break;
			case MISSION_TYPE.EXTEND_DECK_SLOT: text = SYSTEM_STRING.MS_EXTEND_DECK_SLOT; break;
			case MISSION_TYPE.EXTEND_CARD_SLOT: text = SYSTEM_STRING.MS_EXTEND_CARD_SLOT; break;
			case MISSION_TYPE.NEW_DECK: text = SYSTEM_STRING.MS_NEW_DECK; break;
			case MISSION_TYPE.GET_LOGIN_BONUS: text = SYSTEM_STRING.MS_GET_LOGIN_BONUS; break;
		}

		return new string[] { GetText(text, param0, cur, target), cur.ToString(), target.ToString() };
	}

	/// <summary>
	/// Back to the lobby at normal speed (a battle may have left the game sped up). flag is kept for
	/// the callers; the lobby always opens on its first screen.
	/// </summary>
	public static void GoLobbyScene(bool flag = false)
	{
		Time.timeScale = 1f;
		Application.LoadLevel("LobbyScene");
	}

	/// <summary>
	/// Starts a battle of that type and stage: the stage's AI against the current deck (SetAIDeck);
	/// then the InGameScene. False, staying here, when a row is missing.
	/// </summary>
	public static bool GoBattleScene(BATTLE_TYPE type, int stageIdx)
	{
		InGameData data = SelectorData.InGameData;
		DeckInfo deck = SelectorData.MyData.GetCurDeck();
		if (deck == null || SelectorData.MyData.GetCard(deck._ruliguIdx) == null || !SetAIDeck(type, stageIdx))
			return false;

		data._BattleType = type;
		data._StageIdx = stageIdx;
		data._Lrig = SelectorData.MyData.GetCard(deck._ruliguIdx);
		Application.LoadLevel("InGameScene");
		return true;
	}

	/// <summary>
	/// The stage's AI (Stages, or TAC_Stages for time attack) with its LRIG and full deck from the
	/// AIDecks row of that AI, for a battle's start and its retry. A tutorial needs no stage. False
	/// when a row is missing.
	/// </summary>
	public static bool SetAIDeck(BATTLE_TYPE type, int stageIdx)
	{
		InGameData data = SelectorData.InGameData;
		data._AIDeckList.Clear();
		data._AIFieldList.Clear();
		if (type != BATTLE_TYPE.TUTORIAL_A && type != BATTLE_TYPE.TUTORIAL_B)
		{
			int ai = -1;
			if (type == BATTLE_TYPE.TIMEATTACK)
			{
				TAC_Stages_Data_Param stage = SelectorDB.Instance.GetParam<TAC_Stages_Data_Param>(stageIdx);
				if (stage != null)
					ai = stage.AI;
			}
			else
			{
				Stages_Data_Param stage = SelectorDB.Instance.GetParam<Stages_Data_Param>(stageIdx);
				if (stage != null)
					ai = stage.AI;
			}
			AIDecks_Data_Param aiDeck = SelectorDB.Instance.GetParam<AIDecks_Data_Param>(ai);
			data._AIData = SelectorDB.Instance.GetParam<AI_Data_Param>(ai);
			if (aiDeck == null || data._AIData == null)
				return false;

			data._AILrig = new CardBase(aiDeck.lrig);
			foreach (int cardID in aiDeck.cards)
				data._AIDeckList.Add(new CardBase(cardID));
		}
		return true;
	}

	/// <summary>
	/// The battle music of a battle type: tournament battles and time attack have their own.
	/// </summary>
	public static void PlayBattleSound(BATTLE_TYPE type)
	{
		string music;
		switch (type)
		{
			case BATTLE_TYPE.PRELIMINARY:
			case BATTLE_TYPE.FINAL:
				music = "bgm_011";
				break;
			case BATTLE_TYPE.TIMEATTACK:
				music = "bgm_012";
				break;
			default:
				music = "bgm_010";
				break;
		}
		AudioController.PlayMusic(music);
		s_isPlayBattleSound = true;
	}

	public static void StopBattleSound()
	{
		AudioController.StopMusic();
		s_isPlayBattleSound = false;
	}

	public static bool IsPlayBattleSound()
	{
		return s_isPlayBattleSound;
	}

	/// <summary>
	/// A first-in script step takes the cards it handed out for the lesson back: param lists their
	/// card ids, separated by ','.
	/// </summary>
	public static void RemoveFirstInCard(string param)
	{
		if (string.IsNullOrEmpty(param))
			return;

		foreach (string id in param.Split(','))
		{
			int cardID;
			if (int.TryParse(id.Trim(), out cardID))
				SelectorData.MyData.RemoveCardByID(cardID);
		}
	}

	/// <summary>
	/// "x,y" or "x,y,z" to a vector (z 0 when left out).
	/// </summary>
	public static Vector3 StringToVector(string s)
	{
		string[] values = s.Split(',');
		Vector3 v = Vector3.zero;
		for (int i = 0; i < values.Length && i < 3; i++)
			v[i] = float.Parse(values[i].Trim(), System.Globalization.CultureInfo.InvariantCulture);
		return v;
	}
}
