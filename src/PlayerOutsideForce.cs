/*
 * Pushes an Actor through its Rigidbody, one step per FixedUpdate call. A negative playTime
 * selects open-ended mode: force changes by acceleration each step, the owner moves while force
 * stays positive, and lifeTime can set a time limit. Otherwise the push lasts playTime seconds,
 * with speed cut to 0.5, 0.3 and 0.1 of force across its phases. Both modes keep the owner's
 * rotation to yaw only, and an absolute push is flattened and clears horizontal velocity at
 * construction.
 */
using UnityEngine;

[System.Serializable]
public class PlayerOutsideForce
{
    /// <summary>
    /// This value is kept between steps, so at an exact phase boundary, such as a tick of exactly
    /// 0.4 of the total, no branch matches and the last ratio is reused.
    /// </summary>
    private float ratio = 1.0f;
    
    protected Actor _owner;
    
    public bool _isAbsoluteValue = false;
    public Vector3 _forceDir;
    public float _force;
    public float _lifeTime;
    public float _currentLifeTime;
    
    
    public float _playTotalTime;
    public float _playTotalratio;
    public float _playTimeTick;
    
    
    public float _acceleration = 1.0f;
    
    public bool _isActive = true;
    
    public PlayerOutsideForce(Actor owner,
                              bool isAbsoluteValue,
                              Vector3 forceDir,
                              float force,
                              float acceleration,
                              float lifeTime,
                              float playTime)
    {
        _isAbsoluteValue = isAbsoluteValue;
        _forceDir = forceDir;
        _force = force;
        _acceleration = acceleration;
        _lifeTime = lifeTime;
        
        _owner = owner;
        
        _playTotalTime = playTime;
        _playTotalratio = 1.0f / _playTotalTime;
        
        _playTimeTick = 0;
        
        if(isAbsoluteValue)
        {
            // 블핸 문제 발생시 여기부터 살펴봅니다.
            _forceDir = new Vector3(_forceDir.x, 0, _forceDir.z);
            // 단, y항을 가지고 다니면 날아갑니다.

            _owner.rigidbody.velocity = new Vector3(0, _owner.rigidbody.velocity.y, 0);
        }
    }

    public void FixedUpdate()
    {
        if(_owner == null)return;
        
        ToOutsideForce();
    }
    
    public void ToOutsideForce()
    {
        if(!_isActive)return;
        
        if(_playTotalTime < 0)
        {
            // Example: force 5, acceleration -10 and a 0.02 s step lower force by 0.2 each step,
            // so it reaches 0 after 25 steps, which ends the push.
            _force += _acceleration * Time.fixedDeltaTime;
            if(_force > 0)
            {
                _owner.rigidbody.MovePosition(_owner.transform.position + _forceDir * _force * Time.fixedDeltaTime);

                _owner.transform.rotation = Quaternion.Euler(new Vector3(0, _owner.transform.eulerAngles.y, 0));

                // A negative lifeTime means no time limit, so only force reaching 0 ends the push.
                if(_lifeTime >= 0)
                {
                    _currentLifeTime += Time.fixedDeltaTime;
                    if(_currentLifeTime >= _lifeTime)
                        _isActive = false;
                }
            }
            else
                _isActive = false;
        }
        else
        {
            _playTimeTick += Time.fixedDeltaTime;
            
            // Example: with playTime 1 s, force 10 and a 0.02 s step, each step moves 0.1, then
            // 0.06 after 0.4 s, then 0.02 after 0.7 s, times the length of _forceDir.
            if(_playTimeTick > 0 && _playTimeTick < _playTotalTime * 0.4f)
            {
                ratio = 0.5f;
            }
            else if(_playTimeTick > _playTotalTime * 0.4f && _playTimeTick < _playTotalTime * 0.7f)
            {
                ratio = 0.3f;
            }
            else if(_playTimeTick > _playTotalTime * 0.7f && _playTimeTick < _playTotalTime)
            {
                ratio = 0.1f;
            }
            
            _owner.rigidbody.MovePosition(_owner.transform.position + _forceDir * _force * Time.fixedDeltaTime * ratio);


            //전강체서 flipX처럼 회전 자체를 없엔다.
            _owner.transform.rotation = Quaternion.Euler(new Vector3(0, _owner.transform.eulerAngles.y, 0));

            if(_playTimeTick >= _playTotalTime)
            {
                // On finishing, horizontal velocity is cleared and vertical velocity is kept.
                _owner.rigidbody.velocity = new Vector3(0, _owner.rigidbody.velocity.y, 0);
                _isActive = false;
            }
        }
    }
}
