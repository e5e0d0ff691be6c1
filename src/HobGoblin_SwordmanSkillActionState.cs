/*
 * Runs skill 1 through the base skill state. It asks the owner for animation 1 and keeps one
 * effect, looked up as "atk01", from the start of the animation until Leave.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class HobGoblin_SwordmanSkillActionState : MonsterSkillStateBase
{
    SimpleEffect _swordEffect = null;

    public HobGoblin_SwordmanSkillActionState(MonsterRootBase owner) : base(owner){}

    public override string GetSkillAnimationName()
    {
		return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();
    }
    
    public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
        _swordEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk01"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
    }

    public override void Leave()
    {
        base.Leave();
        // Navigation is stopped after the base Leave has run.
        _owner._NavAgentController.Stop();
        // The field is nulled after deletion, so a second Leave skips it.
        if (_swordEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_swordEffect.GetHashCode());
            _swordEffect = null;
        }
    }

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool processed = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.SpawnParticle:
						break;
				}
				break;
		}
		if (processed == true)
			return processed;

        return base.OnMessage(senderObj, evt);
	}
}
