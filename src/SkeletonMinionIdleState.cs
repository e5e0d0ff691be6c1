/*
 * Holds the skeleton minion's idle state, the state for its first skill, and thin subclasses that
 * only pass the owner to the shared monster states. Idle shows the shadow again, stops movement
 * and loops the idle clip from a random point. The skill state spawns the "atk01" effect on its
 * animation event and deletes it on Leave.
 */
using UnityEngine;

public class SkeletonMinionIdleState : MonsterIdleState
{
	public SkeletonMinionIdleState(MonsterRootBase owner) : base(owner) {}
	
	public override void Enter()
	{
		_owner._Shadow.SetActive(true);
		_owner._MoveController.Stop ();
		_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop);
		
		if (_owner._AnimationController._CurClip != null)
		{
			// Starts the loop at a random time within the clip, anywhere from 0 to 2 seconds for a
			// 2-second clip, so minions that enter idle together don't animate in step.
			_owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
		}
	}
}




public class SkeletonMinionPatrolState : MonsterPatrolState
{
	public SkeletonMinionPatrolState(MonsterRootBase owner) : base(owner) {}
}


public class SkeletonMinionPrepareCombatState : MonsterPrepareCombatState
{
	public SkeletonMinionPrepareCombatState(MonsterRootBase owner) : base(owner) {}
}


public class SkeletonMinionMoveToPositionState : MonsterMoveToPositionState
{
	public SkeletonMinionMoveToPositionState(MonsterRootBase owner) : base(owner) {}
}




public class SkeletonMinionChaseState : MonsterChaseState
{
	public SkeletonMinionChaseState(MonsterRootBase owner) : base(owner) {}
}

public class SkeletonMinionNextActionThinkState : MonsterNextActionThinkState
{
	public SkeletonMinionNextActionThinkState(MonsterRootBase owner) : base(owner) {}
}




public class SkeletonMinionSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Holds the latest effect spawned by the "atk01" event; Leave deletes it through its hash
	/// code.
	/// </summary>
	protected SimpleEffect _effect;
	
	public SkeletonMinionSkillActionState(MonsterRootBase owner) : base(owner) {}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (1);
	}
	
	public override void Leave ()
	{
		base.Leave ();
		
		_owner._NavAgentController.Stop(false);
		
		if (_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		AnimationEvent animEvent;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				
				animEvent = evt as AnimationEvent;
				
				if (animEvent != null)
				{
					switch(animEvent._AniEventType)
					{
					case AnimationEventType.SpawnEffect:
						{
							switch(animEvent._KeyName)
							{
							case "atk01":
							{
								// The effect is parented to the owner's transform, and the event
								// still goes to the base handler afterwards.
								_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
							}
								break;
							}
							break;
						}
					default:
						break;
					}
				}
				
				break;
				
		}
		
		return base.OnMessage (senderObj, evt);
	}
}
