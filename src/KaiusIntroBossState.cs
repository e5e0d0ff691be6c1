/*
 * Boss entrance state. On entry it spawns a start effect, reparents it under the effect manager
 * and plays the start_002 clip clamped, or start_001 when the controller has no start_002. Update
 * waits for that clip to stop playing, then marks the direction as finished and switches the owner
 * to idle. Leave deletes the start effect if it still exists.
 */
using System;
using UnityEngine;

public class KaiusIntroBossState : BaseMonsterState
{
  protected SimpleEffect _startEffect;
  protected bool _endStartDirection;
  private KaiusIntroBossState.DirectionState _state;

  public KaiusIntroBossState(MonsterRootBase owner)
    : base(owner)
  {
  }

  public override void Enter()
  {
    base.Enter();
    this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", this._owner.transform, (Action) null);
    this._startEffect.SetParent(((UnityEngine.Component) SingletonGameObjectBase<EffectManager>.Instance).transform);
    string clipName = EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_002);
    // The fallback lets owners without the second start clip still play an entrance.
    if (this._owner._AnimationController.IsHaveClip(clipName))
      this._owner._AnimationController.Play(clipName, WrapMode.Clamp, false);
    else
      this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Clamp, false);
    this._state = KaiusIntroBossState.DirectionState.Play;
  }

  public override void Update()
  {
    base.Update();
    // Checking Play first makes the switch to idle happen only once, because _state moves to End
    // in the same step.
    if (this._state == KaiusIntroBossState.DirectionState.Play && !this._owner._AnimationController._IsPlaying)
    {
      this._endStartDirection = true;
      this._state = KaiusIntroBossState.DirectionState.End;
      this._owner.ChangeState(Constants.ObjectState.ActorIdle, true);
    }
  }

  public override void Leave()
  {
    base.Leave();
    if (!((UnityEngine.Object) this._startEffect != (UnityEngine.Object) null))
      return;
    // The effect is deleted by its hash code with zero delay, and the field is cleared so a second
    // Leave does nothing.
    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0.0f);
    this._startEffect = (SimpleEffect) null;
  }

  public enum DirectionState
  {
    /// <summary>
    /// Ready is the default value before the first Enter, and Update ignores it.
    /// </summary>
    Ready,
    Play,
    End,
  }
}
