/*
 * Serves as the base for colossus skill states. On entry it stops movement and turns the boss to
 * face its target, if it has one. On leaving it stops the current animation. PlayEnterAnimation
 * plays the skill clip once, using the attack speed when that speed is above zero.
 */
using UnityEngine;
using Holoville.HOTween;
using InGameDataTypes;
using Global;
using Constants;

public class ColossusBaseSkillState : RaidMonsterSkillStateBase 
{
	public ColossusBaseSkillState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		TargetLookAt();
	}

	protected void TargetLookAt()
	{
		if(_owner._TargetObject != null)
		{
			_owner._MoveController.Stop();
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
	}

	protected void PlayEnterAnimation()
	{
		if( 0f < _owner._AtkSpeed )
		{
			_owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, WrapMode.Once, false);
		}
		else
		{
			_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		_owner._AnimationController.Stop();
	}
}
