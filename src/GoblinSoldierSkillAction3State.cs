/*
 * Skill-slot-3 state for the goblin soldier: it starts the base skill animation, adds an attack_03
 * effect on the actor, and removes that effect when the state is left.
 */
using UnityEngine;

public class GoblinSoldierSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _effect;

	public GoblinSoldierSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 3 );
	}

	public override void Enter() 
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// The effect follows the actor's transform and is kept in _effect so that Leave can delete
		// it.
		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

    public override void Leave()
    {
        base.Leave();

		_owner._NavAgentController.Stop(false);

		if (_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}
    }

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
        // No animation event is consumed here, so ret stays false and every message reaches the
        // base handler.
        bool ret = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;
                    if (animEvent != null)
                    {
                        switch (animEvent._AniEventType)
                        {
                        }
                    }
                }
                break;
        }

        if (ret == true)
            return true;

		return base.OnMessage(senderObj, evt);
	}
}
