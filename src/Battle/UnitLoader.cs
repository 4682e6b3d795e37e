using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace AssemblyCSharp
{
	/// <summary>
	/// Loads the battle's pictures (unit icons, Lrig faces, backgrounds) from the downloaded bundles
	/// and keeps the unit objects of the battle so they can be freed at once. Bundles follow
	/// ResourceMng's layout: Resources/Bundle/{device}/{path}/{device}_{path}_{name}.unity3d.
	/// </summary>
	public class UnitLoader : MonoBehaviour
	{
		public const string UNIT_ICON_PATH = "texture_uniticon";
		public const string LRIG_ICON_PATH = "texture_lrigicon";
		public const string BACKGROUND_PATH = "texture_background";

		static UnitLoader s_Instance;

		Dictionary<string, Texture2D> _Textures = new Dictionary<string, Texture2D>();
		List<GameObject> _UnitObjects = new List<GameObject>();
		bool _bLoading;

		public static UnitLoader Instance
		{
			get
			{
				if( s_Instance == null )
				{
					GameObject obj = new GameObject( "[UnitLoader]" );
					s_Instance = obj.AddComponent<UnitLoader>();
					DontDestroyOnLoad( obj );
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// Preloads the icons of both Lrigs and of every signi in both decks, one bundle a frame.
		/// </summary>
		public void StartUnitLoad()
		{
			InGameData data = SelectorData.InGameData;
			List<CardBase> cards = new List<CardBase>( data._CardList );
			cards.AddRange( data._AIDeckList );
			foreach( CardObj card in data._Card )
				cards.Add( card.getCardBase() );

			List<string> units = new List<string>();
			foreach( CardBase card in cards )
			{
				if( card == null || card._cardType != CARD_TYPE.SHIGUNI )
					continue;
				Units_Data_Param unit = SelectorDB.Instance.GetParam<Units_Data_Param>( card._idx );
				if( unit != null && !units.Contains( unit.icon_id ) )
					units.Add( unit.icon_id );
			}

			List<string> lrigs = new List<string>();
			if( data._Lrig != null )
				lrigs.Add( "face_" + data._Lrig.ResPath );
			if( data._AILrig != null )
				lrigs.Add( "face_" + data._AILrig.ResPath );

			_bLoading = true;
			StartCoroutine( Load( units, lrigs ) );
		}

		IEnumerator Load( List<string> units, List<string> lrigs )
		{
			foreach( string name in units )
			{
				LoadTexture( UNIT_ICON_PATH, name );
				yield return null;
			}
			foreach( string name in lrigs )
			{
				LoadTexture( LRIG_ICON_PATH, name );
				yield return null;
			}
			_bLoading = false;
		}

		public bool CheckLoader()
		{
			return !_bLoading;
		}

		public Texture2D LoadLrigIcon( string name )
		{
			return LoadTexture( LRIG_ICON_PATH, name );
		}

		public Texture2D LoadUnitIcon( string name )
		{
			return LoadTexture( UNIT_ICON_PATH, name );
		}

		/// <summary>
		/// The texture of that bundle, from the cache or read now; null when the bundle is missing.
		/// </summary>
		public Texture2D LoadTexture( string path, string name )
		{
			if( string.IsNullOrEmpty( name ) )
				return null;

			string key = path + "/" + name.ToLower();
			Texture2D tex = null;
			if( _Textures.TryGetValue( key, out tex ) )
				return tex;

			string device = UIUtil.GetDeviceType();
			string file = string.Format( "{0}/Resources/Bundle/{1}/{2}/{1}_{2}_{3}.unity3d", Application.persistentDataPath, device, path, name.ToLower() );
			if( File.Exists( file ) )
			{
				AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate( File.ReadAllBytes( file ) );
				if( bundle != null )
				{
					tex = bundle.Load( name, typeof(Texture2D) ) as Texture2D;
					if( tex == null )
						tex = bundle.mainAsset as Texture2D;
					bundle.Unload( false );
				}
			}
			else
			{
				SelectorLog.Instance.DebugLog( "UnitLoader: no bundle " + file );
			}

			_Textures[key] = tex;
			return tex;
		}

		public void AddUnitObject( GameObject obj )
		{
			_UnitObjects.RemoveAll( ( GameObject o ) => { return o == null; } );
			_UnitObjects.Add( obj );
		}

		/// <summary>
		/// Destroys every unit object of the battle still alive.
		/// </summary>
		public void DestroyUnitObject()
		{
			foreach( GameObject obj in _UnitObjects )
			{
				if( obj != null )
					Destroy( obj );
			}
			_UnitObjects.Clear();
		}

		/// <summary>
		/// Leaving the battle: the unit objects and the loaded pictures go.
		/// </summary>
		public void ClearBattle()
		{
			StopAllCoroutines();
			_bLoading = false;
			DestroyUnitObject();
			_Textures.Clear();
		}
	}
}
