/*
 * Plays skill 3 through the base skill animation, with an attack effect on the monster. On each
 * Attack animation event, it sends a cloned copy of the skill's buff events, spread from a point
 * just behind the monster along its facing. Leave stops the navmesh agent and removes the effect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 마그마 엘리멘탈 스킬3 State
/// </summary>
public class MagmaElementalSkillAction3State : MonsterSkillStateBase 
{
	protected SimpleEffect _attackEffect;
	public MagmaElementalSkillAction3State(MonsterRootBase owner) : base (owner)
	{
	}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (3);
	}

	public override void Enter ()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), "AssetBundleCacheAutoDelete", _owner.transform);		
	}
	
	public override void Leave ()
	{
		base.Leave ();
		_owner._NavAgentController.Stop( false );
		if (_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode(), 0f);
			_attackEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvt = evt as AnimationEvent;
			switch( aniEvt._AniEventType )
			{
			case AnimationEventType.Attack:
			{
				// Each hit sends a fresh clone of the skill's buff events.
				List<BuffEvent> clonedBuffEvtList = GameUtil.CloneBuffList( _BuffEvents );
				_owner.SetSendBuffEvents(clonedBuffEvtList);
				// The distribution origin is 0.005 behind the monster, measured along its forward
				// vector.
				Vector3 buffEffectPos = _owner.transform.position - (_owner.transform.forward * 0.005f);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvtList, buffEffectPos, _owner.transform.forward);
				isProcessed = true;
			}break;
			}
		break;
		}
		if( isProcessed == true )
		{
			return true;
		}
		// Any event not handled above goes to the base handler.
		return base.OnMessage (senderObj, evt);
	}
}
