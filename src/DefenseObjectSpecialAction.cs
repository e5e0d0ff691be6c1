/*
 * Plays the special-action effect once. On entry it creates the effect, takes its clip length as a
 * timeout, and removes the HP bar and the idle effect. Update finishes when the effect stops or
 * the time runs out, calls the ClearComplete hook and returns to idle.
 */
using UnityEngine;

public class DefenseObjectSpecialAction : DefenseObjectStateBase
{
    /// <summary>
    /// Stays 0 when no special-action effect exists, so the first Update completes the action
    /// immediately.
    /// </summary>
    protected float _lifeTime = 0.0f;

    private SimpleEffect _tempEffect = null;

    public DefenseObjectSpecialAction(StageObjectBase owner) : base(owner)
    {
        _DefenseObject = owner as DefenseObjectBase;
    }

    private void EffectStart()
    {
        _DefenseObject.CreateSimpleEffect((int)DefenseObjectActionType.SPECIAL_ACTION, _owner.transform);
        _tempEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.SPECIAL_ACTION);

        if (_tempEffect != null)
        {
            _lifeTime = _tempEffect.GetClipLength();
        }
    }

    public override void Enter()
    {
        if (_DefenseObject == null)
        {
            return;
        }

        // 이펙트 셋팅
        EffectStart();

        // hp바 지우기
        _DefenseObject.DestroyHpBar();

        // 방어 오브젝트의 이펙트 지우기
        _DefenseObject.DestroyEffect((int)DefenseObjectActionType.IDLE);
    }

    public override void Update()
    {
        if ((_tempEffect != null && _tempEffect._IsAnimationPlaying == false) || _lifeTime <= 0)
        {
            // The hook runs before the state change, so an override sees the state still active.
            ClearComplete();

            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
        else
        {
            _lifeTime -= Time.deltaTime;
        }
    }

    public virtual void ClearComplete()
    {

    }

    public override void Leave()
    {
    }
}
