/*
 * Jitters a GameObject's local position around the spot it held when shaking began, then puts it
 * back. The static Shake finds or adds the component, stops any running shake so the object first
 * returns to rest, and calls ShakeStart. ShakeStart records timing and amplitude and enters the
 * Shake state, after which Update advances UpdateShake every frame. Each tick takes a random angle
 * from the next seed quadrant and scales it by GetShakeRatio to get an offset. When time runs out,
 * ShakeStop restores the stored position, resets the fields, and can remove the component.
 */
using UnityEngine;

/// <summary>
/// 원하는 특정 오브젝트를 진동시킨다
/// </summary>
public class ShakeSupporter : MonoBehaviour
{
    public enum State
    {
        None,
        Shake,
    }

    public enum ShakeType
    {
        Constant,
        Ascend,
        Descend,
    }

    public enum VerticalAxis
    {
        Y,
        Z,
    }

    protected State _state;                         // Shake상태
    protected ShakeType _shakeType;                 // Shake타입
    protected VerticalAxis _verticalAxis;
    protected float _totalShakeTime;                // 전체 Shake시간
    protected float _inTotalShakeTime;              // 전체 Shake시간의 역인수
    protected float _curShakeTime;                  // shake진행 시간
    protected float _totalShakeTickTime;            // Tick shake
    protected float _curShakeTickTime;              // tick계산
    protected float _maxShakeDelta;                 // 최대 흔들림
    protected float _minShakeDelta;                 // 최소 흔들림
    /// <summary>
    /// Degree ranges are visited in this order, so successive ticks alternate between opposite
    /// quadrants: first, third, second, fourth.
    /// </summary>
    protected Vector2[] _seedAngles = new Vector2[ 4 ]; // 시드 angle
    protected int _curSeedIndex;                    // shake 시드
    /// <summary>
    /// Null means no rest position is stored. ShakeStart fills it only when null, and ResetShake
    /// clears it again.
    /// </summary>
    protected Vector3? _originalPosition = null;        // 원본 위치
    protected bool _isSelfDestroy;                  // Shake시간이 끝나면 오브젝트는 파괴된다.

    public static ShakeSupporter Shake( GameObject targetObject, float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f,
        ShakeType shakeType = ShakeType.Constant, VerticalAxis axis = VerticalAxis.Y, bool isSelfDestroy = false )
    {
        if ( targetObject != null )
        {
            ShakeSupporter shakeSupporter = null;

            ShakeSupporter shake = targetObject.GetComponent<ShakeSupporter>();
            if ( shake != null )
            {
                shakeSupporter = shake;
                // Stopping first restores the rest position, so the new shake captures that spot
                // instead of a displaced one, and repeated shakes do not drift.
                shake.ShakeStop();
            }

            if ( shakeSupporter == null )
                shakeSupporter = targetObject.AddComponent<ShakeSupporter>();

            if ( shakeSupporter != null )
            {
                // The flag is only ever set to true here, and ResetShake leaves it alone, so a
                // reused component keeps an earlier self-destroy choice.
                if ( isSelfDestroy )
                    shakeSupporter.SetSelfDestory( true );

                shakeSupporter.ShakeStart( totalShakeTime, maxShakeDelta, shakeTick, shakeType, axis );

                return shakeSupporter;
            }
        }

        // Returned only when targetObject is null.
        return null;
    }

    public static void ShakeStop( GameObject targetObject )
    {
        if ( targetObject != null )
        {
            ShakeSupporter shakeSupporter = targetObject.GetComponent<ShakeSupporter>();
            if ( shakeSupporter != null )
                shakeSupporter.ShakeStop();
        }
    }

    void Awake()
    {
        ResetShake();

        _seedAngles[ 0 ] = new Vector2( 0f, 90f );
        _seedAngles[ 1 ] = new Vector2( 180f, 270f );
        _seedAngles[ 2 ] = new Vector2( 90f, 180f );
        _seedAngles[ 3 ] = new Vector2( 270f, 360f );
    }

    protected void ResetShake()
    {
        _state = State.None;
        _shakeType = ShakeType.Constant;
        _verticalAxis = VerticalAxis.Y;
        _totalShakeTime = 0.0f;
        _inTotalShakeTime = 0.0f;
        _curShakeTime = 0.0f;
        _totalShakeTickTime = 0.0f;
        _curShakeTickTime = 0.0f;
        _maxShakeDelta = 0.0f;
        _minShakeDelta = 0.0f;
        _curSeedIndex = 0;
        _originalPosition = null;
    }

