using UnityEngine;

public class SpiderOrcDieState : MonsterDieState
{
	public SpiderOrcDieState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		base.Enter ();
        
		if (_owner._NavAgentController != null)
		{
			//NavMeshAgent의 유니트간 충돌회피는 서로 길을 막고 있는 경우 사망시 path 가 초기화되지 않아 가던길로 돌아가야하는데 그자리서 멈추는 경우가 발생한다
			_owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		_owner._MoveController.Stop();
		//콜라이더 비활성화
		var collider = _owner._PartsController._MeshObject.GetComponent<CapsuleCollider>();
		if (collider != null)
			collider.enabled = false;

		// The boss kill count is recorded on every entry into the die state.
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateBossMonKillCount(_owner._ObjectCode);
	}
}
