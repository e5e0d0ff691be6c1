/// <summary>
/// On death, runs the base die logic, then zeroes the nav agent radius, stops the move controller
/// and disables the body's capsule collider. After that the body no longer takes part in avoidance
/// or collisions.
/// </summary>
public class ColossusBaseDieState : MonsterDieState
{
    public ColossusBaseDieState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        if (_owner._NavAgentController != null)
        {
            _owner._NavAgentController.radius = 0;
        }

        // 무브 컨트롤 정지
        if (_owner._MoveController != null)
        {
            _owner._MoveController.Stop();
        }
        
		UnityEngine.CapsuleCollider bodyCollider = _owner._PartsController._MeshObject.GetComponent<UnityEngine.CapsuleCollider>();
        if(bodyCollider != null){
			bodyCollider.enabled= false;
		}
    }
}
