/*
 * Orc soldier skill 2 state that plays the owner's skill 2 clip and spawns visuals from animation
 * events: a "clack" particle and a "power" effect, each keyed through the owner's
 * GetEffectPathKey. Both handles are kept in fields so that Leave can stop the nav agent and ask
 * the managers to delete whatever was spawned, then clear the fields. Events this state does not
 * handle go to MonsterSkillStateBase.
 */
using System;

using UnityEngine;

using OBTARIX;

public class OrcSoldierSkillAction2State :	MonsterSkillStateBase
{
	protected SimpleParticle	_clackParticle;
	protected SimpleEffect		_powerEffect;
		
	public OrcSoldierSkillAction2State(MonsterRootBase owner) : base(owner) { }
	
	public override string	GetSkillAnimationName()
	{
		return	_owner.GetSkillAnimationName(2);
	}
	
	public override void Leave()
	{
		base.Leave();

        _owner._NavAgentController.Stop(false);

		if (_clackParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_clackParticle.GetHashCode(), 3f);
            _clackParticle = null;
        }
		if (_powerEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_powerEffect.GetHashCode());
            _powerEffect = null;
        }
	}

    public override bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool		result	= false;
		
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = (AnimationEvent)evt;
			switch(animationEvent._AniEventType)
			{
				case AnimationEventType.SpawnParticle:
					// The particle key is matched exactly as sent, so only the exact string
					// "clack" is handled. SpawnEffect keys below are lowered before matching.
					switch(animationEvent._KeyName)
                    {
                        case "clack":
                            _clackParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
							// Reparents the particle under the ParticleManager object. Unity keeps
							// its world position, so the particle stays where it spawned instead
							// of following the monster.
							_clackParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
                            result = true;
                        break;
                    }
			    	break;
				case AnimationEventType.SpawnEffect:
					switch(animationEvent._KeyName.ToLower())
                    {
                        case "power":
                            _powerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()),
                                                                                                        "AssetBundleCacheAutoDelete", _owner.transform);
							_powerEffect.transform.localPosition = _powerEffect.transform.localPosition + new Vector3(0, 0.0015f, 0);

                            result = true;
                        break;
                    }
			    	break;
			}
			break;
		}
		
		// Only a handled clack or power event stops here; any other event, or a key that matches
		// no case, reaches the base.
		if(result == true)
        {
            return true;
        }
		
		// 상위 클래스에 메시지를 전달한다.
		return	base.OnMessage( senderObj, evt );
    }
}
