/*
 * Base skill state for elemental bosses that plays the clip chosen by _aniNum once on entry and
 * stops animation on exit.
 */
using UnityEngine;
using Constants;

public class ElementalBaseSkillState : RaidMonsterSkillStateBase
{
	protected int _aniNum = 0;
	
	public ElementalBaseSkillState(MonsterRootBase owner) : base(owner)
	{}
	
	public override void Enter ()
	{
		// With no target the state plays nothing and leaves movement untouched.
		if (_owner._TargetObject != null)
		{
			_owner._MoveController.Stop();
			if(_owner._AtkSpeed > 0)
			{
				_owner._AnimationController.Play(GetSkillAnimationName(),	_owner._AtkSpeed, WrapMode.Once, false);
			}
			else
			{
				_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
			}
		}
	}	
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(_aniNum);
	}
	
	public override void Leave()
	{
		base.Leave();
		_owner._AnimationController.Stop();
	}

}
