/*
 * State classes for elemental bosses. Most only forward to their monster base states. The start
 * state hides the actor until its first update, switches to idle once the start clip stops
 * playing, and spawns the start effect when the clip signals it.
 */
using UnityEngine;
using Constants;

public class ElementalBaseGlobalState : MonsterGlobalState
{
	public ElementalBaseGlobalState(MonsterRootBase owner) : base(owner)
	{
		
	}
}

public class ElementalBaseStartState : MonsterStartState
{
	public ElementalBaseStartState(MonsterRootBase owner) : base(owner)
	{
	}

    public override void Enter()
    {
        _bScaleComplate = false;

        // Zero scale hides the actor between Enter and the first Update, where _bScaleComplate
        // lets it be restored once, e.g. _Scale 1.5 gives (1.5, 1.5, 1.5).
        _owner.transform.localScale = Vector3.zero;

        _owner._AnimationController.Play(EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.start_001),
                                         WrapMode.Once, 
                                         true);
    }
	
	public override void Update()
	{
		if(_bScaleComplate == false)
		{
			_bScaleComplate = true;
			_owner.transform.localScale = Vector3.one * _owner._Scale;
		}
		
		if(_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(ObjectState.ActorIdle);
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
		{
			
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.SpawnEffect :
				switch (animationEvent._KeyName)
				{
				// The effect is created at the actor's transform and then parented to the
				// EffectManager's object, so it is no longer a child of the actor.
				case "start_001" :
					{
						SimpleEffect summonEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName),
                                                                                                                 "AssetBundleCacheAutoDelete",
                                                                                                                 _owner.transform);                                        
						
						
						summonEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
						result = true;	
					}
				break;
				
				}
			break;
			}
			
		
		}
		break;
		}
		
		
		// Only the handled start_001 spawn event stops here; every other event goes to the base
		// handler.
		if (result) return true;
		
		return base.OnMessage(senderObj, evt);
	}
}

public class ElementalBaseIdleState : RaidMonsterBaseIdelState
{
	public ElementalBaseIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class ElementalBasePrepareCombatState : MonsterPrepareCombatState
{
	public ElementalBasePrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
