/*
 * Shows a normal attack number that follows an object or sits at a spawn point, 35 units above it,
 * and plays its animation from the start. LateUpdate repositions it each frame and, once a fade
 * has been started, lowers its alpha over the time left in the animation clip. It is destroyed
 * when the move root's animation has stopped and _CurShowCount is above zero.
 */
using UnityEngine;
using OBTARIX;

public class UICtnNormalAtkValue : UICtnCombatValueBase
{
    protected float _totalRematinTime;
    protected float _curRematinTime;
    protected Animation _animation;

    public UICtnNormalAtkValue()
        : base()
    {
    }

    protected override void Init()
    {
        base.Init();

        _totalRematinTime = 0.0f;
        _curRematinTime = 0.0f;
    }

    public override void Setup(float lifeTime, ObjectBase obj,
        Vector3? offSet, Vector3? spawnPosition,  
        int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
    {
        _moveType = moveType;

        // Follows the object only when both it and an offset are given; otherwise a spawn position
        // is used, and with neither the previous position type stays.
        if (obj != null && offSet.HasValue)
        {
            _object = obj;
            _offset = offSet;
            _positionType = PositionType.ObjectTrace;
        }
        else if (spawnPosition.HasValue)
        {
            _spawnPosition = spawnPosition;
            _positionType = PositionType.SpawnPosition;
        }

        SetAlphas( 1.0f );
        SetupProcess(value, moveType, scale, shake);
        if (_animation != null)
        {
            _animation.Play();
        }
    }

    protected override void SetupProcess(int value, MoveType moveType, bool scale, bool shake)
    {
        UpdatePosition();

        Setting(GetViewCount(value));
    }

    protected override void UpdatePosition()
    {
        base.UpdatePosition();

        transform.position += Vector3.up * 35f;
    }

    // implement UIContainerBase virtual methods
    protected override void SetChild()
    {
        _defaultTrans = transform.FindTransformByName("DefaultRoot");
        _moveTrans = transform.FindTransformByName("MoveRoot");
        _animationTrans = transform.FindTransformByName("Plane001");
        _txtCount = transform.FindTransformByName("TxtCount").GetComponent<SpriteText>();

        _numParentTrans = _animationTrans;

        UICombatValueAniEvent aniEvent = transform.GetComponentInChildren<UICombatValueAniEvent>();

        if (aniEvent != null)
        {
            aniEvent.Init(this);
            _animation = aniEvent.animation;
        }
        // Stops the clip and rewinds every state to time 0 so that Play in Setup starts it from
        // the beginning.
        if (_animation != null)
        {
            _animation.Stop();
            foreach (AnimationState state in _animation)
            {
                state.time = 0.0f;
            }
        }
        Init();
    }

    protected override void LateUpdate()
    {
        if (_moveTrans.animation != null
            && _moveTrans.animation.isPlaying == false
            && _CurShowCount > 0)
        {
            DestroyCombatValue();
        }
        else
        {
            UpdatePosition();
            AlphaManualUpdate();
        }
    }

    protected virtual void AlphaManualUpdate()
    {
        // Alpha is the share of fade time left: with a total of 0.5 and 0.25 remaining it is 0.5.
        // Nothing changes until StartAlphaFadeOut sets both timers.
        if (_totalRematinTime > 0.0f && _curRematinTime > 0.0f)
        {
            SetAlphas(1.0f * (Mathf.Max(0, _curRematinTime) / _totalRematinTime));
            _curRematinTime -= Time.deltaTime;
        }
    }

    public virtual void StartAlphaFadeOut(string str)
    {
        // The fade length is the time left in the current clip: a length of 1.2 at time 0.7 gives
        // 0.5 seconds.
        _curRematinTime = _totalRematinTime = _animation[_animation.clip.name].length - _animation[_animation.clip.name].time;
    }
}
