/*
 * Boss-raid follow camera that trails the hero using offsets held by BossRaidManager. Enter sets a
 * fixed field of view, shows every layer but HideEffect, places the camera at the hero position
 * plus the follow offset, and aims it at the hero raised by a separate offset. Leave clears the
 * owner's add offset.
 */
using UnityEngine;
using Constants;

public class BossRaidPlayerMainCameraMode : FollowObjectCameraModeBase
{

    public BossRaidPlayerMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        _owner._camera.fieldOfView = 25.3f;
        
        if (_owner._camera != null)
        {   //effect exception
            // Setting all bits and then XOR-ing the HideEffect bit leaves every layer visible
            // except that one.
            _owner._camera.cullingMask = -1;
            _owner._camera.cullingMask ^= 1 << LayerMask.NameToLayer("HideEffect");
        }

        // 타겟을 설정
        _owner.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);

        // offset을 설정
        _owner.SetOffset(SingletonGameObjectBase<BossRaidManager>.Instance._CameraTestOffSet);

        // 포지션을 설정
        _owner.transform.position = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + _owner._FollowOffset;

        // 타겟을 바라보게 속성
        _owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + SingletonGameObjectBase<BossRaidManager>.Instance._CameraAddOffSet);

        // Movement 조작 방식을 설정한다.
        SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
    }
    
    public override void Leave()
    {
        base.Leave();
        
        _owner.SetAddOffSet(new Vector3(0, 0f, 0));
    }
}
