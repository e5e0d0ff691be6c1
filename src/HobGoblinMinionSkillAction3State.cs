/*
 * Skill-3 state that starts the base skill animation, then adds an atk03 effect created with the
 * owner's transform, using the owner's skill-3 animation name. Leave stops the nav agent and
 * deletes that effect.
 */
using UnityEngine;

public class HobGoblinMinionSkillAction3State : MonsterSkillStateBase
{
    public HobGoblinMinionSkillAction3State(MonsterRootBase owner) : base(owner)
    {
    }

    protected SimpleEffect _effect;

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    /// <summary>
    /// Deletes the effect with no delay and clears the field, so a repeated Leave deletes nothing
    /// more.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        _owner._NavAgentController.Stop(false);

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
            _effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        return base.OnMessage(senderObj, evt);
    }
}
