/*
 * On death, runs the base die logic, then stops movement, zeroes the nav agent radius, disables
 * the mesh's capsule collider if there is one, and records the boss kill on the stage.
 */
using UnityEngine;

// 바포메트 사망 상태
public class BaphometDieState : MonsterDieState
{
    public BaphometDieState(MonsterRootBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        base.Enter();

        if (_owner._NavAgentController != null)
			_owner._NavAgentController.radius = 0;

        _owner._MoveController.Stop();

        CapsuleCollider collider = _owner._PartsController._MeshObject.GetComponent<CapsuleCollider>();
        if(collider != null)
        {
            collider.enabled = false;
        }

        
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateBossMonKillCount(_owner._ObjectCode);		
    }
}
