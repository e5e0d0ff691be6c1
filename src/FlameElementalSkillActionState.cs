/*
 * Shows effect "1" on the monster while the first skill runs. The effect is created when the skill
 * animation starts and deleted on Leave, which also stops movement.
 */
using OBTARIX;
using UnityEngine;

public class FlameElementalSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _effect;

    public FlameElementalSkillActionState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override string GetSkillAnimationName()
    {
        return this._owner.GetSkillAnimationName(1);
    }

    public override void Leave()
    {
        base.Leave();
        this._owner._MoveController.Stop();
        if (this._effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._effect.GetHashCode(), 0f);
            this._effect = null;
        }
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        // Attached to the owner's transform, so the effect follows the monster.
        this._effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
    }
}
