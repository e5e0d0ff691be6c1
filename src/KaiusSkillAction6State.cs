/*
 * Charge skill that runs in three phases. StartSkillAnimation stops all movement and plays the
 * start clip, and TargetDelayAfterAction clamps the destination to the walkable mesh ahead and
 * faces it. In Loop the owner moves at constant speed toward that point while Attack events are
 * sent every _attackTime seconds. The loop ends after _maxRunTime, when movement stops, or after a
 * second of standing still. End plays the end clip; its EndAni event applies a second buff set
 * around a point ahead of the owner, and then the state hands off to attack delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ActorCommonAniName = Constants.ActorCommonAniName;
using ActorState = Constants.ObjectState;

public class KaiusSkillAction6State : MonsterSkillStateBase
{
  protected KaiusSkillAction6State.State _state;
  /// <summary>
  /// Seconds of charging before the loop is forced to end.
  /// </summary>
  protected float _maxRunTime = 10f;
  protected float _runTime;
  /// <summary>
  /// Countdown to the next periodic hit. It starts at zero, so the first Loop frame hits at once.
  /// </summary>
  protected float _curatkTime;
  protected float _runSpeedRatio = 1.2f;
  /// <summary>
  /// Scaled by 0.01 in SetTargetPosition, which gives a probe reach of 0.15.
  /// </summary>
  protected float _maxLength = 15f;
  protected float _attackTime = 0.07f;
  /// <summary>
  /// Null outside Loop. It is set when Loop starts and refreshed each moving frame for stuck
  /// detection.
  /// </summary>
  protected Vector3? _prevPos;
  protected float _stayTime;
  protected SimpleEffect _startEffect;
  protected SimpleEffect _loopEffect;
  protected SimpleEffect _endEffect;
  protected List<BuffEvent> _subBuffs;

  public KaiusSkillAction6State(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override string GetSkillAnimationName()
  {
    return this._owner.GetSkillAnimationName(6);
  }

  public override void Enter()
  {
    base.Enter();
  }

  public override void StartSkillAnimation()
  {
    this._state = KaiusSkillAction6State.State.Start;
    this._owner._MoveController.Stop();
    this._owner._NavAgentController.Stop(false);
    this._runTime = 0.0f;
    this._prevPos = new Vector3?();
    this._curatkTime = 0.0f;
    this._stayTime = 0.0f;
    this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("6s"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
    this._owner._AnimationController.Play(this.GetSkillAnimationName() + "_start_001", WrapMode.Clamp, false);
  }

  public override void TargetDelayAfterAction()
  {
    // The destination is computed before LookAt, so the owner faces the clamped point.
    this.SetTargetPosition();
    this._owner.transform.LookAt(this._owner._TargetPosition);
    base.TargetDelayAfterAction();
  }

  protected void DeleteStartEffect()
  {
    if (!(bool) ((UnityEngine.Object) this._startEffect))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0.0f);
    this._startEffect = (SimpleEffect) null;
  }

  /// <summary>
  /// Requires a target. The probe walks from the owner toward it in 0.001 steps, about 150 of them
  /// at most, keeping each position that NavMesh.SamplePosition finds within one step on any area
  /// and stopping at the first miss. Example: with the mesh edge 0.05 ahead, probing ends just past
  /// 0.05 and the destination is the last hit near the edge; with no miss it ends near 0.15.
  /// </summary>
  private void SetTargetPosition()
  {
    Vector3 direction = (this._owner._TargetObject.transform.position - this._owner.transform.position).normalized;
    float reach = this._maxLength * 0.01f;
    float walked = 0.0f;
    float step = 0.001f;
    // Falls back to the current position if the very first probe misses.
    Vector3 lastOnMesh = this._owner.transform.position;
    while ((double) walked <= (double) reach)
    {
      walked += step;
      Vector3 position = this._owner.transform.position + direction * walked;
      NavMeshHit hit;
      if (NavMesh.SamplePosition(position, out hit, step, -1))
        lastOnMesh = hit.position;
      else
        break;
    }
    this._owner._TargetPosition = lastOnMesh;
  }

  protected void UpdateStart()
  {
    if (this._owner._AnimationController._IsPlaying)
      return;
    this._state = KaiusSkillAction6State.State.Loop;
    this._prevPos = new Vector3?(this._owner.transform.position);
    // Speed is run speed times 1.2, so a run speed of 5 charges at 6.
    this._owner._MoveController.MoveToTargetPositionConstVel(this._owner._TargetPosition, 0.003f, new float?(this._owner._RunSpeed * this._runSpeedRatio));
    this._owner._AnimationController.Play(this.GetSkillAnimationName() + "_loop_001", WrapMode.Loop, false);
    // The start effect is replaced by the loop effect once the start clip has finished.
    this.DeleteStartEffect();
    this._loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("6l"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
  }

  protected void DeleteLoopEffect()
  {
    if (!((UnityEngine.Object) this._loopEffect != (UnityEngine.Object) null))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._loopEffect.GetHashCode(), 0.0f);
    this._loopEffect = (SimpleEffect) null;
  }

  protected void UpdateLoop()
  {
    if ((double) this._runTime > (double) this._maxRunTime || !this._owner._MoveController.IsMoving)
    {
      this.ChangeEndState();
      // A final hit fires on exit if the next periodic hit was at most half an interval away. With
      // 0.02 left of 0.07, 0.02 ≤ 0.035, so it fires; with 0.05 left it does not. The event
      // carries the clip name the controller reports after ChangeEndState has started the end
      // clip.
      if ((double) this._curatkTime <= (double) this._attackTime * 0.5)
      {
        AnimationEvent animationEvent = new AnimationEvent(this._owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0);
        this._owner.OnMessage((object) this._owner, (BaseEvent) animationEvent);
      }
    }
    else
    {
      this._runTime += Time.deltaTime;
      this._curatkTime -= Time.deltaTime;
      // Moving 0.001 or less since the last frame counts as standing still. More than one second
      // of it ends the charge and skips the final-hit check.
      if ((double) Vector3.Distance(this._prevPos.Value, this._owner.transform.position) <= 1.0 / 1000.0)
      {
        this._stayTime += Time.deltaTime;
        if ((double) this._stayTime > 1.0)
        {
          this.ChangeEndState();
          return;
        }
      }
      else
        this._stayTime = 0.0f;
      this._prevPos = new Vector3?(this._owner.transform.position);
      if ((double) this._curatkTime > 0.0)
        return;
      // The countdown is reset to the full interval, not added to, so a long frame gives one hit,
      // not several.
      this._curatkTime = this._attackTime;
      AnimationEvent animationEvent = new AnimationEvent(this._owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0);
      this._owner.OnMessage((object) this._owner, (BaseEvent) animationEvent);
    }
  }

  protected void ChangeEndState()
  {
    this.DeleteStartEffect();
    this.DeleteLoopEffect();
    this._state = KaiusSkillAction6State.State.End;
    this._owner._MoveController.Stop();
    this._owner._AnimationController.Play(this.GetSkillAnimationName() + "_end_001", WrapMode.Once, false);
    this._endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("6e"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
  }

  protected void UpdateEnd()
  {
    if (this._owner._AnimationController._IsPlaying)
      return;
    // Hands off to attack delay once the end clip stops playing.
    this._owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
  }

  protected void DeleteEndEffect()
  {
    if (!((UnityEngine.Object) this._endEffect != (UnityEngine.Object) null))
      return;
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._endEffect.GetHashCode(), 0.0f);
    this._endEffect = (SimpleEffect) null;
  }

  public override void Update()
  {
    // The target delay updates every frame, but the phase logic waits until the start delay has
    // cleared.
    this.UpdateTargetDelay();
    if (this._checkStartDelay)
    {
      this.UpdateDelay();
    }
    else
    {
      switch (this._state)
      {
        case KaiusSkillAction6State.State.Start:
          this.UpdateStart();
          break;
        case KaiusSkillAction6State.State.Loop:
          this.UpdateLoop();
          break;
        case KaiusSkillAction6State.State.End:
          this.UpdateEnd();
          break;
      }
    }
  }

  public override void Leave()
  {
    base.Leave();
    this._owner._MoveController.Stop();
    this._owner._NavAgentController.Stop(false);
    // Resetting the phase makes the next cast begin at Start, even if this one was left
    // mid-charge.
    this._state = KaiusSkillAction6State.State.Start;
    this._prevPos = new Vector3?();
    this._stayTime = 0.0f;
    this.DeleteStartEffect();
    this.DeleteLoopEffect();
    this.DeleteEndEffect();
  }

  public override bool OnMessage(object senderObj, BaseEvent evt)
  {
    bool handled = false;
    switch (evt._commonEventType)
    {
      case CommonEventType.AnimationEvent:
        AnimationEvent animationEvent = evt as AnimationEvent;
        switch (animationEvent._AniEventType)
        {
          case AnimationEventType.Attack:
            List<BuffEvent> hitBuffs = GameUtil.CloneBuffList(this._BuffEvents);
            this._owner.SetSendBuffEvents(hitBuffs);
            // Operator order gives forward*1/100, so each hit is centred 0.01 ahead of the owner.
            Vector3 hitCentre = this._owner.transform.position + this._owner.transform.forward * 1f / 100f;
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(hitBuffs, new Vector3?(hitCentre));
            handled = true;
            break;
          case AnimationEventType.EndAni:
            // An EndAni during Loop is still marked handled but does nothing.
            switch (this._state)
            {
              case KaiusSkillAction6State.State.Start:
                // When the start clip ends, the start effect is moved under the effect manager's
                // object instead of the owner.
                if ((UnityEngine.Object) this._startEffect != (UnityEngine.Object) null)
                  this._startEffect.SetParent(((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).gameObject.transform);
                break;
              case KaiusSkillAction6State.State.End:
                if ((UnityEngine.Object) this._endEffect != (UnityEngine.Object) null)
                  this._endEffect.SetParent(((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).gameObject.transform);
                // The blast uses the buffs for the skill code right after this monster's skill-6
                // code, so a code of 100 loads buffs for 101. The blast is centred 0.058 ahead of
                // the owner.
                int ownerMonsterSkillCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._owner._ObjectCode, "monster_skill6_code");
                this._subBuffs = GameUtil.GetBuffs(ownerMonsterSkillCode + 1, this._owner, null);
                this._owner.SetSendBuffEvents(this._subBuffs);
                Vector3 blastCentre = this._owner.transform.position + this._owner.transform.forward * (5.8f / 100f);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(this._subBuffs, new Vector3?(blastCentre));
                break;
            }
            handled = true;
            break;
        }
        break;
    }
    if (handled)
      return true;
    else
      return base.OnMessage(senderObj, evt);
  }

  protected enum State
  {
    Start,
    Loop,
    End,
  }
}
