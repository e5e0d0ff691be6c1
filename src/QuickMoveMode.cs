/// <summary>
/// Village mode for moving the camera quickly over buildings. Enter hides the hero's actor if it
/// has one, the dummy players and the building shadows. It also removes the chat UI and move
/// controller, blocks all input types, switches the main camera to BuildingQuickMove, turns on the
/// object manager's quick move mode and opens the UIQuickMoveModeEnd panel. If the village
/// controller is a MyVillageController, it hides nicknames too. While the mode is active, one
/// finger pans the camera through camera messages and two fingers zoom. Leave allows all input
/// again, turns quick move mode off, destroys the end panel by its default name, and shows shadows
/// and nicknames. Leave itself does not touch the hero actor, dummy players, chat UI, move
/// controller or camera mode.
/// </summary>
public class QuickMoveMode : VillageMode {
    
    public QuickMoveMode () {
    }

    #region Public Method
    public override void Enter () {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null) {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity (false);
        }

        SingletonGameObjectBase<ChannelActManager>.Instance.SetActiveDummyPlayers (false);        
        SingletonGameObjectBase<ChatManager>.Instance.DestroyUI ();
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController ();
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput (AllowInputType.None);

        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode ( Constants.CameraModeState.BuildingQuickMove );
        
        SingletonGameObjectBase<ObjectManager>.Instance.ChangeQuickMoveMode (true);
        UIQuickMoveModeEnd.Create ();

        SingletonGameObjectBase<ObjectManager>.Instance.VisibleBuildingsShadow (false);

        VillageManager.MyVillageController village_controller = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        if (village_controller != null) {
            village_controller.VisibleNick (false);
        }
    }

    protected override void OneTouchInputProcess () {
        // Reads only the first touch, so _touches must hold at least one entry. Press, Tap and
        // Release do nothing.
        switch (SingletonGameObjectBase<TouchManager>.Instance._touches [0]._touchState) {            
            case TouchInfoPhase.Begin: {
                    CameraStartMoving cmd = new CameraStartMoving ();
                    SingletonBase<CameraManager>.Instance._mainCamera.OnMessage (null, cmd);
                }
                break;

            case TouchInfoPhase.Press: {
                    
                }
                break;

            case TouchInfoPhase.Move:
            case TouchInfoPhase.Swipe: {
                    // Move and Swipe both pass that touch's position and time deltas, so a swipe
                    // pans the same way as a drag.
                    CameraMoveEvent cmd = new CameraMoveEvent (
                                              SingletonGameObjectBase<TouchManager>.Instance._touches [0]._deltaPosition,
                                              SingletonGameObjectBase<TouchManager>.Instance._touches [0]._deltaTime );
                    SingletonBase<CameraManager>.Instance._mainCamera.OnMessage (null, cmd);
                }
                break;

            case TouchInfoPhase.Tap: {
                }
                break;

            case TouchInfoPhase.Release:
                break;
        }
    }

    protected override void TwoTouchInputProcess () {		
        TwoTouchCameraZoomProcess ();
    }

    public override void Leave () {
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput (AllowInputType.All);
        SingletonGameObjectBase<ObjectManager>.Instance.ChangeQuickMoveMode (false);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer ( UIQuickMoveModeEnd.GetDefaultName (), null );
        SingletonGameObjectBase<ObjectManager>.Instance.VisibleBuildingsShadow (true);

        VillageManager.MyVillageController village_controller = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        if (village_controller != null) {
            village_controller.VisibleNick (true);
        }
    }
    #endregion
}
