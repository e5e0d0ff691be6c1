/*
 * Village states for the state machine, each setting up and tearing down hero activity, camera
 * mode, input and UI on Enter and Leave. The base class polls TouchManager on every LateUpdate
 * and, when there are exactly one or two touches, calls a virtual hook that does nothing unless a
 * subclass overrides it. ActiveVillageMode and OtherVillageMode override both hooks to forward
 * released or tapped touches to screen-touch movement. The interaction, full-screen and upgrade
 * modes disable the hero, dummy players or input and restore part of that on Leave. The base Leave
 * resets the camera to None, and it runs only where an override calls base.Leave.
 */
using UnityEngine;

//=====================================
// 이름 : 베이스 마을 모드
//=====================================
/* 
 * FSM 전환을 하면서 마을 관련 모딜을 변경할때는 꼭 이 마을모드를 상속하여 사용한다.
 * private 된 함수를 상속 하려면 virtual로 선언해주어야 하는데 그럴 경우 여러명이 사용할 경우 헷갈림.
 * State를 상속받아서 사용함.
 * 터치 및 조이스틱 이동 컨트롤의 기본이 되는 클래스
 */

public class VillageMode : State<Object>
{
	public override void LateUpdate()
	{
		InputProcess();
	}
	
	protected void InputProcess()
	{
        // Frames with zero touches, or with three or more, fall through the switch and are not
        // handled.
        switch( SingletonGameObjectBase<TouchManager>.Instance._touches.Count )
        {
            case 1:
                //하나의 터치가 있는 상황.
                OneTouchInputProcess();
                break;
            case 2:
                //터치가 2개.
                TwoTouchInputProcess();
                break;
        }
	}

    /// <summary>
    /// 가상 터치의 정보를 토디로 아무행동 안함...!
    /// </summary>
    protected virtual void OneTouchInputProcess()
    {
    }

    /// <summary>
    /// 터치의 정보를 토디로 아무행동 안함...!
    /// </summary>
    protected virtual void TwoTouchInputProcess()
    {
    }

    /// <summary>
    /// 가상 터치의 정보를 토디로 카메라 줌...!
    /// </summary>
    protected void TwoTouchCameraZoomProcess()
    {
        // Requires at least two touches. It packs both fingers' previous and current positions
        // into one event and sends it to the main camera.
        CameraZoomEvent zoomEvent = new CameraZoomEvent
        (
            SingletonGameObjectBase<TouchManager>.Instance._touches[0]._prevPosition,
            SingletonGameObjectBase<TouchManager>.Instance._touches[1]._prevPosition,
            SingletonGameObjectBase<TouchManager>.Instance._touches[0]._currentPosition,
            SingletonGameObjectBase<TouchManager>.Instance._touches[1]._currentPosition
        );

        SingletonBase<CameraManager>.Instance._mainCamera.OnMessage(null, zoomEvent);
    }

	public override void Leave()
	{
		// Overrides that do not call base.Leave skip this camera reset.
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
	}
}

//=====================================
// 이름 : 아무 모드가 아닌 마을 
//=====================================

public class NoneVillageMode : VillageMode
{

}

//=====================================
// 이름 : 움직일 수 있는 마을모드.
//=====================================

public class ActiveVillageMode : VillageMode
{
	//캐릭터가 움직여짐. 
	//컨트롤 가능

	public override void Enter()
	{
        base.Enter();

        // Hero activation and the follow camera are skipped when the hero has no actor root; the
        // remaining UI setup runs either way.
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.VillageFollowObject);
        }

        SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers(true);

        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = true;
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
        {
            UIPlayerStateBar v_uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName()) as UIPlayerStateBar;
            v_uiPlayerStateBar.Refresh();
        }

        SingletonGameObjectBase<InterectionObjectSelecter>.Instance.UpdateSelecter();

        UIProperty.Create();
        SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Small, true);

        // Creates the interaction UI and the move controller. Leave destroys the interaction UI,
        // and the interaction and full-screen modes destroy the move controller on Enter.
        SingletonGameObjectBase<InputController>.Instance.CreateUIInterection();
        SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
        
        UIVillageMenu v_UIVillageMenu = UIVillageMenu.Create();
        
        SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
	}

    public override void Leave()
    {
        // Runs base.Leave first, which resets the camera to None, and then removes the UI that
        // Enter created.
        base.Leave();
        SingletonGameObjectBase<InputController>.Instance.DestroyUIInterection();
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = false;
        }
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIProperty.GetDefaultName());
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIVillageMenu.GetDefaultName());
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRecord.GetDefaultName());
        SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
        SingletonGameObjectBase<AlertManager>.Instance.Hide();
    }

    protected override void OneTouchInputProcess()
    {
        // One and two touches take the same path, so a two-finger gesture is handled as movement
        // rather than zoom.
        ControlMoveProcess();
    }

    protected override void TwoTouchInputProcess()
    {
        ControlMoveProcess();
    }

    protected void ControlMoveProcess()
    {
        // Each touch is checked on its own. Only the Release and Tap phases count, and only under
        // ScreenTouch control, so with any other control type these touches are ignored here.
        for( int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; ++i )
        {
            // 수작업
            switch( SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState )
            {
                case TouchInfoPhase.Release:
                case TouchInfoPhase.Tap:
                    if(SingletonBase<GameInfo>.Instance._ControlTtype  == GameControlType.ScreenTouch)
                    {
                        SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                    }
                    break;
            }
        }

    }
}

