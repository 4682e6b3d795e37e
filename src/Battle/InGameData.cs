using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// The battle's state, shared by IngameManager and the battle parts through SelectorData.InGameData.
/// It lives across scene loads, so every list is emptied by IngameManager.InitUnit rather than
/// recreated.
/// </summary>
public class InGameData
{
	/// <summary>
	/// Number of lines per side; line 3 belongs to the main unit.
	/// </summary>
	public const int LINE_COUNT = 7;

	/// <summary>
	/// The mana gauge's top. Regeneration stops at or above it.
	/// </summary>
	public const int MAX_MANA = 100;

	public BATTLE_TYPE		_BattleType = BATTLE_TYPE.UNKNOWN;
	public int				_StageIdx;
	public eGameState		_GameState = eGameState._READYBATTLE;
	public bool				_bGameTutorial;
	public bool				_bGamePause;
	public bool				_bIsGameWin;
	public bool				_bArtsPanel;

	public AI_Data_Param	_AIData;
	public CardBase			_AILrig;
	public List<CardBase>	_AIDeckList = new List<CardBase>();
	public List<CardBase>	_AIFieldList = new List<CardBase>();

	public CardBase			_Lrig;
	public List<CardBase>	_CardList = new List<CardBase>();
	public List<CardBase>	_ArtsCardList = new List<CardBase>();
	public List<CardObj>	_Card = new List<CardObj>();
	public List<CardObj>	_ArtsCard = new List<CardObj>();

	public SummonObj		_MainSummon;
	public SummonObj		_MainEnemy;
	public List<SummonObj>	_Summon = new List<SummonObj>();
	public List<SummonObj>	_Enemy = new List<SummonObj>();
	public bool[]			_LineArray = new bool[LINE_COUNT];
	public bool[]			_EnemyArray = new bool[LINE_COUNT];
	public List<KilledUnitData> _UnitKillList = new List<KilledUnitData>();

	public Buff				_Buff;

	public float			_fCurrentMana;
	public float			_fCurrentArts;
	public float			_fRemainArts;
	public float			_fEnemyMana;
	public float			_fEnemyArts;
	public int				_nMaxMana = MAX_MANA;

	public float			_fMaxDistance;
	public float			_fCurrentDistance;
	public float			_fLocalTime;

	/// <summary>
	/// The units and the line flags of one side.
	/// </summary>
	public List<SummonObj> GetUnits( bool bLeft )
	{
		return bLeft ? _Summon : _Enemy;
	}

	public bool[] GetLines( bool bLeft )
	{
		return bLeft ? _LineArray : _EnemyArray;
	}
}
