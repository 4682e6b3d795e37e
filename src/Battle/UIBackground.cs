using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// The battle field: the stage's background picture, the transform the units stand under and the
	/// mini map their markers sit on.
	/// </summary>
	public class UIBackground : MonoBehaviour
	{
		public UITexture	_texBackground;
		public Transform	_Field;
		public UIWidget		_Map;

		static UIBackground s_Instance;

		void Awake()
		{
			s_Instance = this;
		}

		void OnDestroy()
		{
			if( s_Instance == this )
				s_Instance = null;
		}

		public static Transform GetField()
		{
			if( s_Instance == null )
				return null;
			return s_Instance._Field != null ? s_Instance._Field : s_Instance.transform;
		}

		public static Transform GetMap()
		{
			return ( s_Instance != null && s_Instance._Map != null ) ? s_Instance._Map.transform : null;
		}

		public static float GetMapWidth()
		{
			return ( s_Instance != null && s_Instance._Map != null ) ? s_Instance._Map.width : 0f;
		}

		/// <summary>
		/// Scrolls the view back to the player's end of the field.
		/// </summary>
		public void InitCamera()
		{
			SelectorData.InGameData._fCurrentDistance = 0f;
			if( _Field != null )
				_Field.localPosition = new Vector3( 0f, _Field.localPosition.y, _Field.localPosition.z );
		}

		/// <summary>
		/// Shows the stage's background (bgimg_id of its Stages or TAC_Stages row); tutorials keep the
		/// scene's own picture.
		/// </summary>
		public void setBackground()
		{
			if( _texBackground == null || SelectorData.InGameData._bGameTutorial )
				return;

			int nBg = -1;
			if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TIMEATTACK )
			{
				TAC_Stages_Data_Param stage = SelectorDB.Instance.GetParam<TAC_Stages_Data_Param>( SelectorData.InGameData._StageIdx );
				if( stage != null )
					nBg = stage.bgimg_id;
			}
			else
			{
				Stages_Data_Param stage = SelectorDB.Instance.GetParam<Stages_Data_Param>( SelectorData.InGameData._StageIdx );
				if( stage != null )
					nBg = stage.bgimg_id;
			}

			if( nBg < 0 )
				return;

			Texture2D tex = UnitLoader.Instance.LoadTexture( UnitLoader.BACKGROUND_PATH, "bg_" + nBg );
			if( tex != null )
				_texBackground.mainTexture = tex;
		}
	}
}
