/*
 * Volcano skill for owners that are Kaius or ObdeniaKaius and hold a non-empty volcano group. It
 * runs Roar, then Jump, which plays the up clip, hides the shadow and clears nav avoidance and
 * radius. Next comes Wait, which wakes the volcanoes, and after ten seconds Down, which wakes them
 * with the active count, restores the nav settings and ends in next-action thinking.
 * _restorePending tracks whether the airborne changes are still applied, so Leave can undo them.
 * The counters live on the instance and carry over between casts.
 */
using System;
using UnityEngine;
using ActorCommonAniName = Constants.ActorCommonAniName;
using ActorState = Constants.ObjectState;

public class KaiusSkillAction8State : MonsterSkillStateBase
{
  private float _oriRadius;
  private bool _restorePending;
  private VolcanoGroupHandler _volcanoGroupHandler;
  private ObstacleAvoidanceType _orgAvoidanceType;
  private SimpleEffect _roarEffect;
  private SimpleEffect _upEffect;
  private SimpleEffect _downEffect;

  protected KaiusSkillAction8State.State _state = KaiusSkillAction8State.State.None;
  private string _upAniName = "atk08_up_001";
  private string _downAniName = "atk08_down_001";
  /// <summary>
  /// Counts down in Wait and is reset to 10 only when it reaches zero, so a cast left mid-wait
  /// resumes with the remainder next time.
  /// </summary>
  private float _waitTime = 10f;
  /// <summary>
  /// Lowered once per Wait entry: from 2 it reads 1 after the first cast, 0 after the second, and
  /// goes negative after that.
  /// </summary>
  private int _attackCount = 2;
  /// <summary>
  /// Raised by one on each Enter that proceeds, before it is used on landing, so it is 2 on the
  /// first cast and 3 on the second.
  /// </summary>
  private int _activeVolcanoCount = 1;


  public KaiusSkillAction8State(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override string GetSkillAnimationName()
  {
    return this._owner.GetSkillAnimationName(8);
  }

  public override void Enter()
  {
    Kaius kaius = this._owner as Kaius;
    if ((UnityEngine.Object) kaius != (UnityEngine.Object) null)
    {
      this._volcanoGroupHandler = kaius._volcanoGroupHandler;
    }
    else
    {
      ObdeniaKaius obdeniaKaius = this._owner as ObdeniaKaius;
      if ((UnityEngine.Object) obdeniaKaius != (UnityEngine.Object) null)
        this._volcanoGroupHandler = obdeniaKaius._volcanoGroupHandler;
    }
    // With no handler or no volcanoes, the skill is dropped at once and none of the setup below
    // runs.
    if ((UnityEngine.Object) this._volcanoGroupHandler == (UnityEngine.Object) null || this._volcanoGroupHandler.GetCount() <= 0)
    {
      this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
    }
    else
    {
      this._owner._MoveController.Stop();
      this._state = KaiusSkillAction8State.State.None;
      // Detection stays off for the whole skill, and Leave switches it back on.
      this._owner._IsDetect = false;
      ++this._activeVolcanoCount;
      this.ExcuteRoarState();
    }
  }

  public override void Leave()
  {
    this._owner._IsDetect = true;
    // Left in the air: the landing's restore is done here instead.
    if (this._restorePending)
    {
      this._restorePending = false;
      this._owner._Shadow.gameObject.SetActive(true);
      this._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
      this._owner._NavAgentController.radius = this._oriRadius;
    }
    this._owner._ThreatLevelList.SetRange(new float?());
    this._owner._AnimationController.Stop();
    this._volcanoGroupHandler = (VolcanoGroupHandler) null;
    this._state = KaiusSkillAction8State.State.Wait;
  }

  public override void Update()
  {
    // None has no case, so nothing runs until ExcuteRoarState sets Roar.
    switch (this._state)
    {
      case KaiusSkillAction8State.State.Roar:
        this.UpdateRoar();
        break;
      case KaiusSkillAction8State.State.Jump:
        this.UpdateJump();
        break;
      case KaiusSkillAction8State.State.Wait:
        this.UpdateWait();
        break;
      case KaiusSkillAction8State.State.Down:
        this.UpdateDown();
        break;
    }
  }

  private void StartAttacks()
  {
    if ((UnityEngine.Object) this._volcanoGroupHandler == (UnityEngine.Object) null)
      return;
    // Runs only with a handler, and each run also spends one from _attackCount.
    this._volcanoGroupHandler.WakeUp(-1);
    --this._attackCount;
  }

  private void EndAttack()
  {
    if ((UnityEngine.Object) this._volcanoGroupHandler == (UnityEngine.Object) null)
      return;
    this._volcanoGroupHandler.WakeUp(this._activeVolcanoCount);
  }

  private void UpdateRoar()
  {
    if (this._owner._AnimationController._IsPlaying)
      return;
    if ((UnityEngine.Object) this._roarEffect != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._roarEffect.GetHashCode(), 0.0f);
      this._roarEffect = (SimpleEffect) null;
    }
    this.ExcuteJumpState();
  }

