/*
 * Runs destruction in two phases. On entry it creates the destroy effect, uses the effect's clip
 * length as a timeout and removes the HP bar. Update waits until the effect stops or the timeout
 * runs out; DieObject then removes the idle effect, plays the destroy animation once and calls the
 * DestroyComplete hook. In the second phase Update waits for that animation to finish and then
 * asks ObjectManager to kill the object. A StartAni animation event also triggers DieObject
 * directly.
 */
using UnityEngine;

using Constants;

public class DefenseObjectDestroyState : DefenseObjectStateBase
{
    /// <summary>
    /// True during the effect phase. DieObject clears it, which switches Update to waiting on the
    /// animation.
    /// </summary>
    protected bool _bEffect = false;

    /// <summary>
    /// Seconds left before the effect phase is forced to end. It stays 0 when no destroy effect was
    /// created, so the first Update ends that phase.
    /// </summary>
    protected float _lifeTime = 0.0f;

    private SimpleEffect _tempEffect = null;

    public DefenseObjectDestroyState(StageObjectBase owner) : base(owner)
    {
        _DefenseObject = owner as DefenseObjectBase;
    }

    private void EffectStart()
    {
        _DefenseObject.CreateSimpleEffect((int)DefenseObjectActionType.DESTROY, _owner.transform);
        _tempEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.DESTROY);

        if (_tempEffect != null)
        {
            _lifeTime = _tempEffect.GetClipLength();
        }

        _bEffect = true;
    }

    private void DieObject()
    {
        _bEffect = false;

        _DefenseObject.DestroyEffect((int)DefenseObjectActionType.IDLE);
        _owner._AnimationController.Play(_DefenseObject.GetAnimationKey((int)DefenseObjectActionType.DESTROY), WrapMode.Once);


        DestroyComplete();
    }

    private void DestroyObject()
    {
        // 사망 (사이클 완료)
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    /// <summary>
    /// Hook that runs right after the destroy animation starts. The daily dungeon subclass uses it
    /// to move the camera.
    /// </summary>
    public virtual void DestroyComplete()
    {
    }

    public override void Enter()
    {
        if (_DefenseObject == null)
        {
            return;
        }

        EffectStart();
        _DefenseObject.DestroyHpBar();
    }

    public override void Update()
    {
        if (_bEffect == true)
        {
            // For a 1.5-second clip, the phase ends when the effect reports it has stopped or
            // after about 1.5 seconds of accumulated frame time, whichever comes first.
            if ((_tempEffect != null && _tempEffect._IsAnimationPlaying == false) || _lifeTime <= 0) // 이펙트의 재생완료 이거나 이펙트의 강제 재생 종료 시간이 지났을 경우
            {
                DieObject();
                return;
            }
            else
            {
                _lifeTime -= Time.deltaTime;
            }
        }
        else
        {
            if (_DefenseObject._AnimationController._IsPlaying == false)
            {
                DestroyObject();
            }
        }
    }

    public override void Leave()
    {
    }

    /// <summary>
    /// StartAni events trigger DieObject, but every event, handled or not, is still passed on to
    /// the base OnMessage.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProcessEvent = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent ani = evt as AnimationEvent;

                    if (ani != null)
                    {
                        switch (ani._AniEventType)
                        {
                            case AnimationEventType.StartAni:
                                {
                                    DieObject();
                                }
                                break;
                        }
                    }
                }
                break;
        }

        if (isProcessEvent == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }
}
