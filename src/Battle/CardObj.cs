using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// A card in the hand (signi and spells) or in the arts panel. Its object sits in a slot of its
	/// panel; pressed and dragged up onto the field it is played when mana (signi, spell) or arts
	/// (arts, ARTS_UNIT per cost) suffice. The AI's spells use it without an object.
	/// </summary>
	public class CardObj
	{
		public const float ARTS_UNIT = 10000f;
		public const float SLOT_X0 = -240f;
		public const float SLOT_GAP = 120f;
		/// <summary>
		/// A card dragged at least this far up is over the field; every further LINE_DRAG picks the
		/// next line (0 to 6).
		/// </summary>
		public const float PLAY_HEIGHT = 150f;
		public const float LINE_DRAG = 40f;
		const float DEFAULT_SPEED = 800f;
		const float EFFECT_TIME = 1f;

		static int s_nSummon;

		CardBase				_Card;
		bool					_bArts;
		CardUnit_Data_Param		_UnitParam;
		CardSpell_Data_Param	_SpellParam;

		GameObject	_Obj;
		UISprite	_sprFrame;
		UILabel		_lbName;
		UILabel		_lbCost;
		GameObject	_Fortune;
		GameObject	_Preview;

		eCardState	_State = eCardState._INIT;
		int			_nSlot = -1;
		int			_nTouch;
		bool		_bReady = true;
		bool		_bCharged;
		float		_fSpeed = DEFAULT_SPEED;
		Vector2		_v2Drag;

		public void CreateCard( bool isArts, CardBase card )
		{
			_Card = card;
			_bArts = isArts;
			if( card._cardType == CARD_TYPE.SHIGUNI )
				_UnitParam = SelectorDB.Instance.GetParam<CardUnit_Data_Param>( card._idx );
			else
				_SpellParam = SelectorDB.Instance.GetParam<CardSpell_Data_Param>( card._idx );
		}

		/// <summary>
		/// Puts the card in a slot of its panel, making its object on the first call. With bMove it
		/// slides there (a new card comes from the deck side), otherwise it is placed at once.
		/// </summary>
		public void setPosition( bool bMove, int slot )
		{
			_nSlot = slot;
			if( _Obj == null )
				CreateObject();

			_Obj.name = ( _bArts ? "Arts" : "Card" ) + slot;
			if( !bMove )
			{
				_Obj.transform.localPosition = SlotPosition();
				_State = eCardState._STAY;
			}
			else if( _State != eCardState._DRAG && _State != eCardState._TOUCH )
			{
				_State = eCardState._MOVE;
			}
		}

		void CreateObject()
		{
			IngameManager mgr = Object.FindObjectOfType( typeof(IngameManager) ) as IngameManager;
			UIPanel panel = mgr != null ? ( _bArts ? mgr._CardArtsPanel : mgr._CardPanel ) : null;

			_Obj = new GameObject( "Card" );
			if( panel != null )
				_Obj.transform.parent = panel.transform;
			_Obj.transform.localScale = Vector3.one;
			_Obj.transform.localPosition = new Vector3( SLOT_X0 + SLOT_GAP * 6f, 0f, 0f );

			_sprFrame = _Obj.AddComponent<UISprite>();
			_sprFrame.spriteName = "card_" + getCardType();
			_lbName = AddLabel( "Name", new Vector3( 0f, -60f, 0f ), _Card.Name );
			_lbCost = AddLabel( "Cost", new Vector3( -40f, 60f, 0f ), _Card.Cost.ToString() );
			_Fortune = AddLabel( "Fortune", new Vector3( 40f, 60f, 0f ), "ARTS" ).gameObject;
			_Fortune.SetActive( false );

			_Obj.AddComponent<CardTouch>()._Card = this;
		}

		UILabel AddLabel( string name, Vector3 pos, string text )
		{
			GameObject obj = new GameObject( name );
			obj.transform.parent = _Obj.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = pos;
			UILabel lb = obj.AddComponent<UILabel>();
			lb.text = text;
			return lb;
		}

		Vector3 SlotPosition()
		{
			float z = _Obj != null ? _Obj.transform.localPosition.z : 0f;
			return new Vector3( SLOT_X0 + SLOT_GAP * _nSlot, 0f, z );
		}

		public int getPosition() { return _nSlot; }
		public GameObject getTargetObj() { return _Obj; }
		public CardBase getCardBase() { return _Card; }
		public int getIndex() { return _Card._idx; }
		public void setSpeed( float speed ) { _fSpeed = speed; }
		public void setTouchState( int state ) { _nTouch = state; }
		public void setCardReady( bool ready ) { _bReady = ready; }

		public string getCardType()
		{
			if( _Card._cardType == CARD_TYPE.SHIGUNI ) return "sign";
			if( _Card._cardType == CARD_TYPE.ARTS ) return "arts";
			if( _Card._cardType == CARD_TYPE.SPELL ) return "spell";
			return "lrig";
		}

		public string getTargetType() { return _SpellParam != null ? _SpellParam.target_type : ""; }
		public string getAllyType() { return _SpellParam != null ? _SpellParam.ally_type : ""; }
		public string getActionType() { return _SpellParam != null ? _SpellParam.action_type : ""; }

		public string getCardElemental()
		{
			if( _SpellParam != null ) return _SpellParam.elemetal;
			return _UnitParam != null ? _UnitParam.elemetal : "";
		}

		/// <summary>
		/// A card that was held back (a new arts hand) becomes ready once it sits in its slot.
		/// </summary>
		public void CardReady()
		{
			if( !_bReady && CheckInitPosition() )
				_bReady = true;
		}

		/// <summary>
		/// Slides the card toward its slot unless it is held.
		/// </summary>
		public void Move()
		{
			if( _Obj == null || _State == eCardState._TOUCH || _State == eCardState._DRAG )
				return;

			Vector3 target = SlotPosition();
			_Obj.transform.localPosition = Vector3.MoveTowards( _Obj.transform.localPosition, target, _fSpeed * Time.deltaTime );
			if( CheckInitPosition() )
			{
				_State = eCardState._STAY;
				_fSpeed = DEFAULT_SPEED;
			}
		}

		public bool CheckInitPosition()
		{
			if( _Obj == null )
				return true;
			if( _State == eCardState._TOUCH || _State == eCardState._DRAG )
				return false;
			Vector3 pos = _Obj.transform.localPosition;
			Vector3 target = SlotPosition();
			return Mathf.Approximately( pos.x, target.x ) && Mathf.Approximately( pos.y, target.y );
		}

		public bool CheckMove()
		{
			return _Obj != null && _State != eCardState._DRAG && _State != eCardState._TOUCH && !CheckInitPosition();
		}

		/// <summary>
		/// The cost shows white when it can be paid now, red otherwise.
		/// </summary>
		public void CheckActive()
		{
			if( _lbCost != null )
				_lbCost.color = CanPay() ? Color.white : Color.red;
		}

		/// <summary>
		/// Marks a hand card whose arts charge (wp_charge) would make an arts card in the arts panel
		/// payable that is not payable now.
		/// </summary>
		public void CheckFortune()
		{
			if( _Fortune == null )
				return;

			float fCharge = _UnitParam != null ? _UnitParam.wp_charge : ( _SpellParam != null ? _SpellParam.wp_charge : 0f );
			float fArts = SelectorData.InGameData._fCurrentArts;
			bool bFortune = false;
			if( fCharge > 0f )
			{
				foreach( CardObj arts in SelectorData.InGameData._ArtsCard )
				{
					float fNeed = arts._Card.Cost * ARTS_UNIT;
					if( fArts < fNeed && fArts + fCharge >= fNeed )
						bFortune = true;
				}
			}
			if( _Fortune.activeSelf != bFortune )
				_Fortune.SetActive( bFortune );
		}

		public void setColor( Color color )
		{
			if( _sprFrame != null ) _sprFrame.color = color;
			if( _lbName != null ) _lbName.color = color;
		}

		/// <summary>
		/// The active panel's cards are drawn in front (z -10).
		/// </summary>
		public void setOverPosition( bool over )
		{
			if( _Obj == null )
				return;
			Vector3 pos = _Obj.transform.localPosition;
			pos.z = over ? -10f : 0f;
			_Obj.transform.localPosition = pos;
		}

		public void Deselected()
		{
			if( _State == eCardState._TOUCH || _State == eCardState._DRAG )
				_State = eCardState._MOVE;
			DestroyUnit();
		}

		public void InitPositon()
		{
			if( _Obj != null && !CheckInitPosition() )
				_State = eCardState._MOVE;
		}

		bool CanPay()
		{
			InGameData data = SelectorData.InGameData;
			if( _bArts )
				return data._fCurrentArts >= _Card.Cost * ARTS_UNIT;
			return data._fCurrentMana >= _Card.Cost;
		}

		bool CanTouch()
		{
			InGameData data = SelectorData.InGameData;
			return _Obj != null && _nTouch == 0 && _bReady && !data._bGamePause
				&& data._GameState == eGameState._BATTLE && data._bArtsPanel == _bArts;
		}

		/// <summary>
		/// NGUI press on the card's object (CardTouch): a press takes the card, the release plays it
		/// when it is over the field, else it goes back to its slot.
		/// </summary>
		public void OnPress( bool pressed )
		{
			if( pressed )
			{
				if( !CanTouch() )
					return;
				_State = eCardState._TOUCH;
				_v2Drag = Vector2.zero;
				return;
			}

			if( _State != eCardState._TOUCH && _State != eCardState._DRAG )
				return;

			bool bPlayed = _State == eCardState._DRAG && _v2Drag.y >= PLAY_HEIGHT && CanTouch() && CanPay() && Play();
			if( !bPlayed )
				Deselected();
		}

		public void OnDrag( Vector2 delta )
		{
			if( _State != eCardState._TOUCH && _State != eCardState._DRAG )
				return;

			_State = eCardState._DRAG;
			_v2Drag += delta;
			_Obj.transform.localPosition = SlotPosition() + new Vector3( _v2Drag.x, _v2Drag.y, 0f );

			if( _Card._cardType == CARD_TYPE.SHIGUNI )
				ShowPreview();
		}

		int DragLine()
		{
			return Mathf.Clamp( (int)( ( _v2Drag.y - PLAY_HEIGHT ) / LINE_DRAG ), 0, InGameData.LINE_COUNT - 1 );
		}

		/// <summary>
		/// While a signi is held over the field, its unit-to-be shows on the line it would take, with
		/// its attack range.
		/// </summary>
		void ShowPreview()
		{
			int line = _v2Drag.y >= PLAY_HEIGHT ? FreeLine( DragLine() ) : -1;
			if( line < 0 || SelectorData.InGameData._MainSummon == null )
			{
				DestroyUnit();
				return;
			}

			if( _Preview == null )
			{
				_Preview = new GameObject( "Preview_" + _Card._idx );
				Transform field = UIBackground.GetField();
				if( field != null )
					_Preview.transform.parent = field;
				_Preview.transform.localScale = Vector3.one;

				Units_Data_Param unit = SelectorDB.Instance.GetParam<Units_Data_Param>( _Card._idx );
				CircleLine circle = _Preview.AddComponent<CircleLine>();
				circle._Circle = _Preview.AddComponent<UITexture>();
				circle.setCircle( unit != null ? unit.atk_range * 2f : 0f, new Color( 0.3f, 0.6f, 1f, 0.4f ) );
			}

			Vector3 main = SelectorData.InGameData._MainSummon.getLocalPosition();
			_Preview.transform.localPosition = new Vector3( main.x, ( line - 3 ) * SummonObj.LINE_GAP, 0f );
		}

		/// <summary>
		/// Removes the signi's preview unit.
		/// </summary>
		public void DestroyUnit()
		{
			if( _Preview != null )
				Object.Destroy( _Preview );
			_Preview = null;
		}

		/// <summary>
		/// The free line nearest to the wanted one (the nearer below first on a tie), or -1.
		/// </summary>
		static int FreeLine( int nLine )
		{
			bool[] lines = SelectorData.InGameData._LineArray;
			for( int d = 0; d < InGameData.LINE_COUNT; ++d )
			{
				if( nLine - d >= 0 && !lines[nLine - d] ) return nLine - d;
				if( nLine + d < InGameData.LINE_COUNT && !lines[nLine + d] ) return nLine + d;
			}
			return -1;
		}

		/// <summary>
		/// Plays the card: summons the signi or casts the spell/arts, pays for it and takes the card
		/// out of its hand. False when there is no line or no target.
		/// </summary>
		bool Play()
		{
			InGameData data = SelectorData.InGameData;

			if( _Card._cardType == CARD_TYPE.SHIGUNI )
			{
				int line = FreeLine( DragLine() );
				if( line < 0 )
					return false;

				SummonObj unit = new SummonObj();
				unit.CreateUnit( _Card, eSummonType._SUMMON_L, ++s_nSummon );
				unit.setLine( eSummonType._SUMMON_L, line, 0f, data._MainSummon.getLocalPosition() );
				unit.CreateHpIcon( eSummonType._SUMMON_L );
				unit.CreateMapIcon();
				data._LineArray[line] = true;
				data._Summon.Add( unit );
				unit.CreateSubSkill( _Card.SkillIdx, _Card.SkillLevel );
				data._MainSummon.ActiveAura();
			}
			else
			{
				if( _SpellParam == null )
					return false;

				bool bAlly = _SpellParam.ally_type == "ally";
				SummonObj target = PickTarget( bAlly, DragLine() );
				if( target == null )
					return false;

				eSummonType side = bAlly ? eSummonType._SUMMON_L : eSummonType._SUMMON_R;
				if( _SpellParam.target_type == "target" )
				{
					target.setSpellOver( getCardElemental(), true );
					ActiveSpell( getIndex(), side, Vector3.zero );
				}
				else
				{
					Vector3 pos = target.getPosition();
					ActiveSpell( getIndex(), side, new Vector3( pos.x, pos.y, 0f ) );
				}
			}

			if( _bArts )
				data._fCurrentArts -= _Card.Cost * ARTS_UNIT;
			else
				data._fCurrentMana -= _Card.Cost;

			( _bArts ? data._ArtsCard : data._Card ).Remove( this );
			Destroy();
			return true;
		}

		/// <summary>
		/// The player's target on that side: the unit on the line nearest the one the card was
		/// dropped on, the front one on a tie; the main unit when the side has no signi.
		/// </summary>
		static SummonObj PickTarget( bool bAlly, int nLine )
		{
			InGameData data = SelectorData.InGameData;
			SummonObj best = null;
			foreach( SummonObj obj in data.GetUnits( bAlly ) )
			{
				if( obj.getObj() == null || obj.getState() == (int)eSummonState._DEAD )
					continue;
				if( best == null )
				{
					best = obj;
					continue;
				}
				int d = Mathf.Abs( obj.getLine() - nLine ), dBest = Mathf.Abs( best.getLine() - nLine );
				float x = obj.getPosition().x, xBest = best.getPosition().x;
				if( d < dBest || ( d == dBest && ( bAlly ? x > xBest : x < xBest ) ) )
					best = obj;
			}
			if( best != null )
				return best;

			SummonObj main = bAlly ? data._MainSummon : data._MainEnemy;
			return ( main != null && main.getObj() != null ) ? main : null;
		}

		/// <summary>
		/// Casts the spell of that card id on one side: a "target" spell on the units marked with
		/// setSpellOver, an area spell on every unit within its range of pos. DD takes param_01 HP,
		/// BUFF adds param_01 attack and param_02 defence for its duration, HEAL gives param_01 HP.
		/// The caster's side gets the card's arts charge once.
		/// </summary>
		public void ActiveSpell( int index, eSummonType side, Vector3 pos )
		{
			CardSpell_Data_Param spell = SelectorDB.Instance.GetParam<CardSpell_Data_Param>( index );
			if( spell == null )
				spell = _SpellParam;
			if( spell == null )
				return;

			InGameData data = SelectorData.InGameData;
			bool bLeft = side == eSummonType._SUMMON_L || side == eSummonType._MAIN_L;
			List<SummonObj> units = new List<SummonObj>( data.GetUnits( bLeft ) );
			units.Add( bLeft ? data._MainSummon : data._MainEnemy );

			List<SummonObj> hits = new List<SummonObj>();
			foreach( SummonObj obj in units )
			{
				if( obj == null || obj.getObj() == null || obj.getState() == (int)eSummonState._DEAD )
					continue;
				bool bHit = spell.target_type == "target" ? obj.getSpellOver() : Mathf.Abs( obj.getPosition().x - pos.x ) <= spell.range;
				obj.setSpellOver( null, false );
				if( bHit )
					hits.Add( obj );
			}

			foreach( SummonObj obj in hits )
			{
				if( spell.action_type == "DD" )
					obj.LoseHp( spell.param_01_set );
				else if( spell.action_type == "BUFF" && data._Buff != null )
					data._Buff.Add( obj, spell.param_01_set, spell.param_02_set, spell.duration );
				else if( spell.action_type == "HEAL" )
					obj.Heal( spell.param_01_set );
			}

			Spell_Common.Create( spell.name, spell.hit_fx, hits.Count > 0 ? hits[0].getPosition() : pos, EFFECT_TIME );

			if( !_bCharged )
			{
				_bCharged = true;
				bool bCasterLeft = ( spell.ally_type == "ally" ) == bLeft;
				if( bCasterLeft )
					data._fCurrentArts += spell.wp_charge;
				else
					data._fEnemyArts += spell.wp_charge;
			}
		}

		public void Destroy()
		{
			DestroyUnit();
			if( _Obj != null )
				Object.Destroy( _Obj );
			_Obj = null;
		}
	}
}
