/*
 * Custom skill 0 for the worm. Enter stops movement and plays roar_001 once at attack speed,
 * without calling base.Enter.
 */
using UnityEngine;


public class PurpleWormSkillAction0State : MonsterSkillAction5Base
{
	public PurpleWormSkillAction0State(MonsterRootBase owner) : base(owner)
	{
		_isCustom = true;
		
	}

	public override void Enter ()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.roar_001), _owner._AtkSpeed, WrapMode.Once, false);
	}
}
