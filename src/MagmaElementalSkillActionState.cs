/*
 * Basic attack. It plays skill 1's animation through the base class with an attack effect, and on
 * each Attack animation event it distributes a cloned copy of the skill's buff events from a point
 * 0.01 ahead of the monster. Leave stops the navmesh agent and removes the effect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 마그마 엘리멘탈 평타 State
/// </summary>
public class MagmaElementalSkillActionState : MonsterSkillStateBase 
{
	/// <summary>
	/// 공격 이팩트
	/// </summary>
	protected SimpleEffect _attackEffect;

	public MagmaElementalSkillActionState(MonsterRootBase owner) : base (owner)
	{
	}
	
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (1);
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
				List<BuffEvent> clonedBuffEvtList = GameUtil.CloneBuffList( _BuffEvents );
				_owner.SetSendBuffEvents(clonedBuffEvtList);
				// The origin is the monster's position plus 0.01 along its forward vector.
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvtList, _owner.transform.position + (_owner.transform.forward * 0.01f) );
				isProcessed = true;
			}break;
			}
		break;
		}
		// Only Attack events are reported as handled. Unlike the other skill states, this handler
		// never passes events on to the base OnMessage.
		return isProcessed;
	}

	public override void Enter ()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_01"), "AssetBundleCacheAutoDelete", _owner.transform);		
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
}
