/*
 * Plays boss introduction cinematics: fades cover bars in and out, shows a boss or prop name, and
 * moves the main camera or hands it off. No public sequence starts while IsPlay is set. Each one
 * stores the caller's callback in _completeAction, sets IsPlay and starts HOTween tweens. Its last
 * tween's completion runs OnComplete or OffComplete, which clear IsPlay and fire the callback.
 * Hide and BossRaidHide end in OffComplete, which also destroys the container. BossRaidHide
 * finishes at once without fading.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIBossDirection : UIContainerBase
{
	#region VARIABLE
	protected Transform _lowerCenterContainer = null;
	protected Transform _upperCenterContainer = null;

	protected PackedSprite _imgTop = null;
	protected PackedSprite _imgBottom = null;

	protected PackedSprite _imgPattern_L = null;
	protected PackedSprite _imgPattern_R = null;

	protected SpriteText _txtBossName = null;

	/// <summary>
	/// Durations in seconds. Hide fades the patterns and name in 0.7 of _coverHideTime so they
	/// vanish before the covers.
	/// </summary>
	private float _coverShowTime = 1.0f;
	private float _coverHideTime = 1.0f;
	private float _nameShowTime = 1.0f;

	/// <summary>
	/// Callback of the running sequence. Each new sequence overwrites it.
	/// </summary>
	private System.Action _completeAction = null;

	/// <summary>
	/// Set only by Setup(ObjectBase). While it is null, Show and BossRaidShow skip all camera work.
	/// </summary>
	private ObjectBase _bossObj = null;
	/// <summary>
	/// Set only when a camera resource loads. While it is set, Hide and BossRaidHide leave the
	/// camera where it is instead of tweening it back to the hero.
	/// </summary>
	private GameObject _cameraMover = null;
	/// <summary>
	/// Look position for the branch without a camera resource: the follow offset added to the boss
	/// position, raised by the boss height.
	/// </summary>
	private Vector3 _target;
	public bool _isPlayingCameraDirection;
	#endregion

	#region FUNCTION
	public static string GetDefaultName()
	{
		return "UIBossDirection";
	}
	
	public static UIBossDirection Create()
	{
		UIBossDirection ui = UIContainerBase.Create<UIBossDirection>(GetDefaultName(), 351060);
		
		ui.Setup();
		
		return ui;
	}

	public static UIBossDirection Create(ObjectBase bossObj)
	{
		UIBossDirection ui = UIContainerBase.Create<UIBossDirection>(GetDefaultName(), 351060);
		
		ui.Setup(bossObj);
		
		return ui;
	}

	/// <summary>
	/// True from the start of a sequence until OnComplete or OffComplete runs. Every entry point
	/// returns early while it is set.
	/// </summary>
	public bool IsPlay{ get; protected set; }
	#endregion

	/// <summary>
	/// Clears the base back-input flag for this panel.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	#region SET
	protected override void SetChild()
	{
		base.SetChild();

		_lowerCenterContainer = FindChildComponent<Transform>(transform, "_lowerCenterContainer");

		_imgBottom = FindChildComponent<PackedSprite>(_lowerCenterContainer, "_imgBottom");
		
		_imgPattern_L = FindChildComponent<PackedSprite>(_imgBottom.transform, "_imgPattern_L");
		_imgPattern_R = FindChildComponent<PackedSprite>(_imgBottom.transform, "_imgPattern_R");

		_txtBossName = FindChildComponent<SpriteText>(_imgBottom.transform, "_txtBossName");

		_upperCenterContainer = FindChildComponent<Transform>(transform, "_upperCenterContainer");

		_imgTop = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTop");
	}

	public void Setup()
	{
		IsPlay = false;
		
		SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
	}

	public void Setup(ObjectBase bossObj)
	{
		_bossObj = bossObj;
		IsPlay = false;
		SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		// The covers start inactive. Only the branch without a camera resource in Show or
		// BossRaidShow activates them, so with a camera resource their fades run on inactive
		// objects.
		_imgTop.gameObject.SetActive(false);
		_imgBottom.gameObject.SetActive(false);
	}
	#endregion

	#region CALLBACK
	public bool Show(System.Action action = null)
	{
		if(IsPlay == true)
		{
			return false;
		}

        // The zone gate navigator is hidden for the cinematic except in boss raid scenes. Hide
        // shows it again under the same test.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.BossRaid)
        {
	        ZoneGateNavigator.Hide();
        }
		Tweener tweener = HOTween.To(_imgBottom, _coverShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);

		// Only the top cover's tween carries the completion. Both covers use _coverShowTime, so
		// they finish together.
		tweener = HOTween.To(_imgTop, _coverShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)).OnComplete(OnComplete));
		_hotweenList.Add(tweener);

		_completeAction = action;
		IsPlay = true;

		if(_bossObj != null)
		{
			string scriptname = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_bossObj._ObjectCode, "script_name");
			int key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_bossObj._ObjectCode, "camera_key");
			Object cameraMover = null;
			// A camera_key of zero or below means no camera resource, so the fallback branch runs.
			if(key > 0)
			{
				cameraMover = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(key);
			}

			if(cameraMover != null)
			{
				_cameraMover = cameraMover as GameObject;				
				
				// The clip name is the script name cut at its last underscore, lowercased, with a
				// fixed suffix. For example, "Golem_A" becomes "golem_start_002_camera". With no
				// underscore, or one only at index 0, the whole name is kept.
				int uiend = scriptname.LastIndexOf('_');
				if(uiend > 0)
				{
					scriptname = scriptname.Substring(0, uiend);
				}
				scriptname = scriptname.ToLower();
				
				string cameraname = scriptname + "_start_002_camera"; 
				
				SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossDirectionMode, _bossObj, _cameraMover, cameraname);
			}
			else
			{
				_imgTop.gameObject.SetActive(true);
				_imgBottom.gameObject.SetActive(true);

				// With no mover, the camera glides over 1.5 seconds to the boss position plus the
				// follow offset, raised by the boss height.
				_target = SingletonBase<CameraManager>.Instance._mainCamera._FollowOffset + _bossObj.transform.position;
				_target.y += _bossObj._Height;

				tweener = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", _target));
			}
		}

		return true;
	}
	
	public bool Hide(System.Action action = null)
	{
		if(IsPlay == true)
		{
			return false;
		}

		// Only when no camera mover was used does the camera tween back over 1.5 seconds to the
		// hero's follow position.
		if(_cameraMover == null)
		{
			Player characterPlayerObj = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
			Vector3 target = SingletonBase<CameraManager>.Instance._mainCamera._FollowOffset + characterPlayerObj.transform.position;

			Tweener tweener_ = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", target));
		}

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.BossRaid)
		{
			ZoneGateNavigator.Show();
		}
		// With defaults the patterns and name fade in 0.7 s, while the covers take 1.0 s. Only the
		// top cover's tween triggers OffComplete.
		Tweener tweener = HOTween.To(_imgPattern_L, _coverHideTime * 0.7f, new TweenParms().Prop("Color", new Color(1, 1, 1, 0)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_imgPattern_R, _coverHideTime * 0.7f, new TweenParms().Prop("Color", new Color(1, 1, 1, 0)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_txtBossName, _coverHideTime * 0.7f, new TweenParms().Prop("Color", new Color(1, 1, 1, 0)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_imgBottom, _coverHideTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 0)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_imgTop, _coverHideTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 0)).OnComplete(OffComplete));
		_hotweenList.Add(tweener);

		_completeAction = action;
		IsPlay = true;

		return true;
	}

	public void ShowName(int bossCode, System.Action action)
	{
		// Busy or zero-code calls return without storing the action, so the caller's callback
		// never runs in those cases.
		if(IsPlay == true || bossCode == 0)
		{
			return;
		}

		int nameCode = 0;
		// The stage's hard mode flag picks the hard or easy data code column as the boss's name
		// code.
		if(SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true)
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(bossCode, "hard_data_code");
		}
		else
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(bossCode, "easy_data_code");
		}


		_txtBossName.Text = LocalizationUtil.FindName(nameCode);

		Tweener tweener = HOTween.To(_imgPattern_L, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_imgPattern_R, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);

		// The name's completion starts ShowNameTimer, which holds the name on screen before
		// OnComplete.
		tweener = HOTween.To(_txtBossName, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)).OnComplete(ShowNameTimer));
		_hotweenList.Add(tweener);

		_completeAction = action;
		IsPlay = true;
	}
	
	/// <summary>
	/// Works like ShowName but reads the object data code columns, for props.
	/// </summary>
	public void ShowPropName(int propCode, System.Action action)
	{
		if(IsPlay == true || propCode == 0)
		{
			return;
		}
		
		int nameCode = 0;
		if(SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true)
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(propCode, "hard_object_data_code");
		}
		else
		{
			nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(propCode, "easy_object_data_code");
		}
		
		_txtBossName.Text = LocalizationUtil.FindName(nameCode);
		
		Tweener tweener = HOTween.To(_imgPattern_L, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);
		
		tweener = HOTween.To(_imgPattern_R, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);
		
		tweener = HOTween.To(_txtBossName, _nameShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)).OnComplete(ShowNameTimer));
		_hotweenList.Add(tweener);
		
		_completeAction = action;
		IsPlay = true;
	}

	private void ShowNameTimer()
	{
		// Tweens to the colour already reached, which acts as a 0.5 second hold. With defaults the
		// name sequence ends about 1.5 seconds after it starts.
		Tweener tweener = HOTween.To(_txtBossName, 0.5f, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)).OnComplete(OnComplete));
		_hotweenList.Add(tweener);
	}

	/// <summary>
	/// Callback is cleared before it runs so one sequence fires it at most once.
	/// </summary>
	private void OnComplete()
	{
		IsPlay = false;

		if(_completeAction != null)
		{
			System.Action action = _completeAction;
			_completeAction = null;
			action();
		}
	}

	/// <summary>
	/// Unlike OnComplete, the callback runs before it is cleared, so any callback it stores here is
	/// dropped. The container is then destroyed by its default name.
	/// </summary>
	private void OffComplete()
	{
		IsPlay = false;

		if(_completeAction != null)
		{
			_completeAction();
			_completeAction = null;
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
	}

	public bool BossRaidHide(System.Action action)
	{
		if(IsPlay == true)
		{
			return false;
		}

		if(_cameraMover == null)
		{
			Player characterPlayerObj = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
			Vector3 target = SingletonBase<CameraManager>.Instance._mainCamera._FollowOffset + characterPlayerObj.transform.position;

			Tweener tweener_ = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", target));
		}
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);

		// OffComplete runs right away, so the callback fires and the container is destroyed
		// without any fade.
		_completeAction = action;
		IsPlay = true;

		OffComplete();

		return true;
	}

	/// <summary>
	/// Works like Show, but the caller supplies the camera clip name instead of it being derived
	/// from script_name.
	/// </summary>
	public bool BossRaidShow(string cameraName, System.Action action = null)
	{
		if(IsPlay == true)
		{
			return false;
		}

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.BossRaid)
        {
	        ZoneGateNavigator.Hide();
        }
		Tweener tweener = HOTween.To(_imgBottom, _coverShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)));
		_hotweenList.Add(tweener);

		tweener = HOTween.To(_imgTop, _coverShowTime, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)).OnComplete(OnComplete));
		_hotweenList.Add(tweener);

		_completeAction = action;
		IsPlay = true;

		if(_bossObj != null)
		{
			int key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_bossObj._ObjectCode, "camera_key");
			Object cameraMover = null;
			if(key > 0)
			{
				cameraMover = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(key);
			}

			if(cameraMover != null)
			{
				_cameraMover = cameraMover as GameObject;				

				SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossDirectionMode, _bossObj, _cameraMover, cameraName);
			}
			else
			{
				_imgTop.gameObject.SetActive(true);
				_imgBottom.gameObject.SetActive(true);

				_target = SingletonBase<CameraManager>.Instance._mainCamera._FollowOffset + _bossObj.transform.position;
				_target.y += _bossObj._Height;

				tweener = HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms().Prop("position", _target));
			}
		}

		return true;
	}
	#endregion
}
