/*
 * Drives one object's scripted moving or turning from a per-frame Update. A public Move or Rotate
 * call clears the previous request through Clean, records a mode with its speed, target and finish
 * threshold, and sets _isMoving. Update then dispatches on _moveType to a protected step that
 * moves through the owner's _MoveController or rotates the owner's transform. When a step finds
 * the target reached, it resets the state and sends the owner a Complete MoveEvent; when a
 * followed object is null, it sends Cancel. Only one request is active at a time, because each
 * start call and Stop overwrite the same fields.
 */
using UnityEngine;

/// <summary>
/// 오브젝트 자체 제어 클래스
/// </summary>
public class ObjectSelfMove : ObjectMove.ISelfMove
{
    protected ObjectBase _owner;

    public ObjectMove.MoveType _moveType;	// 이동 타입
    public float _acceleration;				// 가속력 : 미구현
    public Vector3 _moveDir;				// 이동 방향
    /// <summary>
    /// Nullable so Clean can mark that no speed is set. Every start path that sets _isMoving also
    /// sets this, so the per-frame steps read .Value.
    /// </summary>
    public float? _speedValue;					// 속도
    public Vector3 _targetPos;				// 이동 목표 위치
    public bool _isLookAt;					// 이동 시, 바라보기 처리 여부
    public float _lifeTime;					// 일정시간 이동을 위한 시간
    public float _currentLifeTime;			// 일정시간 이동을 위한 시간
    public ObjectBase _targetObject;			// 이동대상 캐릭터
    /// <summary>
    /// Holds a distance in world units for the move modes and an angle in degrees for the rotate
    /// modes, compared with &lt;= in both.
    /// </summary>
    public float _completeValue;			// 도착 범위
    protected bool _isMoving;					// 이동 중

    public ObjectSelfMove( ObjectBase owner )
    {
        _owner = owner;
    }

    #region Mehtod

    public bool _IsMoving
    {
        get { return _isMoving; }
    }

    /// <summary>
    /// Resets every request field so a new mode starts from a known state, and returns _isLookAt to
    /// true.
    /// </summary>
    protected void Clean()
    {
        _moveType = ObjectMove.MoveType.None;
        _moveDir = new Vector3( 0, 0, 0 );
        _speedValue = null;
        _lifeTime = 0;
        _currentLifeTime = 0;
        _targetObject = null;
        _completeValue = 0;
        _targetPos = new Vector3( 0, 0, 0 );
        _isLookAt = true;
        _isMoving = false;
    }

    /// <summary>
    /// This mode has no distance or time check, so it runs until Stop or another start call
    /// replaces it.
    /// </summary>
    public void MoveToDirectionConstVel( Vector3 moveDir, float? speed = null )
    {
        // A missing speed leaves the current request running untouched, because the return comes
        // before Clean; the other move starters behave the same way.
        if ( !speed.HasValue )
            return;

        Clean();

        _moveType = ObjectMove.MoveType.MoveToDirectionConstVel;
        _moveDir = moveDir;
        _speedValue = speed.Value;
        _acceleration = 0;
        _lifeTime = 0;
        _isMoving = true;
    }

    public void MoveToTargetPositionConstVel( Vector3 targetPos, float completeDistance, float? speed = null )
    {
        if ( !speed.HasValue )
            return;

        Clean();

        _moveType = ObjectMove.MoveType.MoveToPostionConstVel;
        _speedValue = speed.Value;
        _completeValue = completeDistance;
        _targetPos = targetPos;
        _isMoving = true;
    }

    public void MoveToTargetObject( ObjectBase targetObject, float completeDistance, float? speed = null )
    {
        if ( !speed.HasValue )
            return;

        Clean();

        _moveType = ObjectMove.MoveType.MoveToTargetObject;

        if ( speed.HasValue )
            _speedValue = speed.Value;

        _targetObject = targetObject;

        // For an Actor target the body radius is added. With _Radius 0.5 and completeDistance 1,
        // the move ends once the centres are within 1.5.
        Actor actor = this._targetObject as Actor;
        if ( actor != null )
            _completeValue = actor._Radius + completeDistance;
        else
            _completeValue = completeDistance;

        _isMoving = true;
    }

