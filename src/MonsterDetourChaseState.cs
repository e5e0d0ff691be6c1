/*
 * Breaks a stalled chase by running straight ahead for a short, size-dependent time, then returns
 * to ActorChase. If the next frame's step would reach a nav-mesh edge, it samples points to the
 * left and right, picks the one nearer the target and locks onto that escape direction for the
 * rest of the detour. The detour ends early once IsAbleChase finds a path ahead with no nearby
 * allies. It ends at once when the target is gone.
 */
using UnityEngine;

/// <summary>
/// 몬스터 타입별 이벤트 스테이트가 기본이 되는 클래스
/// </summary>
public class MonsterDetourChaseState : BaseMonsterState
{
    protected float _moveTime = 0;
    protected float _remainMoveTime = 0;
    protected float _angle = 0;

    protected Vector3 _dir      = Vector3.zero;
    protected bool    _bEscapeMove = false;

    public MonsterDetourChaseState(MonsterRootBase owner) : base(owner) { }

    protected void LookAtTarget()
    {
        if( _owner._TargetObject != null ) 
            _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x,
                                        _owner.transform.position.y, _owner._TargetObject.transform.position.z));
    }

    public override void Enter()
    {
        LookAtTarget();

        _moveTime       = 0f;
        _angle          = Actor.GetDetourAngle( _owner );

        switch (this._owner._SizeType)
        {
            // Bigger bodies detour longer: 0.5 s by default, up to 1.3 s for SuperLarge.
            case Constants.ActorSizeType.Medium:    _moveTime = 0.7f ; break;
            case Constants.ActorSizeType.Large:     _moveTime = 1.0f ; break;
            case Constants.ActorSizeType.SuperLarge: _moveTime = 1.3f; break;
            default: _moveTime = 0.5f; break;
        }

        _remainMoveTime = _moveTime;
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.run_001), _owner._AtkSpeed, WrapMode.Loop, false);
    }

    public override void Update()
    {
        if (_owner._TargetObject == null)
        {
            DetourChaseEnd();

            return;
        }

        // Distance covered this frame. It also serves as the edge threshold and as the sampling
        // radius below.
        float speed = _owner._RunSpeed * Time.deltaTime;

        if (!_bEscapeMove)
        {
            Vector3 toTarget = Vector3.zero;
            toTarget = _owner._TargetObject.transform.position - _owner.transform.position;

            if (toTarget == Vector3.zero)
                toTarget = _owner.transform.forward;

            toTarget = toTarget.normalized;

            LookAtTarget();

            Vector3 predictionPos = Vector3.zero;
            // Where the owner would be after one frame of running forward.
            predictionPos = _owner.transform.position + _owner._RunSpeed * Time.deltaTime * _owner.transform.forward;

            NavMeshHit navMeshHit;
            if (NavMesh.FindClosestEdge(predictionPos, out navMeshHit, _owner._NavAgentController.walkableMask))
            {
                float dis = Vector3.Distance( navMeshHit.position, _owner._NavAgentController._Agent.transform.position );

                // The escape triggers when the nearest edge is closer to the agent than one
                // frame's step. With _RunSpeed 5 and a 0.02 s frame, the step is 0.1, so an edge
                // within 0.1 starts the escape.
                if( speed > dis )
                {
                    // 두점을 뽑아서 어느쪽으로 탈출하는 것이 유리한지 알아본다.. (레이포인트가 간간히 있다고 가정한다)
                    Vector3 rightRyPos = _owner.transform.position + (_owner._RunSpeed * _remainMoveTime) * _owner.transform.right;
                    Vector3 leftRyPos  = _owner.transform.position + (_owner._RunSpeed * _remainMoveTime) * -_owner.transform.right;

                    // Both side probes reach as far as the remaining detour time could carry the
                    // owner, for example 5 * 0.4 = 2 units each way. Each is snapped to the nav
                    // mesh within one frame's step.
                    NavMeshHit rightNavMeshHit;
                    NavMesh.SamplePosition( rightRyPos, out rightNavMeshHit, speed, _owner._NavAgentController.walkableMask );

                    NavMeshHit leftNavMeshHit;
                    NavMesh.SamplePosition( leftRyPos, out leftNavMeshHit, speed, _owner._NavAgentController.walkableMask );

                    // 대상으로부터 양쪽의 거리   
                    float rightDis = Vector3.Distance( rightNavMeshHit.position, _owner._TargetObject.transform.position );
                    float leftDis  = Vector3.Distance( leftNavMeshHit.position, _owner._TargetObject.transform.position );

                    // Whichever side lands nearer the target wins. An exact tie backs away along
                    // -forward.
                    if ( rightDis < leftDis )   //우측 통과
                        _dir = rightNavMeshHit.position - _owner.transform.position;
                    else if ( rightDis > leftDis )
                        _dir = leftNavMeshHit.position - _owner.transform.position;
                    else
                        _dir = -_owner.transform.forward;

                    _dir.Normalize();
                    // Once set, the direction stays fixed until DetourChaseEnd clears it, so only
                    // one escape choice is made per detour.
                    _bEscapeMove = true;
                }

                
            }
        }

        if (_bEscapeMove)
            _owner._MoveController.Move(_dir * speed);
        else
            _owner._MoveController.Move(_owner.transform.forward * speed);

        // The timer is decremented after the move, so the final frame still moves.
        _remainMoveTime -= Time.deltaTime;
        if ( (_remainMoveTime <= 0f)  || IsAbleChase())
        {
            DetourChaseEnd();
        }
    }

    protected void DetourChaseEnd()
    {
        _bEscapeMove = false;
        _dir = Vector3.zero;
        // Clears the escape state before switching back to ActorChase, so the next detour starts
        // fresh.
        _owner.ChangeState(Constants.ObjectState.ActorChase, true, -1);
    }

    /// <summary>
    /// Chase is possible again when two conditions hold. A nav path must exist to a point the
    /// owner's radius plus 1 ahead. FindActorList must also return nobody of the owner's force
    /// group within radius + 0.01, searched over a full 360 degrees.
    /// </summary>
    protected bool IsAbleChase()
    {
        NavMeshPath path = new NavMeshPath();

        // 몬스터의 방향으로 몬스터의 크기를 더해서 그곳까지의 Path가 유효하고 아군이 없다면 탈출 종료
        // 0.01을 더하지 않으면 길찾기 실패
        if( _owner._NavAgentController._Agent.CalculatePath( _owner.transform.position + _owner.transform.forward * (_owner._Radius + 1f) , path ) == true && 
            SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_owner, _owner._Radius + 0.01f, _owner._ForceGroup, 360f).Count == 0)
        {
            return true;
        }

        return false;
    }

    public override void Leave()
    {
    }
}
