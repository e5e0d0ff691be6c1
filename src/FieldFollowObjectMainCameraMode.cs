/*
 * Follow camera for field, PvP and boss-raid scenes. Enter resets the main camera's forward speeds
 * and look distance, then locks onto the hero with a scene-specific offset and places and aims the
 * camera. It also sets movement-space input and, in hard-mode field stages, shows a screen filter
 * effect parented to the camera. Leave hides the filter but keeps it for the next Enter.
 */
using UnityEngine;
using Constants;

public class FieldFollowObjectMainCameraMode : FollowObjectCameraModeBase
{
    private SimpleEffect _hardModeFilter = null;

    public FieldFollowObjectMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {}

    public override void Enter()
    {
        base.Enter();

        // Both early returns come after base.Enter, so the base setup still runs when there is no
        // main camera or hero.
        if (SingletonBase<CameraManager>.Instance._mainCamera == null)
            return;

        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero == null || SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == null)
            return;
        
        //레이저 이펙트가 흔들림을 방지하기위해 초기화 호출
        SingletonBase<CameraManager>.Instance._mainCamera._ForwardAccelerationMoveSpeed = 0f;
        SingletonBase<CameraManager>.Instance._mainCamera._ForwardMoveSpeed = 0f;
        
        //더블클릭 이동 거리 0으로 초기화: 스킬사용후 이상한 곳으로 튀는 현상 방지
        SingletonBase<CameraManager>.Instance._mainCamera._LookAtDistance = 0f;

        // 타겟을 설정
        _owner.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject,false);

        // PvpField and BossRaid have their own offsets; every other scene type uses
        // FieldFollowLookAtPos.
        switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.PvpField :
                // offset을 설정
                _owner.SetOffset(GameCamera.PvPFollowLookAtPos);
                break;

            case SceneType.BossRaid :                
                _owner.SetOffset(GameCamera.BossRaidLookAtPos);
                break;

            default :
                _owner.SetOffset(GameCamera.FieldFollowLookAtPos);
                break;
        }

        // 포지션을 설정
        _owner.transform.position = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + _owner._FollowOffset;
        
        // 타겟을 바라보게 속성
        _owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position);

        // Movement 조작 방식을 설정한다.
        SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
        
        ShowFilter();
    }
    /// <summary>
    /// Acts only in Field scenes with hard mode on: the effect is created once under the camera
    /// transform and later just reactivated.
    /// </summary>
    private void ShowFilter()
    {
        if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
        {
            if(!SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
                return;
            
            //hardMode Filter
            if(_hardModeFilter == null)
            {
                _hardModeFilter = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567602, "AssetBundleCacheAutoDelete", _owner._camera.transform, null);
            }
            else
            {
                _hardModeFilter.gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Deactivates rather than destroys, so ShowFilter can reuse the same effect.
    /// </summary>
    private void HideFilter()
    {
        if(_hardModeFilter != null)
        {
            _hardModeFilter.gameObject.SetActive(false);
        }
    }

    public override void Leave()
    {
        base.Leave();

        HideFilter();
    }
}
