/*
 * Orc soldier skill 3 state that plays the owner's skill 3 clip, creates the "atk03" effect when
 * the skill animation starts and deletes that effect in Leave. Every SpawnEffect animation event,
 * whatever its key, is treated as the moment to send this state's buffs rather than to spawn
 * anything.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using OBTARIX;

public class OrcSoldierSkillAction3State :	MonsterSkillStateBase
{
	protected SimpleEffect		_attackEffect;
	
	public OrcSoldierSkillAction3State(MonsterRootBase owner) : base(owner) { }
	
	public override string	GetSkillAnimationName()
	{
		return	_owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		
		_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Leave()
	{
		base.Leave();

        _owner._NavAgentController.Stop(false);

		if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
	}

    	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool		result	= false;
		
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = (AnimationEvent)evt;
			switch( animationEvent._AniEventType )
			{
			case AnimationEventType.SpawnEffect:
				// The list returned by CloneBuffList is both stored on the owner through
				// SetSendBuffEvents and passed to the ObjectManager for distribution. The event is
				// then consumed and not forwarded to the base.
				List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_BuffEvents);
    	        _owner.SetSendBuffEvents(sendBuffs);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);
                result = true;
            	break;
			}
			break;
		}
		
		if(result == true)
        {
            return true;
        }

		return	base.OnMessage( senderObj, evt );
	}
}