    public void MoveToTargetPosition( Vector3 targetPos, float completeDistance, float? speed = null, bool isLookAt = true )
    {
        if ( !speed.HasValue )
            return;

        Clean();

        _moveType = ObjectMove.MoveType.MoveToTargetPosition;
        _speedValue = speed.Value;
        _completeValue = completeDistance;
        _targetPos = targetPos;
        _isLookAt = isLookAt;
        _isMoving = true;
    }

    public void RotateToTargetPosition( Vector3 targetPos, float angularSpeed, float completeAngle )
    {
        Clean();

        _moveType = ObjectMove.MoveType.RotateToTargetPosition;
        // The target position is stored in _moveDir, and RotateToTargetPosition measures the angle
        // between that vector and the owner's forward.
        _moveDir = targetPos;
        _completeValue = completeAngle;
        _speedValue = angularSpeed;
        _isMoving = true;
    }

    public void RotateToTargetObject( ObjectBase targetObject, float angularSpeed, float completeAngle )
    {
        Clean();

        _moveType = ObjectMove.MoveType.RotateToTargetObject;
        _targetObject = targetObject;
        _completeValue = completeAngle;
        _speedValue = angularSpeed;
        _isMoving = true;
    }

    public void Update()
    {
        // Stopped or finished requests skip all work, so Update can be called every frame
        // regardless of state.
        if ( !_isMoving )
            return;

        switch ( _moveType )
        {
            case ObjectMove.MoveType.MoveToTargetObject:        // 타겟 캐릭터로만 이동
                MoveToTargetObject();
                break;

            case ObjectMove.MoveType.MoveToTargetPosition:      // 목표 위치로 이동
                MoveToTargetPosition();
                break;

            case ObjectMove.MoveType.RotateToTargetPosition:    // 일정한 각속도로 목표 위치를 향해 회전
                RotateToTargetPosition();
                break;

            case ObjectMove.MoveType.RotateToTargetObject:      // 일정한 각속도로 목표 캐릭터를 향해 회전
                RotateToTargetObject();
                break;

            case ObjectMove.MoveType.MoveToDirectionConstVel:   // 일정 속도로 지정 방향으로 이동
                MoveToDirectionConstVel();
                break;

            case ObjectMove.MoveType.MoveToPostionConstVel:     // 일정 속도로 목표위치로 이동
                MoveToPostionConstVel();
                break;
        }
    }

    /// <summary>
    /// 일정 속도로 일정 방향으로 이동
    /// </summary>
    protected void MoveToDirectionConstVel()
    {
        // Displacement is direction times speed times frame time: speed 5 at 0.02 s moves 0.1
        // units. _moveDir is not normalized here, so its length scales the speed.
        _owner._MoveController.Move( _moveDir * _speedValue.Value * Time.deltaTime );
    }

    /// <summary>
    /// 일정 속도로 지정한 위치까지 이동
    /// </summary>
    protected void MoveToPostionConstVel()
    {
        // Runs the same per-frame step as MoveToTargetPosition; only the stored mode differs.
        MoveToTargetPosition();
    }

