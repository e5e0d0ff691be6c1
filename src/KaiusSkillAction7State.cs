/*
 * Body-slam skill. After the base StartSkillAnimation, it creates a BodyAttackHelper once, with
 * radius ratio 1.3, and creates a 7e effect when none exists. Each frame past the target and start
 * delays, it requests next-action thinking once the clip stops, and it still runs the helper's
 * ManualUpdate and AutoAttack that same frame. Leave resets the helper, which is kept for later
 * casts, and deletes the effect.
 */
using System;
using UnityEngine;
using ActorCommonAniName = Constants.ActorCommonAniName;
using ActorState = Constants.ObjectState;

public class KaiusSkillAction7State : MonsterSkillStateBase
{
  protected BodyAttackHelper _bodyAttackHelper;
  protected SimpleEffect _effect;

  public KaiusSkillAction7State(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override string GetSkillAnimationName()
  {
    return this._owner.GetSkillAnimationName(7);
  }

  public override void Enter()
  {
    base.Enter();
  }

  public override void StartSkillAnimation()
  {
    base.StartSkillAnimation();
    if (this._bodyAttackHelper == null)
    {
      this._bodyAttackHelper = new BodyAttackHelper(this._owner, this._BuffEvents, true);
      this._bodyAttackHelper.SetRadiusRatio(1.3f);
    }
    if (!((UnityEngine.Object) this._effect == (UnityEngine.Object) null))
      return;
    this._effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("7e"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
  }

  public override void Leave()
  {
    base.Leave();
    if (this._bodyAttackHelper != null)
      this._bodyAttackHelper.Reset();
    if (!((UnityEngine.Object) this._effect != (UnityEngine.Object) null))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._effect.GetHashCode(), 0.0f);
    this._effect = (SimpleEffect) null;
  }

  public override void Update()
  {
    this.UpdateTargetDelay();
    if (this._checkStartDelay)
    {
      this.UpdateDelay();
    }
    else
    {
      // There is no return after ChangeState, so the helper still updates and attacks in the frame
      // the clip ends.
      if (!this._owner._AnimationController._IsPlaying)
        this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
      if (this._bodyAttackHelper == null)
        return;
      this._bodyAttackHelper.ManualUpdate();
      this._bodyAttackHelper.AutoAttack();
    }
  }
}
