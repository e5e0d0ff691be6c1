/*
 * Plays the boss intro before combat. Enter hides the HUD, blocks input and loads the asset bundle
 * named by the monster's camera_key. Update then walks _step through show, wait, camera hand-off
 * and hide, advancing partly on callbacks, and finally requests the Start state. Leave unloads
 * that bundle and restores HUD, input and the player raid camera.
 */
using UnityEngine;

public class BossRaidIntroState : BossRaidStateBase {
    /// <summary>
    /// Intro progress: 0 waits for the bundle, 1 shows the direction, 2 waits for it to stop, 3
    /// hands off to the camera mode, 4 and 6 wait for callbacks, 5 hides, 7 enters Start, and 8
    /// idles.
    /// </summary>
    protected int _step;
    /// <summary>
    /// Gates Update; Enter sets it and Leave clears it, so Update does nothing once the state is
    /// left.
    /// </summary>
    protected bool _showIntro;
    protected UIBossDirection _bossDirection;
	protected BossDirectionMainCameraMode _cameraMode;

    #region State Func
    public override void Enter()
    {
		SingletonBase<CameraManager>.Instance._mainCamera.camera.fieldOfView = 25.3f;
		SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
        // Input stays blocked for the whole intro; Leave calls SetAllowedInput with no argument to
        // restore it.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        _step = 0;
        
        int cameraKey = (int)SingletonGameObjectBase< OBTARIX.DataTable>.Instance.GetData(
            SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode, "camera_key");
        // The bundle callback moves _step from 0 to 1; until then Update finds no matching case
        // and waits.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(cameraKey, () =>
        {
            _step++;
        });
        
        _showIntro = true;
    }

    public override void Update()
    {
        base.Update();
        if (_showIntro)
        {
            // Steps 0, 4, 6 and 8 have no case, so those frames idle until a callback moves _step
            // on.
            switch (_step)
            {
                case 1:
                    // The camera string is looked up by raid code, while the bundle key in Enter
                    // uses the monster code.
                    string cameraStr = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                        SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RaidCode, "camera");
                    _bossDirection = UIBossDirection.Create(SingletonGameObjectBase<ObjectManager>.Instance.FindObject(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode));
                    _bossDirection.BossRaidShow(cameraStr);
                    _step++;
                    
                    break;
                case 2:
                    if (_bossDirection != null)
                    {
                        if (_bossDirection.IsPlay == false)
                        {
                            _step++;
                        }
                    }
                    
                    break;
				case 3:
					if(_cameraMode == null)
					{
						_cameraMode = SingletonBase<CameraManager>.Instance._mainCamera.GetCurrentStateAsControlCameraModeBase() as BossDirectionMainCameraMode;
						
					}
					// With no boss camera mode found, the step advances twice here without
					// waiting for a finish callback.
					if( _cameraMode != null && _cameraMode._isPlaying == false || _cameraMode == null)
					{
						if (_bossDirection != null)
						{
							if (_bossDirection.IsPlay == false)
							{
								if (_cameraMode != null)
								{
									// With a camera mode present, _step goes from 3 to 4 right
									// away and to 5 when the finish callback fires, so step 4
									// waits on it.
									_cameraMode.SetFinishState(
										()=>
										{
											_step++;
										});
								}
								else
								{
									_step++;
								}
								_step++;
							}
						}
					}
                    
                    break;
                case 5:

                    if (_bossDirection != null)
                    {
                        _bossDirection.BossRaidHide(() =>
                        {
                            _step++;
                        });
                        // _step moves from 5 to 6 at once, so the hide is requested only one time;
                        // the callback then moves it to 7.
                        _step++;
                    }
                    break;
                // Step 7 is reached only after the hide callback; BossRaidHide destroys the panel,
                // so _bossDirection reads null from the next frame and Start is entered here.
                case 7:
                    if (_bossDirection == null)
                    {
                        SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Start);
                        // Moves on to 8, which has no case, so Start is requested only once.
                        _step++;
                    }
                    break;
            }
        }
        
    }

	public override void Leave ()
	{
		base.Leave ();
        _showIntro = false;
        _step = 0;
        _bossDirection = null;
		_cameraMode = null;
        // Looks up the same camera_key as Enter so that the bundle loaded there is the one
        // unloaded.
        int cameraKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
            SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode, "camera_key");
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(cameraKey, true);

        // HUD, input and camera are restored here whatever step the intro reached, so leaving
        // early still undoes Enter.
        SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput();
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
	}
    #endregion
}