    /// <summary>
    /// 목표 캐릭터로만 이동
    /// </summary>
    protected void MoveToTargetObject()
    {
        if ( null != _targetObject )
        {
            // 이동
            _targetPos = _targetObject.transform.position;
            // The look point uses the owner's own height, so the owner turns only about Y and does
            // not tilt toward a higher or lower target.
            _owner.transform.LookAt( new Vector3( _targetPos.x, _owner.transform.position.y, _targetPos.z ) );

            // Direction is rebuilt each frame from the target's current position, so the owner
            // follows a target that keeps moving.
            Vector3 moveDir = (_targetPos - _owner.transform.position).normalized;
            _owner._MoveController.Move( moveDir * _speedValue.Value * Time.deltaTime );

            bool isComplete = false;

            // Distance is checked after this frame's move, so arrival is reported in the same
            // frame the owner enters range.
            if ( Vector3.Distance( _owner.transform.position, _targetPos ) <= _completeValue )
                isComplete = true;

            // 도착
            if ( isComplete )
            {
                _isMoving = false;
                // State is cleared before OnMessage, so a handler that starts a new move from the
                // Complete event keeps that move instead of having it wiped.
                Clean();
                _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Complete ) );
            }
        }
        else
        {
            // 타겟 오브젝트 삭제로 이동 중단
            _isMoving = false;
            Clean();
            _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Cancel ) );
        }
    }

    /// <summary>
    /// 목표 위치로 이동
    /// </summary>
    protected void MoveToTargetPosition()
    {
        // For this mode _targetPos stays fixed for the whole request, unlike the object-follow
        // step, which refreshes it each frame.
        Vector3 moveDir = (_targetPos - _owner.transform.position).normalized;
        _owner._MoveController.Move( moveDir * _speedValue.Value * Time.deltaTime );

        bool isComplete = false;

        if ( Vector3.Distance( _owner.transform.position, _targetPos ) <= _completeValue )
            isComplete = true;

        // 도착
        if ( isComplete )
        {
            _isMoving = false;
            Clean();
            _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Complete ) );
        }
    }

    /// <summary>
    /// 목표 방향을 바라보도록 회전
    /// </summary>
    protected void RotateToTargetPosition()
    {
        float angle = Vector3.Angle( _moveDir, _owner.transform.forward );

        if ( angle <= _completeValue )
        {
            _isMoving = false;

            Clean();

            _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Complete ) );
        }
        else
        {
            // Turns by positive yaw only. For example, 90 deg/s at 0.02 s turns 1.8 degrees per
            // frame until the angle check passes.
            _owner.transform.Rotate( 0f, _speedValue.Value * Time.deltaTime, 0f );
        }
    }

    /// <summary>
    /// 목표 오브젝트를 바라보도록 회전
    /// </summary>
    protected void RotateToTargetObject()
    {
        if ( _targetObject != null )
        {
            Vector3 direction = _targetObject.transform.position - _owner.transform.position;
            // The height difference is dropped, so only the horizontal bearing counts toward the
            // angle and the turn.
            direction.y = 0;

            float angle = Vector3.Angle( direction, _owner.transform.forward );
            // In Unity's left-handed axes, a target on the owner's right gives cross.y below zero,
            // and this sign picks the turn direction.
            Vector3 cross = Vector3.Cross( direction.normalized, _owner.transform.forward );

            if ( angle <= _completeValue )
            {
                _isMoving = false;

                Clean();

                _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Complete ) );
            }
            else
            {
                float rotateAmount = _speedValue.Value * Time.deltaTime;
                // Clamping to the remaining angle prevents overshoot. At 180 deg/s and 0.02 s the
                // step is 3.6 degrees, but with 2 degrees left it turns only 2.
                rotateAmount = Mathf.Min( angle, rotateAmount );

                if ( cross.y < 0 )
                { }
                else
                {
                    // Negative yaw turns left toward a target on that side; cross.y below zero
                    // keeps positive yaw, which turns right.
                    rotateAmount *= -1;
                }

                _owner.transform.Rotate( 0f, rotateAmount, 0f );
            }
        }
        else
        {
            _isMoving = false;

            Clean();

            _owner.OnMessage( _owner, new MoveEvent( MoveEventType.Cancel ) );
        }
    }

    public void Stop()
    {
        // Stop sends no event to the owner; it only clears the request.
        Clean();
    }

    #endregion
}
