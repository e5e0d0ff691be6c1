/*
 * Wraps the owner's current skill object. Enter runs the pre-use step, turns the owner toward the
 * target on the horizontal plane and enters the skill. Update, Leave and OnMessage forward to the
 * skill.
 */
using System;
using UnityEngine;



public class AutoBattlePlayerSkillActionState : AutoBattlePlayerStateBase
{
	protected bool			_isAbleSkillAction = false;



	public AutoBattlePlayerSkillActionState(Player owner) : base(owner)
	{
	}

	protected void SetDelayTime()
	{
		float minDelay = SingletonBase<GameDefines>.Instance.commonSkillDelayTimeMin;
		float maxDelay = SingletonBase<GameDefines>.Instance.commonSkillDealyTimeMax;

		// The float Random.Range includes both ends, so the delay lies between the configured min
		// and max.
		_owner._CommonSkillDelayTime = UnityEngine.Random.Range(minDelay, maxDelay);
	}

	public override void Enter()
	{
		_owner.PreTaskUseSkill();

		if (_owner._TargetObject != null)
		{
			_owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
		}

		if (_owner._CurUsingSkill != null)
		{
			_owner._CurUsingSkill.Enter();
		}
	}


	public override void Update()
	{
		if (_owner._CurUsingSkill != null)
		{
			_owner._CurUsingSkill.Update();
		}
	}

	public override void Leave()
	{
		if (_owner._CurUsingSkill != null)
		{
			// On leaving, the skill's own AI delay replaces the common skill delay; it is read
			// before the skill's Leave runs.
			_owner._CommonSkillDelayTime = _owner._CurUsingSkill._AiSkillDelay;
			_owner._CurUsingSkill.Leave();
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
    {
		if(_owner._CurUsingSkill != null)
		{
			return _owner._CurUsingSkill.OnMessage(senderObj, evt);
		}

		// Without a current skill, every message is left unhandled.
		return false;
    }
}
