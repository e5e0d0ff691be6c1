/*
 * Ends combat on entry, then switches to ActorIdle once the nav agent's remaining distance is
 * 0.001 or less.
 */
using UnityEngine;

public class MonsterReturnToSpawnPosState : BaseMonsterState {

	public MonsterReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner.EndCombat();
	}
	
	public override void Update()
	{
		if (_owner._NavAgentController.remainingDistance <= 0.001f)
		{
			// 도착한 뒤에 적이 없는 상태라면 Idle로 들어간다.
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
		}
	}
}