//=====================================
// 이름 : 오브젝트를 선택했을때의 상태
//=====================================

public class InterectionObjectVillageMode : VillageMode
{
    public override void Enter()
    {
        // Removes the move controller and blocks all input before the camera changes.
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

        // Virtual, so subclasses pick the camera mode while keeping the rest of Enter.
        SetCameraMode();

        SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(false);

        // The 'as' cast yields null for any other controller type, so nicknames are hidden only
        // when the controller is a MyVillageController.
        VillageManager.MyVillageController myVillageController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;

        if(myVillageController != null)
        {
            myVillageController.VisibleNick(false);
        }
    }

    public override void Leave()
    {
        // Does not call base.Leave, so the interaction camera mode stays until another state
        // changes it.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

        SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(true);

        VillageManager.MyVillageController myVillageController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;

        if(myVillageController != null)
        {
            myVillageController.VisibleNick(true);
        }
    }

    protected virtual void SetCameraMode()
    {
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.ObjectInterection);
    }
}

public class InterectionStatueVillageMode : InterectionObjectVillageMode
{
    protected override void SetCameraMode()
    {
        // Only the camera mode differs from the object interaction mode; input and visibility
        // handling is inherited.
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.StatueInterection);
    }
}

//=====================================
// 이름 : 캐릭빌의 인벤을 확인
//=====================================

public class FullScreenUIMode : VillageMode
{
    public override void Enter()
    {
        // Null-checked here, unlike UpgradeBuildingVillageMode and OtherVillageMode, which require
        // the hero's actor root to exist.
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
        }
		SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers(false);
        
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

        SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(false);
    }

    public override void Leave()
    {
        // Restores input and transparent objects but does not reactivate the hero or dummy
        // players; ActiveVillageMode's Enter turns them back on.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

        SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(true);
    }
}

//=====================================
// 이름 : 건물을 건설/업그레이드 할떄 사용
//=====================================

public class UpgradeBuildingVillageMode : VillageMode
{
    public override void Enter()
    {
        // Uses the hero's actor root without a check, so entering this mode requires a hero actor
        // to exist.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
		SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers(false);

        // 카메라 타입을 잡아줌.
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.BuildingUpgrade);
    }

    public override void Leave()
    {
        // Reverses Enter for the hero and dummy players. The BuildingUpgrade camera mode stays,
        // because base.Leave is not called.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
		SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers(true);
    }
}

//=====================================
// 이름 : 마을에 있지만 타인의 것일 경우
//=====================================
 public class OtherVillageMode : VillageMode
{
    public override void Enter()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
        SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers(true);

        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject);

        // Unlike ActiveVillageMode, this sets the follow target explicitly to the hero's game
        // object and needs the actor root to be non-null.
        SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = true;

        UIProperty.Create();
        UIVillageMenu.Create();
    }

    public override void Leave()
    {
        // base.Leave already sets the camera to None, and the state bar, chat UI, property UI and
        // village menu are then removed.
        base.Leave();
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = false;
        SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIProperty.GetDefaultName());
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIVillageMenu.GetDefaultName());
    }

    protected override void OneTouchInputProcess()
    {
        ControlMoveProcess();
    }

    protected override void TwoTouchInputProcess()
    {
        ControlMoveProcess();
    }

    protected void ControlMoveProcess()
    {
        // Follows the same rules as ActiveVillageMode.ControlMoveProcess: only Release or Tap
        // touches under ScreenTouch control are forwarded to movement.
        for( int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; ++i )
        {
            // 수작업
            switch( SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState )
            {
                case TouchInfoPhase.Release:
                case TouchInfoPhase.Tap:
                    if(SingletonBase<GameInfo>.Instance._ControlTtype  == GameControlType.ScreenTouch)
                    {
                        SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                    }               
                    break;
            }
        }
    }
}