    public void SetSelfDestory( bool self )
    {
        _isSelfDestroy = self;
    }

    public void ShakeStart( float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f,
        ShakeType shakeType = ShakeType.Constant, VerticalAxis axis = VerticalAxis.Y )
    {
        // The short form passes zero as the minimum delta.
        ShakeStart( totalShakeTime, maxShakeDelta, 0.0f, shakeTick, shakeType, axis );
    }

    public void ShakeStart( float totalShakeTime, float maxShakeDelta, float minShakeDelta, float shakeTick, ShakeType shakeType = ShakeType.Constant, VerticalAxis axis = VerticalAxis.Y )
    {
        // Unity's overloaded equality is true for a destroyed component, so a call on one does
        // nothing.
        if ( this == null )
            return;

        if ( _originalPosition == null )
            _originalPosition = gameObject.transform.localPosition;

        _totalShakeTime = totalShakeTime;
        // A zero duration gives an infinite inverse, but the first UpdateShake then stops at once,
        // because elapsed time is already at or past zero.
        _inTotalShakeTime = 1.0f / _totalShakeTime;
        _curShakeTime = 0.0f;
        _maxShakeDelta = maxShakeDelta;
        _minShakeDelta = minShakeDelta;
        _totalShakeTickTime = shakeTick;
        _curShakeTickTime = 0.0f;
        _shakeType = shakeType;
        _state = State.Shake;
        _verticalAxis = axis;
    }

    public void ShakeStop()
    {
        if ( _originalPosition != null )
            this.gameObject.transform.localPosition = _originalPosition.Value;

        ResetShake();

        // Destroy removes only this component, not its GameObject.
        if ( _isSelfDestroy )
            Destroy( this );
    }

    protected void Update()
    {
        switch ( _state )
        {
            case State.Shake:
                UpdateShake();
                break;
        }
    }

    protected void UpdateShake()
    {
        _curShakeTime += Time.deltaTime;
        if ( _curShakeTime >= _totalShakeTime || gameObject == null || enabled == false )
        {
            ShakeStop();
        }
        else
        {
            _curShakeTickTime += Time.deltaTime;
            // The offset changes once per tick and holds between ticks. The accumulator resets to
            // zero, dropping any excess time.
            if ( _curShakeTickTime >= _totalShakeTickTime )
            {
                _curShakeTickTime = 0.0f;

                float s = Random.Range( _seedAngles[ _curSeedIndex ].x, _seedAngles[ _curSeedIndex ].y );
                // With min 0, max 0.2, ratio 1 and s of 60 degrees, r is 0.1 and i is about 0.17.
                // The minimum is added to each component separately.
                float r = _minShakeDelta + ( _maxShakeDelta - _minShakeDelta ) * GetShakeRatio() * Mathf.Cos( s * Mathf.Deg2Rad );
                float i = _minShakeDelta + ( _maxShakeDelta - _minShakeDelta ) * GetShakeRatio() * Mathf.Sin( s * Mathf.Deg2Rad );

                Vector3 shakePos;

                // Axis Z places the second component on Z, for objects that shake in the X–Z
                // plane.
                switch ( _verticalAxis )
                {
                    case VerticalAxis.Z:
                        shakePos = new Vector3( r, 0, i );
                        break;
                    default:
                        shakePos = new Vector3( r, i, 0 );
                        break;
                }

                gameObject.transform.localPosition = _originalPosition.Value + shakePos;

                _curSeedIndex++;

                // Wraps after the last seed so the four quadrants cycle.
                if ( _curSeedIndex > _seedAngles.Length - 1 )
                    _curSeedIndex = 0;
            }
        }
    }

    protected float GetShakeRatio()
    {
        float ratio = 1.0f;

        // Ascend grows from 0 to 1 over the shake and Descend falls from 1 to 0; Constant keeps 1.
        // With a 2 s total at 0.5 s, they give 0.25 and 0.75.
        switch ( _shakeType )
        {
            case ShakeType.Ascend:
                ratio = _curShakeTime * _inTotalShakeTime;
                break;
            case ShakeType.Descend:
                ratio = ( _totalShakeTime - _curShakeTime ) * _inTotalShakeTime;
                break;
        }

        return ratio;
    }
}
