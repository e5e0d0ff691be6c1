/*
 * Keeps a monster stopped for a set delay, then switches to a chosen next state and passes one
 * float argument along.
 */
using UnityEngine;

public class MonsterSkillDelayState : BaseMonsterState
{
	private float _delay;

	private float _actionValue;

	private Constants.ObjectState _nextState = Constants.ObjectState.ActorSkillAction;

	public MonsterSkillDelayState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		// Expects a float delay, an int state and a float value, and the unboxing casts need
		// exactly those types. With fewer than three arguments the old values stay, and the next
		// state starts as ActorSkillAction.
		if (args.Length >= 3)
		{
			_delay = (float)args[0];
			_nextState = (Constants.ObjectState)(int)args[1];
			_actionValue = (float)args[2];
		}
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
	}

	public override void Update()
	{
		_delay -= Time.deltaTime;
		if (_delay <= 0f)
		{
			_owner.ChangeState(_nextState, args: new object[1] { _actionValue });
		}
	}
}
