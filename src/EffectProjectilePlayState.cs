using UnityEngine;
using Constants;
using Proj;

//! @class EffectProjectilePlayState
//! @brief EffectProjectile 실행 상태
public class EffectProjectilePlayState : BaseProjectileState
{
    protected EffectProjectile _effectProjectile = null;

    //! @fn EffectProjectilePlayState()
    //! @brief 생성자
    public EffectProjectilePlayState() : base()
    {
    }

    //! @fn EffectProjectilePlayState(Projectile owner)
    //! @brief 생성자
    //! @param[in] owner. 이 상태의 실행 주체인 프로젝트
    public EffectProjectilePlayState(Projectile owner) : base(owner)
    {
        _effectProjectile = _owner as EffectProjectile;
    }

    public override void SetOwner(Projectile owner)
    {
        base.SetOwner(owner);

        _effectProjectile = _owner as EffectProjectile;
    }

    //! @fn override void Enter()
    //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 한번 실행된다.
    public override void Enter()
    {
        base.Enter();

        _effectProjectile.transform.localScale = Vector3.one;

        // Without an Animation component, neither Enter nor Update ends this state.
        if(_effectProjectile.animation == null)
        {
            return;
        }
        _effectProjectile.animation.wrapMode = WrapMode.Once;
        _effectProjectile.animation.Play();
    }

    //! @fn override void Update()
    //! @brief 상태 머신의 상태가 갱신될 때 매번 실행된다.
    public override void Update()
    {
        if(_effectProjectile.animation == null)
        {
            return;
        }

        // Ends once the Once-mode clip started in Enter stops.
        if(!_effectProjectile.animation.isPlaying)
        {
            _effectProjectile.ChangeState(ObjectState.CommonEnd);
        }
    }


}
