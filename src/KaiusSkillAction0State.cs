/*
 * Roar skill built on the skill-action-5 base with _isCustom set. Its Enter replaces the base
 * entry and only stops movement and plays roar_001 clamped.
 */
using UnityEngine;
using ActorCommonAniName = Constants.ActorCommonAniName;

public class KaiusSkillAction0State : MonsterSkillAction5Base
{
  public KaiusSkillAction0State(MonsterRootBase owner)
    : base(owner)
  {
    _isCustom = true;
  }

  public override void Enter()
  {
    this._owner._MoveController.Stop();
    this._owner._AnimationController.Play(EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.roar_001), WrapMode.Clamp, false);
  }
}
