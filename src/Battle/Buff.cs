using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// The battle's global buff keeper ("GlobalBuff"): counts down the spells' timed bonuses and,
	/// after every unit has moved, takes the fallen signi off the field.
	/// </summary>
	public class Buff : MonoBehaviour
	{
		class BuffEntry
		{
			public SummonObj	_Target;
			public float		_fAtt;
			public float		_fDef;
			public float		_fTime;
		}

		List<BuffEntry> _Buffs = new List<BuffEntry>();

		/// <summary>
		/// Raises a unit's attack and defence for fDuration seconds of battle time.
		/// </summary>
		public void Add( SummonObj target, float fAtt, float fDef, float fDuration )
		{
			BuffEntry entry = new BuffEntry();
			entry._Target = target;
			entry._fAtt = fAtt;
			entry._fDef = fDef;
			entry._fTime = fDuration;
			target.AddBuff( fAtt, fDef );
			_Buffs.Add( entry );
		}

		void Update()
		{
			InGameData data = SelectorData.InGameData;
			if( data._bGamePause || data._GameState != eGameState._BATTLE )
				return;

			for( int i = _Buffs.Count - 1; i >= 0; --i )
			{
				BuffEntry entry = _Buffs[i];
				entry._fTime -= Time.deltaTime;
				if( entry._fTime > 0f && entry._Target.getObj() != null )
					continue;
				entry._Target.AddBuff( -entry._fAtt, -entry._fDef );
				_Buffs.RemoveAt( i );
			}
		}

		void LateUpdate()
		{
			SummonObj.ReleaseFallen( SelectorData.InGameData._Summon );
			SummonObj.ReleaseFallen( SelectorData.InGameData._Enemy );
		}
	}
}
