/*
 * Skill-slot-1 state for the goblin soldier: the base skill logic runs unchanged, an attack_01
 * effect is spawned when the animation signals it, and Leave deletes that effect and stops the nav
 * agent.
 */
using UnityEngine;

public class GoblinSoldierSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _effect;

	public GoblinSoldierSkillActionState(MonsterRootBase owner)
        : base(owner) 
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 1 );
	}


	public override void Enter() 
	{
		base.Enter();
	}

    public override void Leave()
    {
        base.Leave();

		_owner._NavAgentController.Stop(false);

		// Clearing the field after deletion stops a later Leave from deleting the same effect
		// again.
		if (_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}
    }

    public override void Update()
    {
        base.Update();
    }
    
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch(evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent animEvent = evt as AnimationEvent;
                if(animEvent != null)
                {
                    switch(animEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            {
                                switch(animEvent._KeyName)
                                {
                                    // The effect is created on the attack_01 SpawnEffect event
                                    // rather than on entry, and the event still falls through to
                                    // the base handler.
                                    case "attack_01":
									_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
									break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        return base.OnMessage(senderObj, evt);
    }
	 
}
