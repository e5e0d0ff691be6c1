/*
 * Skill state that first makes the monster face its target and then roars. On Enter, if the target
 * lies more than 60 degrees off the monster's facing, it plays a looping turn clip and starts a
 * 110 degree rotation. Otherwise it starts the skill at once. A MoveEvent message also starts the
 * skill and is consumed there. StartSkill snaps the monster to look at the target, stops movement
 * and plays roar_001 once. Leave runs the base cleanup, then calls Stop(false) on the nav agent.
 */
using UnityEngine;

public class ObdeniaSpiderOrcSkillActionState5 : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaSpiderOrcSkillActionState5(MonsterRootBase owner)
		: base(owner)
	{
        _isCustom = true;
	}
	public override void Enter()
	{
		if (_owner._TargetObject != null)
		{
			Vector3 diff = _owner._TargetObject.transform.position - _owner.transform.position;
			// Zeroing y keeps the angle in the horizontal plane, so a target above or below does
			// not trigger a turn.
			diff.y = 0f;
			float angle = Vector3.Angle(diff.normalized, _owner.transform.forward);
			if (angle > 60f)
			{
				float rotateAngle = 110f;
				// The cross product's y sign picks the side. With forward (0,0,1) and a target at
				// (1,0,0), Cross gives y = -1, so a target on the right plays turnright with +110,
				// and one on the left plays turnleft with -110.
				if (Vector3.Cross(diff.normalized, _owner.transform.forward).y < 0f)
				{
					_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnright_001), WrapMode.Loop);
				}
				else
				{
					rotateAngle *= -1;
					_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnleft_001), WrapMode.Loop);
				}
				_owner._MoveController.RotateToTargetPosition(diff, rotateAngle, 10f);
			}
			else
			{
				StartSkill();
			}
		}
		else
		{
			// With no target the turn check is skipped and the skill starts straight away.
			StartSkill();
		}
	}

	private void StartSkill()
	{
		if (_owner._TargetObject != null)
		{
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.roar_001), WrapMode.Once);

	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isBreak = false;

		// Only MoveEvent is handled here; returning true keeps it from reaching the base handler.
		switch (evt._commonEventType)
		{
			case CommonEventType.MoveEvent:
				StartSkill();
				isBreak = true;
				break;
		}

		if (isBreak)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
