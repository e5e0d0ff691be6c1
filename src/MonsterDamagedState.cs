/*
 * Plays a one-shot hit reaction and returns to ActorNextActionThink once the animation stops
 * playing. Enter tries the directional clip from GetAniClipName first and falls back to a cached
 * default clip. GetAniClipName reads the owner's pending DamageEvent. Explicit horizontal
 * directions map straight to the right or left clip, and any other direction compares the
 * attacker's ground position against the owner's facing.
 */
using UnityEngine;

public class MonsterDamagedState : BaseMonsterState
{
	protected string _defaultAniName = string.Empty;

	public MonsterDamagedState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// The default is resolved once per state instance. A zero play time for damage_001 is
		// taken to mean the model lacks it, so damage_left_001 is used instead.
		if (string.IsNullOrEmpty(_defaultAniName))
		{
			_defaultAniName = Constants.ActorCommonAniName.damage_001.FastToString();
			if (_owner._AnimationController.GetClipPlayTime(_defaultAniName) == 0f)
			{
				_defaultAniName = Constants.ActorCommonAniName.damage_left_001.FastToString();
			}
		}

		_owner._AnimationController.Stop();
		// A clip with zero play time is treated as absent, so the cached default plays.
		if (_owner._AnimationController.GetClipPlayTime(GetAniClipName()) > 0f)
		{
			_owner._AnimationController.Play(GetAniClipName(), WrapMode.Once);
		}
		else
		{
			_owner._AnimationController.Play(_defaultAniName, WrapMode.Once);
		}
	}

	public virtual string GetAniClipName()
	{
		string aniName = Constants.ActorCommonAniName.damage_001.FastToString();

		if (_owner._TempEvent != null)
		{
			DamageEvent damageEvent = _owner._TempEvent as DamageEvent;
			if (damageEvent != null)
			{
				switch (damageEvent._Direction)
				{
					case ProgressDirection.LeftToRight:
						aniName = Constants.ActorCommonAniName.damage_right_001.FastToString();
						break;
					case ProgressDirection.RightToLeft:
						aniName = Constants.ActorCommonAniName.damage_left_001.FastToString();
						break;
					default:
						// Without an attacker, the target position equals the owner's own
						// position, the direction becomes zero, and the angle decides the side
						// alone.
						Vector3 targetPos = new Vector3(_owner.transform.position.x, 0, _owner.transform.position.z);

						if (damageEvent._Owner != null)
						{
							targetPos = new Vector3(damageEvent._Owner.transform.position.x, 0, damageEvent._Owner.transform.position.z);
						}

						Vector3 nowPos = new Vector3(_owner.transform.position.x, 0, _owner.transform.position.z);

						Vector3 dir = (targetPos - nowPos).normalized;
						// ContAngle values in [0,180) pick the right clip and [180,360] the left;
						// anything outside both keeps damage_001.
						float value = GameUtil.ContAngle(_owner.transform.forward, dir);

						if (value >= 0 && value < 180f)
						{
							aniName = Constants.ActorCommonAniName.damage_right_001.FastToString();
						}
						else if (value >= 180f && value <= 360f)
						{
							aniName = Constants.ActorCommonAniName.damage_left_001.FastToString();
						}
						break;
				}
			}
		}

		return aniName;
	}

	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}

	public override void Leave()
	{
	}
}
