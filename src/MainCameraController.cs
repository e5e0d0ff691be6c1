/*
 * Main camera controller: it places the scene's main camera under a ShakeRoot child, so shakes
 * move the camera locally while the rigidbody-driven controller carries it around. Initialize adds
 * a gravity-free, high-drag Rigidbody and sets the zoom limits before the base setup. The base
 * setup then calls SetCamera, CalculateCameraMoveForce and AddState in turn. AddState registers
 * one mode per CameraModeState, and ChangeMode switches between them, optionally passing arguments
 * to the new state.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using UnityEngine;

public class MainCameraController : CameraControllerBase
{

	public MainCameraController()
	{
	}

	
	public const float _cameraZoomingMoveFactor = 0.07f;

	protected BoxCollider _boxCollider;
	/// <summary>
	/// Position stored through ZoomPos; the village follow mode adds it to the hero's position as
	/// its camera target.
	/// </summary>
	private Vector3 _zoomPos = Vector3.zero;

	/// <summary>
	/// Gets or sets the current zoom rate.
	/// </summary>
	public float CurZoomRate	{ get; set; }

	public Vector3 ZoomPos
	{
		get { return _zoomPos; }
		set { _zoomPos = value; }
	}

	public Camera camera
	{ 
		get { return _camera; }
	}

	protected override void SetCamera()
	{
		// The shake root sits at the controller's origin with an identity transform, so with no
		// shake the camera sits exactly at the controller.
		_ShakeRoot = new GameObject("ShakeRoot");
		_ShakeRoot.transform.parent = transform;
		_ShakeRoot.transform.localPosition = new Vector3(0, 0, 0);
		_ShakeRoot.transform.localRotation = Quaternion.identity;
		_ShakeRoot.transform.localScale = Vector3.one;

		//카메라 세팅
		_camera = Camera.main;
		// Objects on the Default layer are no longer rendered by this camera.
		RemoveCameraCullingMask("Default");

		// The controller takes the camera's world pose before the camera is reparented with an
		// identity local transform, so the view does not jump.
		transform.position = _camera.transform.position;
		transform.rotation = _camera.transform.rotation;
		transform.localScale = _camera.transform.localScale;

		_camera.transform.parent = _ShakeRoot.transform;
		_camera.transform.localPosition = new Vector3(0, 0, 0);
		_camera.transform.localRotation = Quaternion.identity;
		_camera.transform.localScale = Vector3.one;
	}

	protected override void Initialize()
	{
		// The Rigidbody is added first because SetRigidBodyDrag and the control mode's forces use
		// it.
		gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		SetRigidBodyDrag(11.0f);
		_CameraZoomForce = 0.00001f;
		_CameraMaxView = 2;
		_CameraMinView = 0.5f;

		base.Initialize();
	}
	
	public override void CalculateCameraMoveForce()
	{
		// Move force scales with the distance to the ground point: 0.07 × 7 × distance. A distance
		// of 2 gives 0.98, so the view pans faster when zoomed out.
		float currentCamDist 
			= Vector3.Distance(
				GetCameraCenterToLandPosition(),
				transform.position) * 7;
		_CameraMoveForce 
			= _cameraZoomingMoveFactor * currentCamDist;
	}

	protected override void AddState()
	{
		NoneMainCameraMode noneCamera = new NoneMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.None, noneCamera);
		
		VillageFollowObjectMainCameraMode villageFollowCamera = new VillageFollowObjectMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.VillageFollowObject, villageFollowCamera);

		FieldFollowObjectMainCameraMode fieldFollowCamera = new FieldFollowObjectMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.FieldFollowObject, fieldFollowCamera);
		
		ControlMainCameraMode controlCamera = new ControlMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.Controll, controlCamera);

		ObjectInterectionMainCameraMode objectInterectionCamera = new ObjectInterectionMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.ObjectInterection, objectInterectionCamera);

		StatueInterectionMode statueInterectionCamera = new StatueInterectionMode(this);
		_stateMachine.AddState(Constants.CameraModeState.StatueInterection, statueInterectionCamera);

		BuildingQuickMoveMainCameraMode buildionQuickMove = new BuildingQuickMoveMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.BuildingQuickMove, buildionQuickMove);

		DirectionMainCameraMode diection = new DirectionMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.DirectionMode, diection);
        
		WinPoseMainCameraMode winPose = new WinPoseMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.WinPose, winPose);

		BossDirectionMainCameraMode boss = new BossDirectionMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.BossDirectionMode, boss);

		BossRelayMainCameraMode bossRelay = new BossRelayMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.BossRelayMode, bossRelay);

		BossRaidPlayerMainCameraMode bossPlayer = new BossRaidPlayerMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.BossRaidPlayer, bossPlayer);

		FishingMainCameraMode fishingCamera = new FishingMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.Fishing, fishingCamera);

		CharacterZoomMainCameraMode characterZoomCamera = new CharacterZoomMainCameraMode(this);
		_stateMachine.AddState(Constants.CameraModeState.CharacterZoom, characterZoomCamera);

		ChangeMode(Constants.CameraModeState.None);
	}


	/// <summary>
	/// Does nothing when the mode is unchanged, so the current state is not re-entered.
	/// </summary>
	public override void ChangeMode(Constants.CameraModeState newMode)
	{
		if (_cameraModeType == newMode)
			return;
		
		_cameraModeType = newMode;        
		_stateMachine.ChangeState(newMode);
	}

	public void ChangeMode(Constants.CameraModeState newMode, params object[] args)
	{
		if (_cameraModeType == newMode)
			return;
		
		_cameraModeType = newMode;        
		
		// Same as above, but forwards args to the new state.
		_stateMachine.ChangeState(newMode, args);
	}

	public CameraModeBase GetCurrentStateAsCameraModeBase()
	{
		// Null when the current state is not of the requested type.
		return _stateMachine._CurrentState as CameraModeBase;
	}

	public ControlCameraModeBase GetCurrentStateAsControlCameraModeBase()
	{
		return _stateMachine._CurrentState as ControlCameraModeBase;
	}

	/// <summary>
	/// 카메라에 culling비트를 더한다.
	/// </summary>
	/// <param name="maskName">GameLayer</param>
	public void AddCameraCullingMask(string maskName)
	{
		// Sets the layer's bit; for example, layer 8 ORs in 256. The remove variant clears that
		// bit with the inverted mask.
		_camera.cullingMask |= 1 << LayerMask.NameToLayer(maskName);
	}
	
	/// <summary>
	/// 카메라에 지정된 culling비트를 뺀다.
	/// </summary>
	/// <param name="maskName">GameLayer</param>
	public void RemoveCameraCullingMask(string maskName)
	{
		_camera.cullingMask &= ~(1 << LayerMask.NameToLayer(maskName));
	}
}
