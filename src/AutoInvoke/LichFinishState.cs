using UnityEngine;
using Proj;

namespace AutoInvoke
{
    //! @class AutoInvoke.LichFinishState
    //! @brief 화살 끝 처리 상태
    public class LichFinishState : BaseProjectileState
    {
        //! @fn LichFinishState()
        //! @brief 생성자
        public LichFinishState() : base()
        {
        }

        //! @fn LichFinishState(Projectile owner)
        //! @brief 생성자
        //! @param[in] owner. 이 상태의 실행 주체인 프로젝터일
        public LichFinishState(Projectile owner) : base(owner)
        {
        }

        //! @fn override void Enter()
        //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 실행된다.
        public override void Enter()
        {
            // Scale zero hides the projectile before it is marked finished.
            _owner.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            _owner.SetFinished(true);
        }
    }
}
