/*
 * Skill 0 for the lich is a roar: on entry it stops movement and plays roar_001 once. The override
 * does not call base.Enter, so only these two steps run.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Constants;

public class LichSkillAction0State : MonsterSkillAction5Base
{
  //============================================================================
  public LichSkillAction0State(MonsterRootBase owner)
  : base(owner)
  {
      _isCustom = true;
  }

  //============================================================================
  #region ActorBaseState override methods

  //============================================================================
  public override void Enter()
  {
    _owner._MoveController.Stop();
    _owner._AnimationController.Play(ActorCommonAniName.roar_001.FastToString(), WrapMode.Once);
  }
  #endregion
}
