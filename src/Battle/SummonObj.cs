using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// _MAIN_* are the two Lrigs, _SUMMON_* the signi. L is the player's side, R the AI's.
	/// </summary>
	public enum eSummonType
	{
		_MAIN_L,
		_MAIN_R,
		_SUMMON_L,
		_SUMMON_R,
	}

	public enum eSummonState
	{
		_IDLE = 0,
		_MOVE,
		_ATTACK,
		_WAIT,		// the player's Lrig before setLrigWakeUp
		_DEAD,
	}

	/// <summary>
	/// A unit on a line. Its stats come from the Units row of its card id; it walks toward the other
	/// side, fights what comes into range and leaves the battle at 0 HP.
	/// </summary>
	public class SummonObj
	{
		/// <summary>
		/// Distance between two lines on the field; line 3 sits at y = 0.
		/// </summary>
		public const float LINE_GAP = 50f;

		CardBase			_Card;
		Units_Data_Param	_Param;
		eSummonType			_Type;
		eSummonState		_State = eSummonState._IDLE;
		int					_nLine = -1;

		GameObject			_Obj;
		UILabel				_lbHp;
		GameObject			_MapIcon;

		float _fHp, _fMaxHp, _fAtt, _fDef, _fAsp, _fAtkRange, _fColRange, _fRecRange, _fSpeed, _fWPRegen;
		float _fTargetX;
		float _fAttackTime;
		bool _bOverlaped;

		// Bonuses: the unit's own skill, the main unit's aura and timed spell buffs (see Buff).
		Skill_Data_Param _Skill;
		float _fSkillAtt, _fSkillDef, _fAuraAtt, _fAuraDef, _fBuffAtt, _fBuffDef;

		bool _bSpellOver;

		bool IsMain { get { return _Type == eSummonType._MAIN_L || _Type == eSummonType._MAIN_R; } }
		bool IsLeft { get { return _Type == eSummonType._MAIN_L || _Type == eSummonType._SUMMON_L; } }

		/// <summary>
		/// nSuffix only makes the object's name unique (IngameManager passes the AI deck size, 0 for main
		/// units).
		/// </summary>
		public void CreateUnit( CardBase card, eSummonType type, int nSuffix )
		{
			_Card = card;
			_Type = type;
			_Param = SelectorDB.Instance.GetParam<Units_Data_Param>( card._idx );
			if( _Param == null )
				SelectorLog.Instance.DebugErrorLog( "Invalid Unit Index(" + card._idx + ")" );

			int nGrow = Mathf.Max( 0, card._level - 1 );
			if( _Param != null )
			{
				_fMaxHp = _Param.max_health + _Param.health_grow * nGrow;
				_fAtt = _Param.atk_power + _Param.atk_grow * nGrow;
				_fDef = _Param.defense + _Param.def_grow * nGrow;
				_fAsp = _Param.asp;
				_fAtkRange = _Param.atk_range;
				_fColRange = _Param.col_range;
				_fRecRange = _Param.rec_range;
				_fSpeed = _Param.move_spd;
				_fWPRegen = _Param.wp_regen;
			}
			_fHp = _fMaxHp;

			// The player's Lrig waits for the battle start; every other unit is ready at once.
			_State = ( type == eSummonType._MAIN_L ) ? eSummonState._WAIT : eSummonState._IDLE;

			// A summoned signi charges its side's arts by the card's wp_charge.
			if( !IsMain )
			{
				CardUnit_Data_Param unitCard = SelectorDB.Instance.GetParam<CardUnit_Data_Param>( card._idx );
				if( unitCard != null )
				{
					if( IsLeft )
						SelectorData.InGameData._fCurrentArts += unitCard.wp_charge;
					else
						SelectorData.InGameData._fEnemyArts += unitCard.wp_charge;
				}
			}

			_Obj = new GameObject( type.ToString().TrimStart( '_' ) + "_" + getUnitName() + "_" + nSuffix );
			Transform field = UIBackground.GetField();
			if( field != null )
				_Obj.transform.parent = field;
			_Obj.transform.localPosition = Vector3.zero;
			_Obj.transform.localScale = Vector3.one;

			UITexture tex = _Obj.AddComponent<UITexture>();
			if( _Param != null )
				tex.mainTexture = UnitLoader.Instance.LoadUnitIcon( _Param.icon_id );

			// The attack range is shown as a circle under the unit.
			GameObject range = new GameObject( "Range" );
			range.transform.parent = _Obj.transform;
			range.transform.localPosition = Vector3.zero;
			CircleLine circle = range.AddComponent<CircleLine>();
			circle._Circle = range.AddComponent<UITexture>();
			circle.setCircle( _fAtkRange * 2f, IsLeft ? new Color( 0.3f, 0.6f, 1f, 0.4f ) : new Color( 1f, 0.3f, 0.3f, 0.4f ) );

			// The weapon effect shows while the unit's skeleton shows its "Weapon" slot.
			GameObject weapon = new GameObject( "Weapon" );
			weapon.transform.parent = _Obj.transform;
			weapon.transform.localPosition = Vector3.zero;
			BattleEffect effect = weapon.AddComponent<BattleEffect>();
			effect.master_obj = _Obj;
			effect.effect_obj = new GameObject( "Effect" );
			effect.effect_obj.transform.parent = weapon.transform;
			_Obj.AddComponent<SkeletonRenderer>();
			effect.sk_Utility = _Obj.AddComponent<SkeletonUtility>();

			UnitLoader.Instance.AddUnitObject( _Obj );
		}

		public void CreateHpIcon( eSummonType type )
		{
			GameObject hp = new GameObject( "Hp" );
			hp.transform.parent = _Obj.transform;
			hp.transform.localPosition = new Vector3( 0f, 40f, 0f );
			_lbHp = hp.AddComponent<UILabel>();
			_lbHp.color = ( type == eSummonType._MAIN_L || type == eSummonType._SUMMON_L ) ? Color.green : Color.red;
			UpdateHp();
		}

		/// <summary>
		/// A marker on the mini map, placed by the unit's share of the field length.
		/// </summary>
		public void CreateMapIcon()
		{
			Transform map = UIBackground.GetMap();
			if( map == null )
				return;

			_MapIcon = new GameObject( "Map_" + _Obj.name );
			_MapIcon.transform.parent = map;
			_MapIcon.transform.localScale = Vector3.one;
			UISprite spr = _MapIcon.AddComponent<UISprite>();
			spr.spriteName = IsMain ? ( IsLeft ? "map_lrig_l" : "map_lrig_r" ) : ( IsLeft ? "map_unit_l" : "map_unit_r" );
			UpdateMapIcon();
		}

		/// <summary>
		/// The unit's passive skill. A summoned signi applies its BUFF to itself; a main unit spreads
		/// it to its side through ActiveAura.
		/// </summary>
		public void CreateSubSkill( int skillIdx, int skillLevel )
		{
			_Skill = SelectorDB.Instance.GetParam<Skill_Data_Param>( skillIdx );
			if( _Skill == null || IsMain || _Skill.action_type != "BUFF" )
				return;

			_fSkillAtt = _Skill.param_01_set;
			_fSkillDef = _Skill.param_02_set;
		}

		/// <summary>
		/// Gives every signi on the main unit's side the main unit's BUFF skill as an aura.
		/// </summary>
		public void ActiveAura()
		{
			if( _Skill == null || _Skill.action_type != "BUFF" )
				return;

			foreach( SummonObj obj in SelectorData.InGameData.GetUnits( IsLeft ) )
			{
				obj._fAuraAtt = _Skill.param_01_set;
				obj._fAuraDef = _Skill.param_02_set;
			}
		}

		/// <summary>
		/// Puts the unit on a line at x past the target point (main units pass their own position).
		/// </summary>
		public void setLine( eSummonType type, int line, float x, Vector3 target )
		{
			_nLine = line;
			Vector3 pos = new Vector3( target.x + x, ( line - 3 ) * LINE_GAP, 0f );
			_Obj.transform.localPosition = pos;
			_fTargetX = pos.x;
			UpdateMapIcon();
		}

		public void setLrigWakeUp()
		{
			if( _State == eSummonState._WAIT )
				_State = eSummonState._IDLE;
		}

		public void MoveTo( float x )
		{
			_fTargetX = x;
			if( _State == eSummonState._IDLE || _State == eSummonState._MOVE )
				_State = eSummonState._MOVE;
		}

		/// <summary>
		/// One frame of the unit: heal or attack what is in range, otherwise walk.
		/// </summary>
		public void Move()
		{
			if( _Obj == null || _State == eSummonState._DEAD || _State == eSummonState._WAIT )
				return;

			float dt = Time.deltaTime;
			_fAttackTime -= dt;

			SummonObj target = null;
			if( _Card.AtkType == UNIT_CLASS.HEAL )
				target = FindWounded();

			if( target == null )
				target = FindTarget();

			if( target != null )
			{
				_State = eSummonState._ATTACK;
				if( _fAttackTime <= 0f )
				{
					if( target.IsLeft == IsLeft )
						target.Heal( getAtt() );
					else
						target.Damage( getAtt() );

					// asp is the time between two attacks; a missing value means one a second.
					_fAttackTime = _fAsp > 0f ? _fAsp : 1f;
				}
				return;
			}

			if( _State == eSummonState._ATTACK )
				_State = eSummonState._IDLE;

			_bOverlaped = IsBlocked();
			if( _bOverlaped )
			{
				_State = eSummonState._IDLE;
				return;
			}

			// The player's signi head for the AI's main unit on their own; the AI's get MoveTo(0)
			// from IngameManager.
			if( _State == eSummonState._IDLE && _Type == eSummonType._SUMMON_L && SelectorData.InGameData._MainEnemy != null )
				MoveTo( SelectorData.InGameData._MainEnemy.getLocalPosition().x );

			if( _State == eSummonState._MOVE )
			{
				Vector3 pos = _Obj.transform.localPosition;
				pos.x = Mathf.MoveTowards( pos.x, _fTargetX, _fSpeed * dt );
				_Obj.transform.localPosition = pos;
				if( Mathf.Approximately( pos.x, _fTargetX ) )
					_State = eSummonState._IDLE;
				UpdateMapIcon();
			}
		}

		/// <summary>
		/// The nearest living opposing unit or main unit within attack range, by distance along the
		/// field.
		/// </summary>
		SummonObj FindTarget()
		{
			SummonObj best = null;
			float fBest = _fAtkRange;
			InGameData data = SelectorData.InGameData;

			foreach( SummonObj obj in data.GetUnits( !IsLeft ) )
				best = Closer( obj, best, ref fBest );

			return Closer( IsLeft ? data._MainEnemy : data._MainSummon, best, ref fBest );
		}

		SummonObj Closer( SummonObj obj, SummonObj best, ref float fBest )
		{
			if( obj == null || obj._Obj == null || obj._State == eSummonState._DEAD )
				return best;

			float d = Mathf.Abs( obj.getLocalPosition().x - getLocalPosition().x );
			if( d > fBest )
				return best;

			fBest = d;
			return obj;
		}

		/// <summary>
		/// A healer's target: the most hurt ally within recovery range.
		/// </summary>
		SummonObj FindWounded()
		{
			SummonObj best = null;
			float fRatio = 1f;
			InGameData data = SelectorData.InGameData;
			List<SummonObj> allies = new List<SummonObj>( data.GetUnits( IsLeft ) );
			allies.Add( IsLeft ? data._MainSummon : data._MainEnemy );

			foreach( SummonObj obj in allies )
			{
				if( obj == null || obj._Obj == null || obj._State == eSummonState._DEAD || obj._fMaxHp <= 0f )
					continue;
				if( Mathf.Abs( obj.getLocalPosition().x - getLocalPosition().x ) > _fRecRange )
					continue;
				if( obj._fHp / obj._fMaxHp < fRatio )
				{
					fRatio = obj._fHp / obj._fMaxHp;
					best = obj;
				}
			}
			return best;
		}

		/// <summary>
		/// True when a unit of the same side on the same line stands just ahead, closer than the
		/// collision range.
		/// </summary>
		bool IsBlocked()
		{
			float fDir = IsLeft ? 1f : -1f;
			foreach( SummonObj obj in SelectorData.InGameData.GetUnits( IsLeft ) )
			{
				if( obj == this || obj._Obj == null || obj._nLine != _nLine || obj._State == eSummonState._DEAD )
					continue;
				float d = ( obj.getLocalPosition().x - getLocalPosition().x ) * fDir;
				if( d > 0f && d < _fColRange && obj._State != eSummonState._MOVE )
					return true;
			}
			return false;
		}

		/// <summary>
		/// An attack: its power less this unit's defence, at least 1.
		/// </summary>
		public void Damage( float fAtt )
		{
			LoseHp( Mathf.Max( 1f, fAtt - getDef() ) );
		}

		/// <summary>
		/// Spell damage (DD) ignores defence.
		/// </summary>
		public void LoseHp( float fDamage )
		{
			if( _State == eSummonState._DEAD )
				return;

			_fHp -= fDamage;
			if( _fHp <= 0f )
			{
				_fHp = 0f;
				_State = eSummonState._DEAD;

				if( _Type == eSummonType._SUMMON_R )
				{
					KilledUnitData kill = new KilledUnitData();
					kill._Idx = _Card._idx;
					kill._Level = _Card._level;
					SelectorData.InGameData._UnitKillList.Add( kill );
				}
			}
			UpdateHp();
		}

		public void Heal( float fValue )
		{
			if( _State == eSummonState._DEAD )
				return;
			_fHp = Mathf.Min( _fMaxHp, _fHp + fValue );
			UpdateHp();
		}

		public void AddBuff( float fAtt, float fDef )
		{
			_fBuffAtt += fAtt;
			_fBuffDef += fDef;
		}

		/// <summary>
		/// Removes the fallen signi of a list, freeing their lines. Called after every unit has moved
		/// (Buff.LateUpdate), so no list is changed while IngameManager walks it.
		/// </summary>
		public static void ReleaseFallen( List<SummonObj> units )
		{
			for( int i = units.Count - 1; i >= 0; --i )
			{
				if( units[i]._State != eSummonState._DEAD )
					continue;
				SummonObj obj = units[i];
				units.RemoveAt( i );
				obj.Destroy();
			}
		}

		/// <summary>
		/// Frees the line and the objects. The unit stays in its list; the caller empties the list.
		/// </summary>
		public void Destroy()
		{
			if( _nLine >= 0 )
			{
				SelectorData.InGameData.GetLines( IsLeft )[_nLine] = false;
				_nLine = -1;
			}

			if( _Obj != null )
				Object.Destroy( _Obj );
			if( _MapIcon != null )
				Object.Destroy( _MapIcon );
			_Obj = null;
			_MapIcon = null;
		}

		void UpdateHp()
		{
			if( _lbHp != null )
				_lbHp.text = Mathf.CeilToInt( _fHp ) + "/" + Mathf.CeilToInt( _fMaxHp );
		}

		void UpdateMapIcon()
		{
			Transform map = UIBackground.GetMap();
			if( _MapIcon == null || _Obj == null || map == null || SelectorData.InGameData._fMaxDistance <= 0f )
				return;

			float fWidth = UIBackground.GetMapWidth();
			Vector3 pos = _Obj.transform.localPosition;
			_MapIcon.transform.localPosition = new Vector3( pos.x / SelectorData.InGameData._fMaxDistance * fWidth, pos.y / LINE_GAP * 4f, 0f );
		}

		public void setSpellOver( string elemental, bool bOver )
		{
			// The spell's element only tints its effect, which the spell itself shows (Spell_Common).
			_bSpellOver = bOver;
		}

		public bool getSpellOver() { return _bSpellOver; }
		public int getState() { return (int)_State; }
		public float getWPRegen() { return _fWPRegen; }
		public CardBase getCardBase() { return _Card; }
		public GameObject getObj() { return _Obj; }
		public bool getOverlaped() { return _bOverlaped; }
		public string getUnitName() { return _Param != null ? _Param.name : _Card._idx.ToString(); }
		public float getHp() { return _fHp; }
		public float getAtt() { return _fAtt + _fSkillAtt + _fAuraAtt + _fBuffAtt; }
		public float getDef() { return _fDef + _fSkillDef + _fAuraDef + _fBuffDef; }
		public int getLine() { return _nLine; }
		public UNIT_CLASS getAttackType() { return _Card.AtkType; }

		public Vector3 getLocalPosition()
		{
			return _Obj != null ? _Obj.transform.localPosition : Vector3.zero;
		}

		/// <summary>
		/// The position on the field (the units' parent), which is what spells and the AI sort by.
		/// </summary>
		public Vector3 getPosition()
		{
			return getLocalPosition();
		}
	}
}
