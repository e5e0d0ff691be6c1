/*
 * Runs a lasting ground effect. It plays the projectile's animation once, switches to CommonEnd
 * when that animation stops, and meanwhile sends itself an Attack event every _atkTick seconds.
 */
using UnityEngine;
using Constants;
using AutoInvoke;
using Proj;

//! @class GroundEffectProjectilePlayState
//! @brief 지속 이펙트의 실행 상태
public class GroundEffectProjectilePlayState : BaseProjectileState
{
    protected float _curTick = 0.0f;
    protected EffectProjectile _effectProjectile = null;
    /// <summary>
    /// Attack interval in seconds; 0.05 gives about twenty Attacks per second.
    /// </summary>
    protected float _atkTick = 0.05f;

    public GroundEffectProjectilePlayState() : base()
    {
    }

    public GroundEffectProjectilePlayState(Projectile owner) : base(owner)
    {
        _effectProjectile = _owner as EffectProjectile;
    }

    public override void SetOwner(Projectile owner)
    {
        base.SetOwner(owner);

        _effectProjectile = _owner as EffectProjectile;
    }

    public override void Enter()
    {
        base.Enter();

        _effectProjectile.transform.localScale = Vector3.one;

        if (_effectProjectile.animation == null)
        {
            return;
        }

        _effectProjectile.animation.wrapMode = WrapMode.Once;
        _effectProjectile.animation.Play();
    }

    public override void Update()
    {
        if(_effectProjectile.animation != null)
        {
            if(!_effectProjectile.animation.isPlaying)
            {
                _effectProjectile.ChangeState(ObjectState.CommonEnd);
            }
        }

        if(_curTick > 0.0f)
        {
            _curTick -= Time.deltaTime;
        }

        // _curTick starts at 0, so the first Update attacks at once; without an Animation
        // component nothing here ends the state and the ticks go on.
        if(_curTick <= 0.0f)
        {
            _curTick = _atkTick;

            _effectProjectile.OnMessage(_effectProjectile, new AnimationEvent(string.Empty, AnimationEventType.Attack));
        }
    }
}
