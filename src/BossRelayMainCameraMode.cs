/*
 * Follow camera for boss relay. Enter locks onto the hero with a fixed offset from
 * Constants.GameCamera and places the camera at the hero plus that offset. It then aims at a point
 * slightly above the hero along the hero's own up axis.
 */
using UnityEngine;

#region M DIRECTIONMODE
public class BossRelayMainCameraMode : FollowObjectCameraModeBase
{
    public BossRelayMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        _owner.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);

        // offset을 설정
        _owner.SetOffset(Constants.GameCamera.BossRelayLookAtPos);

        // 포지션을 설정
        _owner.transform.position = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + _owner._FollowOffset;

        // 타겟을 바라보게 속성
        _owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.up * 0.03f);

        // Movement 조작 방식을 설정한다.
        SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
    }
}
#endregion
