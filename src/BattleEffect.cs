/*
 * Every frame, shows effect_obj unless master_obj sits at exactly local z -40 or the skeleton's
 * "Weapon" slot alpha falls below 0.4.
 */
using UnityEngine;

public class BattleEffect : MonoBehaviour
{
	public GameObject		master_obj;
	public GameObject		effect_obj;
	public SkeletonUtility	sk_Utility;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		if( master_obj.transform.localPosition.z == -40 ||
			sk_Utility.skeletonRenderer.skeleton.FindSlot( "Weapon" ).a < 0.4f )
		{
			effect_obj.SetActive( false );
		}
		else
		{
			effect_obj.SetActive( true );
		}
	}
}
