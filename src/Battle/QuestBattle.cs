using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The tutorial battle ("Prefabs/QuestBattle"). IngameManager hands it the battle's panels and
	/// pointers; it switches the card panels as IngameManager does and points out the summon zone
	/// for the hand and the gauges for the arts.
	/// </summary>
	public class QuestBattle : MonoBehaviour
	{
		public SummonZone	_SummonZoneObj;
		public ChargeWP		_ChargeObj;
		public ZoneEffect	_ZoneEff;
		public Result		_ResultObj;

		public GameObject	_BaseCardObj;
		public GameObject	_ArtsCardObj;
		public UIPanel		_CardPanel;
		public UIPanel		_CardArtsPanel;

		void Start()
		{
			ActiveCards();
		}

		public void ActiveArts()
		{
			SetPanel( true );
			Guide( false );
		}

		public void ActiveCards()
		{
			SetPanel( false );
			Guide( true );
		}

		void SetPanel( bool bArts )
		{
			SelectorData.InGameData._bArtsPanel = bArts;
			SetState( _BaseCardObj, bArts ? 2 : 1 );
			SetState( _ArtsCardObj, bArts ? 1 : 2 );
			if( _CardPanel != null && _CardArtsPanel != null )
			{
				_CardPanel.depth = bArts ? 21 : 22;
				_CardArtsPanel.depth = bArts ? 22 : 21;
			}
		}

		static void SetState( GameObject obj, int state )
		{
			Animator ani = obj != null ? obj.GetComponent<Animator>() : null;
			if( ani != null )
				ani.SetInteger( "State", state );
		}

		void Guide( bool bZone )
		{
			if( _SummonZoneObj != null ) _SummonZoneObj.Show( bZone );
			if( _ZoneEff != null ) _ZoneEff.Show( bZone );
			if( _ChargeObj != null ) _ChargeObj.Show( !bZone );
		}
	}
}
