using Proj;
using ProtocolHelper;
using UnityEngine;
using Global;
using P2PAutoInvoke;
using Constants;
using Mecro;

namespace AutoInvoke
{
    //! @class AutoInvoke.PurpleRainFinishState
    //! @brief PurpleRain 끝 처리 상태
    public class PurpleRainFinishState : BaseProjectileState
    {
        //! @fn PurpleRainFinishState()
        //! @brief 생성자
        public PurpleRainFinishState() : base()
        {
        }

        //! @fn PurpleRainFinishState(Projectile owner)
        //! @brief 생성자
        //! @param[in] owner. 이 상태의 실행 주체인 프로젝터일
        //!                   PurpleRain
        public PurpleRainFinishState(Projectile owner) : base(owner)
        {
        }

        //! @fn override void Enter()
        //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 실행된다.
        public override void Enter()
        {
            // Marks the projectile finished. Unlike the other finish states, it does not zero the
            // scale first.
            _owner.SetFinished(true);
        }
    }
}
