/*
 * Runs the lich's fifth skill. The animation name comes from the owner's skill slot 5, and an
 * effect keyed "5" is spawned on the owner when the skill animation starts. Leaving the state
 * deletes that effect through ClearEffects.
 */
using UnityEngine;
using UnityEngine.Assertions;
using OBTARIX;
using Constants;

public class LichSkillAction5State : MonsterSkillStateBase
{
    protected SimpleEffect _effect;

    public LichSkillAction5State(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(5);
    }

    #region ActorBaseState override methods

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("5"),
                                                                               "AssetBundleCacheAutoDelete",
                                                                               _owner.transform);
    }

    void ClearEffects()
    {
        // If the state is left before StartSkillAnimation has run, the delete is skipped.
        // Resetting to null stops a second Leave from deleting again.
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override void Leave()
    {
        base.Leave();
        ClearEffects();
    }

    #endregion
}