  private void UpdateJump()
  {
    if (this._owner._AnimationController._IsPlaying)
      return;
    this.ExcuteWaitState();
    if ((UnityEngine.Object) this._upEffect != (UnityEngine.Object) null)
    {
      SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._upEffect.GetHashCode(), 0.0f);
      this._upEffect = (SimpleEffect) null;
    }
  }

  private void UpdateWait()
  {
    this._waitTime -= Time.deltaTime;
    if ((double) this._waitTime > 0.0)
      return;
    // Example: at 60 frames per second, about 600 frames pass in Wait before Down starts.
    this.ExcuteDownState();
    this._waitTime = 10f;
  }

  private void UpdateDown()
  {
    if (this._owner._AnimationController._IsPlaying)
      return;
    // Leave does not touch _downEffect, so the deletion below is the only cleanup of the landing
    // effect.
    this.ApplyPhase();
    this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
    if (!((UnityEngine.Object) this._downEffect != (UnityEngine.Object) null))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._downEffect.GetHashCode(), 0.0f);
    this._downEffect = (SimpleEffect) null;
  }

  private void ExcuteRoarState()
  {
    this._state = KaiusSkillAction8State.State.Roar;
    this._owner._AnimationController.Play(EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.roar_001), this._owner._AtkSpeed, WrapMode.Clamp, false);
    this._roarEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("8_roar"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
  }

  private void ExcuteJumpState()
  {
    this._state = KaiusSkillAction8State.State.Jump;
    this._owner._AnimationController.Play(this._upAniName, this._owner._AtkSpeed, WrapMode.Clamp, false);
    this._upEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("8_up"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
    this._upEffect.transform.parent = ((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).transform;
    this._owner._Shadow.gameObject.SetActive(false);
    // The originals are saved before they are overwritten; in the other order the saved values
    // would be the cleared ones, and Down or Leave would restore a radius of 0.
    this._orgAvoidanceType = this._owner._NavAgentController.obstacleAvoidanceType;
    this._oriRadius = this._owner._NavAgentController.radius;
    this._owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
    this._owner._NavAgentController.radius = 0.0f;
    // Marks the airborne changes as live, so Leave undoes them if the skill ends before Down.
    this._restorePending = true;
  }

  private void ExcuteWaitState()
  {
    this._state = KaiusSkillAction8State.State.Wait;
    this.StartAttacks();
  }

  private void ExcuteDownState()
  {
    this._state = KaiusSkillAction8State.State.Down;
    this.EndAttack();
    this._owner._AnimationController.Play(this._downAniName, this._owner._AtkSpeed, WrapMode.Clamp, false);
    this._downEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("8_down"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
    this._downEffect.transform.parent = ((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).transform;
    this._owner._Shadow.gameObject.SetActive(true);
    this._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
    this._owner._NavAgentController.radius = this._oriRadius;
    // Cleared because Down has already restored the shadow and nav settings, so Leave must not
    // restore them again.
    this._restorePending = false;
  }

  private void ApplyPhase()
  {
    if (this._attackCount <= 0)
      return;
  }

  protected enum State
  {
    /// <summary>
    /// None is -1, which puts it outside the values Update handles.
    /// </summary>
    None = -1,
    Roar = 0,
    Jump = 1,
    Wait = 2,
    Down = 3,
  }
}
