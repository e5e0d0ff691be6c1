/*
 * Runs a timed push on an owner object, advanced by a call to Update each frame. In Length mode
 * the owner travels a total of _moveValue along _forceDir, eased with EaseOutQuart over the total
 * time, and each frame moves only by the eased distance gained since the last one. In Velocity
 * mode it moves at a constant _moveValue per second and pauses while touching the target given to
 * SetTarget. When elapsed time reaches the total, DeActiveProcess ends the force, and subclasses
 * override it and MoveOwner to change how the owner is stopped and moved.
 */
using UnityEngine;

[System.Serializable]
public class OutsideForce
{
    public enum MoveType
    {
        Length,
        Velocity,
    }

    public enum ID
    {
        All = -1,
        Default,    // 외부 우선권 없음.... 일방적으로 밀음.
        Velocity,// Default... 타겟이 멈추지 않는 이상,ㅏ 절대 때리는 사람을 타격 X
    }

    // public
    public bool _isAbsoluteValue = false;
	public Vector3 _forceDir;           // 힘을 가할 방향
	public float _moveValue;	        // 힘의 계수

	public float _currentLifeTime;	    // 현재 이 객체가 누적된 시간
	public float _playTotalTime;	    // 총 시간
    public float _playTotalTimeRatio;
    public float _playTimeTick;         // Total/누적된 시간..

    // protected
    protected ObjectBase _owner;        // 밀려날 객체
    protected ObjectBase _target;    // 부딪히는 반대편 타격자

    protected float _playCurTime = 0;
    protected Vector3 _startPos;
    protected float _curTotalValue = 0;
    protected MoveType _moveType = MoveType.Length;

    // state
    public bool _isActive = true;	// 이 객체가 활성화 중인지 여부...

    public int _MoveID { get; protected set; }  //  영구, 아님.
    public int _SenderID { get; protected set; }// 스킬인지, 몬스터인지, 기타 등등인지
    
    public OutsideForce(
        ObjectBase owner, 
        bool isAbsoluteValue, 
        Vector3 forceDir, 
        float moveValue, 
        float totalTime, 
        int senderID,
        MoveType moveType,
        int moveID)
    {
        _isAbsoluteValue = isAbsoluteValue;
        _forceDir = forceDir;
        _moveValue = moveValue;
        _owner = owner;

        if(_owner == null)
        {
            _isActive = false;
            return;
        }

        _playCurTime = 0;
        _playTotalTime = totalTime;
        // Example: a total time of 0.5 s gives 2, so 0.2 s elapsed is 0.4 of the way. A total of 0
        // makes this infinite, but the first tick then reaches the total, so Length mode uses full
        // progress and never multiplies by it.
        _playTotalTimeRatio = 1.0f / _playTotalTime;
        _startPos = _owner.transform.position;
        _moveType = moveType;
        switch(_moveType)
        {
        case MoveType.Length:
            _curTotalValue = 0.0f;
            break;
        case MoveType.Velocity:
            break;
        }
        _MoveID = moveID;
        _SenderID = senderID;
    }

    /// <summary>
    /// Null is ignored, so a target once set cannot be cleared here.
    /// </summary>
    public void SetTarget(ObjectBase target)
    {
        if(target != null)
            _target = target;
    }

    public void Update()
    {
        if(_owner == null)return;
        ToOutsideForce();
    }

    public void ToOutsideForce()
    {
        if(!_isActive)return;

        // Time advances before the move, so the last frame moves with progress clamped to 1 and
        // ends the force in the same call.
        _playCurTime += Time.deltaTime;
        switch(_moveType)
        {
        case MoveType.Length:
            UpdateMoveTypeLength();
            break;
        case MoveType.Velocity:
            UpdateMoveTypeVelocity();
            break;
        }
        

        if(_playCurTime >= _playTotalTime)
        {
            DeActiveProcess();
        }
    }

    protected virtual void DeActiveProcess()
    {
        _isActive = false;
    }

    protected void UpdateMoveTypeLength()
    {
        // EaseOutQuart(시작지점, 끝지점, 현재시간);
        float toRealMoveValue = GameUtil.EaseOutQuart(0.0f,
                                        _moveValue,
                                        _playCurTime >=  _playTotalTime? 1.0f : _playCurTime * _playTotalTimeRatio);
        // Example: with _moveValue 2, 1.5 already moved and an eased value of 1.8 now, the step is
        // 0.3 times _forceDir, so the length of _forceDir scales the distance.
        MoveOwner(GameUtil.CorrectMoveDelta( _forceDir * (toRealMoveValue - _curTotalValue), 0.5f));

        _curTotalValue += (toRealMoveValue - _curTotalValue);
        if( _curTotalValue > _moveValue) // 보장.
            _curTotalValue = _moveValue;
    }

    protected void UpdateMoveTypeVelocity()
    {
        if(_target == null)
        {
            // Example: _moveValue 3 at 0.02 s per frame moves 0.06 along _forceDir each frame.
            MoveOwner(GameUtil.CorrectMoveDelta(_forceDir * _moveValue * Time.deltaTime, 0.5f));
            return;
        }
        

        // target이 살아있을 경우.
        if( Vector3.Distance(_owner.transform.position, _target.transform.position) >
            Mathf.Max(0.003f, _owner._Radius + _target._Radius) )
        {
            // With a target set, the owner moves only while it is farther from the target than
            // their summed radii (at least 0.003), and the clock keeps running while it waits.
            MoveOwner(GameUtil.CorrectMoveDelta(_forceDir * _moveValue * Time.deltaTime, 0.5f));
        }
    }

    /// <summary>
    /// 오버라이드를 위함.
    /// </summary>
    protected virtual void MoveOwner(Vector3 moveDelta)
    {
        _owner._MoveController.MoveOwner(moveDelta);
    }
}
