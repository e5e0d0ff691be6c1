/*
 * Stun reaction built on the damaged state. When entered with one specific buff in _TempEvent, it
 * first plays the knockback clip, then loops the stun clip with an effect above the head until the
 * buff's total time, counted from Enter, runs out. With any other entry it exits on the first
 * Update, and Leave removes the effect.
 */
using UnityEngine;

public class ObdeniaMonsterStunState : ObdeniaMonsterDamagedState
{
    protected float _stunTime;

    protected SimpleEffect _stunEffect;
    protected bool _isFlying = true;



    public ObdeniaMonsterStunState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public virtual void SetStunEffect()
    {
        _stunEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
            "AssetBundleCacheAutoDelete",
            _owner.transform);

        // The effect is created under the owner's transform and raised by the owner's height plus
        // 0.6 units.
        _stunEffect.transform.position += new Vector3(0.0f, _owner._Height + 0.6f, 0.0f);
    }

    public override void Enter()
    {
        // 넉백처리될 시간이 존재 하면..
        if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == 330130001)
        {
            _owner._AnimationController.Stop();
            _owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_001.FastToString(), UnityEngine.WrapMode.Once);
            _isFlying = true;

            _stunTime = _owner._TempEvent._BuffTotalTime;

            // A negative total time skips the flying phase and uses -0.1, so Update ends the state
            // at once.
            if (_stunTime < 0.0f)
            {
                _isFlying = false;
                _stunTime = -0.1f;
            }

            _owner._TempEvent = null;
        }
        else
        {
            _isFlying = false;
            _stunTime = -0.1f;
        }
    }

    public override void Update()
    {
        // Example: with a total time of 2, the countdown keeps running during the knockback clip,
        // so the stun loop lasts about 2 seconds minus the clip length. If the clip runs longer
        // than that, the state ends as soon as the clip finishes.
        if (_stunTime > 0.0f)
        {
            _stunTime -= Time.deltaTime;
        }

        // 날아가는..
        if (_isFlying)
        {
            if (!_owner._AnimationController._IsPlaying)
            {
                _owner._AnimationController.Play(Constants.ActorCommonAniName.stun_001.FastToString());

                SetStunEffect();
                _isFlying = false;
            }
        }

        // 넉백 처리가 끝났다면..
        if (!_isFlying && _stunTime <= 0.0f)
        {
            // 명령 처리를 설정하지 않았다면..
            if (!_owner.IsPlayingByOrder())
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
        }
    }

    public override void Leave()
    {
        // base.Leave resolves to the damaged state's empty Leave, so only the effect cleanup below
        // has any effect.
        base.Leave();

        if (_stunEffect != null)
        {
            _stunEffect.SelfDestroy();
        }
    }
}
