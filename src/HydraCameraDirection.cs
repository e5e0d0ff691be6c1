/*
 * Stages the stone hydra for the raid's main monster, which it finds by the raid info's monster
 * code through ObjectManager. Spawn starts the stone hydra and hides the live one. Show reveals it
 * and plays "start_001". Destroy removes the stone hydra. The Fury versions act on the main
 * monster in the same way, and Fury spawn also hides every sub monster in the raid's sub-monster
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HydraCameraDirection : MonoBehaviour
{
	public HydraCameraDirection()
	{}
	
	public void SpawnNormalStoneHydra()
	{
		HydraBase hydra = this.GetHydra( SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode );
		if ( hydra != null )
		{
			hydra.StartStoneHydra();
			hydra.SetVisible( false );
		}
	}
	
	public void ShowNormalStoneHydra()
	{
		HydraBase hydra = this.GetHydra( SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode );
		if ( hydra != null )
		{
			hydra.SetVisible( true );
			hydra._AnimationController.Play( "start_001" , 1f , 2.0f , WrapMode.Once , false );
		}
	}
	
	public void DestroyNormalStoneHydra()
	{
		HydraBase hydra = this.GetHydra( SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode );
		if ( hydra != null )
		{
			hydra.DestroyStoneHydra();
		}
	}
	
	public void SpawnFuryStoneHydra()
	{
		this.SpawnNormalStoneHydra();
		
		// A null or empty list skips this loop, so only the main monster is handled.
		List< int > evolutionList = SingletonGameObjectBase<BossRaidManager>.Instance.GetSubMonsterCodeList();
		if ( evolutionList != null && evolutionList.Count > 0 )
		{
			int listCount = evolutionList.Count;
			for ( int i = 0 ; i < listCount ; ++i)
			{
				HydraBase hydra = this.GetHydra( evolutionList[ i ] );
				if ( hydra != null )
				{
					hydra.SetVisible( false );
				}
			}

		}
	}
	 
	/// <summary>
	/// Fury show and destroy affect only the main monster; the sub monsters hidden by
	/// SpawnFuryStoneHydra are not shown again here.
	/// </summary>
	public void ShowFuryStoneHydra()
	{
		this.ShowNormalStoneHydra();
	}
	
	public void DestroyFuryStoneHydra()
	{
		this.DestroyNormalStoneHydra();
	}
	
	/// <summary>
	/// Returns null when no object has this code or when that object is not a HydraBase.
	/// </summary>
	protected HydraBase GetHydra( int objectCode )
	{
		ObjectBase pObject = ObjectManager.Instance.FindObject( objectCode );
		if ( pObject != null )
		{
			HydraBase hydra = pObject as HydraBase;
			if ( hydra != null )
			{
				return hydra;
			}
		}
		
		return null;
	}
}
