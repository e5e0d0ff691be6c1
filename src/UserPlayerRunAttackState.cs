/*
 * Stops the player and plays the running attack once at the owner's attack speed. Each attack
 * event in the clip sends the damage for that event's key index to the object manager to hand out.
 * The state returns to idle when the clip ends.
 */
using UnityEngine;

/// <summary>
/// Attack swung while running: plays the running attack at attack speed, hits on its attack
/// events, then stands.
/// </summary>
public class UserPlayerRunAttackState : UserPlayerStateBase
{
	public UserPlayerRunAttackState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_atk_001.FastToString(), _owner._AtkSpeed, WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			// Animation events of other types fall through to the base handler.
			if (aniEvent._AniEventType == AnimationEventType.Attack)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner.GetAttackDamage(aniEvent._KeyIndex));
				return true;
			}
		}
		return base.OnMessage(senderObj, evt);
	}
}
