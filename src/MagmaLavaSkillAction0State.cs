/*
 * Custom skill-0 state whose Enter, without calling base Enter, stops movement and plays roar_001
 * once at the owner's attack speed.
 */
using UnityEngine;
using Holoville.HOTween;
using Constants;

public class MagmaLavaSkillAction0State : MonsterSkillAction5Base
{
	public MagmaLavaSkillAction0State (MonsterRootBase owner) : base(owner)
	{
		_isCustom = true;
	}

	public override void Enter ()
	{
		_owner._MoveController.Stop ();
		_owner._AnimationController.Play (Constants.ActorCommonAniName.roar_001.FastToString (), _owner._AtkSpeed, WrapMode.ClampForever, false);
	}
}
