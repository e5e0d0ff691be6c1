/*
 * Shared setup for elemental raid bosses: boss and monster flags, a disabled nav agent, height and
 * vision set in InitActorParameter, and skill animation names by number.
 */
using UnityEngine;
using Constants;

public class ElementalBaseSound
{
}

public class ElementalBaseEffect
{
}

public class ElementalBase : RaidMonsterBase
{
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Boss;
		_ExistType |= ActorExistType.Monster;
    }
    
	protected override void InitNavMeshAgent()
	{		
		_NavAgentController.radius = 0.09f;
		_NavAgentController.enabled = false;
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		
		// Height scales with the actor, e.g. _Scale 2 gives 0.12.
		_Height = 0.06f * _Scale;
		
		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 10f);
	}
	
	public override string GetSkillAnimationName(int skillNum)
	{
		string aniName = string.Empty;
    	// Numbers 0 to 3 map to roar and the three attack clips; any other number returns an empty
    	// string.
    	switch (skillNum)
    	{
    	case 0:
    		aniName = "roar_001";
    	break;
    	case 1:
    		aniName = MonsterRootBase._atk01;
    	break;
    	case 2:
    		aniName = MonsterRootBase._atk02;					
    	break;
    	case 3:
    		aniName = MonsterRootBase._atk03;					
    	break;
		}    	
		return aniName;	
	}
	
	public static int GetDamageSoundPathKey()
	{
		return 457520;
	}
}
