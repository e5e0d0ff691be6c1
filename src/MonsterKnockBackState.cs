/*
 * A knockback reaction built on MonsterDamagedState. SetActionValue stores the push origin and
 * computes the slide ratio. Enter cancels Bash and KnockBackWeaken forces and buffs, plays
 * knockback_001 through the base Enter and scales AnimationMoving by the ratio. The inherited
 * Update ends the state when the clip stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterKnockBackState : MonsterDamagedState
{
	protected Vector3? _sendPos				= null;
	protected float _ratio					= 1f;
	
	public MonsterKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is Vector3)
		{
			_sendPos = (Vector3)args[0];
		}

		_ratio = 1.0f;
		if (args.Length >= 2)
		{
			if (args[1] is float)
			{
				float overPrice = (float)args[1];
				if (_owner._KnockBackResistance > 0)
				{
					// The ratio is the excess force divided by resistance, capped at 2; for
					// example, 6 / 2 = 3 becomes 2. Zero or negative resistance keeps 1.
					_ratio = overPrice / _owner._KnockBackResistance;

					if (_ratio > 2.0f)
					{
						_ratio = 2.0f;
					}
				}
			}
		}
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();

		List<Buff> buffList = _owner.GetBuffs((int)BuffCodes.KnockBackWeaken);
		if (buffList.Count > 0)
		{
			_owner._MoveController.StopOutsideForceMoveID();

			for (int loopCount = 0, count = buffList.Count; loopCount < count; ++loopCount)
			{
				buffList[loopCount]._IsFinished = true;
			}
		}

		buffList = _owner.GetBuffs((int)BuffCodes.Bash);
		if (buffList.Count > 0)
		{
			_owner._MoveController.StopOutsideForceMoveID();

			for (int loopCount = 0, count = buffList.Count; loopCount < count; ++loopCount)
			{
				buffList[loopCount]._IsFinished = true;
			}
		}

		// The base Enter runs after the competing forces are stopped, so the knockback clip starts
		// from a clean movement state.
		base.Enter();

		_owner._AnimationMoving.SetAnyRatio(_ratio);
		// Cleared only after the clip is chosen and played.
		_owner._TempEvent = null;
	}

	public override string GetAniClipName()
	{
		return Constants.ActorCommonAniName.knockback_001.FastToString();
	}

	public override void Leave()
	{
		base.Leave();

		// Both values are reset so the next knockback starts from ratio 1 with no origin.
		_ratio = 1f;
		_sendPos = null;
	}
}
