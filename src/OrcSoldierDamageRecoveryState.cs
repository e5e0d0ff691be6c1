/*
 * Plays the damage recovery clip once on entry. Each update then checks whether the clip is still
 * playing, and once it has stopped, control moves to the next-action-think state.
 */
using UnityEngine;

public class OrcSoldierDamageRecoveryState :	BaseMonsterState
{
	public OrcSoldierDamageRecoveryState(MonsterRootBase owner) : base(owner) { }
	
	public override void Enter()
	{
		_owner._AnimationController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.damage_recovery_001.FastToString<Constants.ActorCommonAniName>(), WrapMode.Once, false);
	}
	
	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
		}
	}
}
