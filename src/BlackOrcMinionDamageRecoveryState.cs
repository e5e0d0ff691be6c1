/*
 * Plays the damage recovery animation once for a black orc minion, then hands control to
 * next-action thinking when it ends.
 */
using UnityEngine;

public class BlackOrcMinionDamageRecoveryState : BaseMonsterState
{
	public BlackOrcMinionDamageRecoveryState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Stop();
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.damage_recovery_001), WrapMode.Once, false);
	}

	public override void Update()
	{
		// Polled every frame; the state leaves only after the one-shot clip has finished.
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}
}
