using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// A spell's effect on the field, under the scene's "EffectObj". It goes after its time, which
	/// stands still while the battle is paused; the result screen clears what is left.
	/// </summary>
	public class Spell_Common : MonoBehaviour
	{
		public float _fLife;

		public static Spell_Common Create( string name, int fx, Vector3 pos, float fLife )
		{
			GameObject parent = GameObject.Find( "EffectObj" );
			GameObject obj = new GameObject( name );
			if( parent != null )
				obj.transform.parent = parent.transform;
			obj.transform.localPosition = pos;

			UISprite spr = obj.AddComponent<UISprite>();
			spr.spriteName = "fx_" + fx;

			Spell_Common spell = obj.AddComponent<Spell_Common>();
			spell._fLife = fLife;
			return spell;
		}

		void Update()
		{
			if( SelectorData.InGameData._bGamePause )
				return;

			_fLife -= Time.deltaTime;
			if( _fLife <= 0f )
				Destroy( gameObject );
		}
	}
}
