/*
 * Orc soldier skill 1 state that plays the owner's skill 1 clip and turns on super armor at
 * animation start when the owner's type carries the SuperArmor flag. It spawns "melee_1" and
 * "melee_2" effects from SpawnEffect animation events. Leave turns super armor off, stops the nav
 * agent and deletes any effects still held. Events this state does not handle go to
 * MonsterSkillStateBase.
 */
using System;

using UnityEngine;

using OBTARIX;

public class OrcSoldierSkillActionState :	MonsterSkillStateBase
{
	protected SimpleEffect _melee_1_effect;
    protected SimpleEffect _melee_2_effect;

	public OrcSoldierSkillActionState(MonsterRootBase owner) : base(owner) { }

	public override string	GetSkillAnimationName()
	{
		return	_owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

        if (GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ExistType.SuperArmor) == true)
        {
            _owner.SetSuperArmor(true);
        }
	}
	
	public override void Leave()
	{
		base.Leave();

        // Super armor is cleared unconditionally, so leaving this state ends it even for owners
        // where StartSkillAnimation never turned it on.
        _owner.SetSuperArmor(false);
        _owner._NavAgentController.Stop(false);

		if (_melee_1_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_melee_1_effect.GetHashCode());
            _melee_1_effect = null;
        }
        if (_melee_2_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_melee_2_effect.GetHashCode());
            _melee_2_effect = null;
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
				// Keys are lowered before matching, so "Melee_1" and "melee_1" both reach the
				// first case.
				switch(animationEvent._KeyName.ToLower())
                {
                    case "melee_1":
                        _melee_1_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                        result = true;
                    break;
                    case "melee_2":

                        // For super-armor owners, the monster turns to face its target, when it
                        // has one, just before the second hit's effect is created from its
                        // transform. The turn therefore happens before that effect exists.
                        bool superArmor = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ExistType.SuperArmor);
        
                        if (superArmor == true)
					    {
		                    if (_owner._TargetObject != null)
			                {
				                _owner.transform.LookAt(_owner._TargetObject.transform);
			                }
					    }

                        _melee_2_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                        result = true;
                    break;
                }
            	break;
			}
			break;
		}
		
		// Only melee_1 and melee_2 SpawnEffect events stop here; anything else reaches the base.
		if(result == true)
        {
            return true;
        }
		
		// 상위 클래스에 메시지를 전달한다.
		return	base.OnMessage( senderObj, evt );
    }
}
