using ProtocolHelper;
using UnityEngine;
using Global;
using P2PAutoInvoke;
using OBTARIX;
using Network;
using NetProxy;
using Constants;
using Mecro;
using Proj;

//! @class EffectProjectileReadyState
//! @brief EffectProjectile 시작 상태
public class EffectProjectileReadyState : BaseProjectileState
{
    protected float _delayTime = 0.0f;
    protected EffectProjectile _effectProjectile = null;

    //! @fn EffectProjectileReadyState()
    //! @brief 생성자
    public EffectProjectileReadyState() : base()
    {
    }

    //! @fn EffectProjectileReadyState(Projectile owner)
    //! @brief 생성자
    //! @param[in] owner. 이 상태의 실행 주체인 투사체
    public EffectProjectileReadyState(Projectile owner) : base(owner)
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
        if (_effectProjectile == null)
        {
            _effectProjectile = _owner as EffectProjectile;
        }
        
        // Copied from the projectile. Zero or less moves to CommonMove on the first Update.
        _delayTime = _effectProjectile._DelayTime;
    }

    //! @fn override void Update()
    //! @brief 상태 머신의 상태가 갱신될 때 매번 실행된다.
    public override void Update()
    {
        // Separate checks let the frame that crosses zero change state.
        if (_delayTime > 0.0f)
        {
            _delayTime -= Time.deltaTime;
        }

        if (_delayTime <= 0.0f)
        {
            _owner.ChangeState(ObjectState.CommonMove);
        }
    }

    //! @fn override void Leave()
    //! @brief 상태 머신이 해당 상태에서 다른 상태로 전이되었을 때 한번 실행된다.
    public override void Leave()
    {
        // Cleared so the next Enter reloads the delay.
        _delayTime = 0.0f;
    }
}
