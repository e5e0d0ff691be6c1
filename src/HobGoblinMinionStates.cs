/*
 * State classes for the hob goblin minion's state machine. The global state consumes PlaySound
 * animation events by passing them to the owner's audio controller and forwards everything else to
 * the base global state. The skill state plays skill animation 1, spawns the "atk01" effect on the
 * owner when the animation starts and removes it on leave. The remaining classes add nothing to
 * their monster base states.
 */
using UnityEngine;

public class HobGoblinMinionGlobalState : MonsterGlobalState
{
	public HobGoblinMinionGlobalState (MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool ret = false;
		switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent: {
			AnimationEvent aniEvt = (AnimationEvent)evt;
			switch (aniEvt._AniEventType) {
			case AnimationEventType.PlaySound: {
						_owner._ObjectAudioController.PlaySound (aniEvt);						
						ret = true;
					}
					break;
				}
			}
			break;
		}

		// Returning true here means the base global state never sees PlaySound events.
		if (ret)
			return true;
		return base.OnMessage (senderObj, evt);
	}
}

public class HobGoblinMinionIdleState : MonsterIdleState
{
	public HobGoblinMinionIdleState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionPatrolState : MonsterPatrolState
{
	public HobGoblinMinionPatrolState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionPrepareCombatState : MonsterPrepareCombatState
{
	public HobGoblinMinionPrepareCombatState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionMoveToPositionState : MonsterMoveToPositionState
{
	public HobGoblinMinionMoveToPositionState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionChaseState : MonsterChaseState
{
	public HobGoblinMinionChaseState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionNextActionThinkState : MonsterNextActionThinkState
{
	public HobGoblinMinionNextActionThinkState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class HobGoblinMinionSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect _effect;

	public HobGoblinMinionSkillActionState (MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (1);
	}

	public override void Enter ()
	{
		base.Enter ();
	}

	public override void StartSkillAnimation ()
	{
		base.StartSkillAnimation ();
		// A new effect is created each time the animation starts, attached to the owner's
		// transform and keyed by the owner's "atk01" effect path.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("atk01"), 
			"AssetBundleCacheAutoDelete", _owner.transform);	
	}

    public override void Leave ()
    {
        base.Leave();	
		_owner._NavAgentController.Stop(false);
		// Null when StartSkillAnimation never ran; otherwise the effect is removed by its hash
		// code and the reference cleared, so a later Leave skips this block.
		if (null != _effect) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_effect.GetHashCode ());
            _effect = null;
		}
	}
}
