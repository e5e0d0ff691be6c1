/*
 * Holds the main-camera controller and the UI camera, plus the ratio between a 1280×800 reference
 * resolution and the real screen. The private constructor runs Initialize once. Calling Initialize
 * again replaces the main controller object and locates or loads the UI camera.
 */
using UnityEngine;

public class CameraManager : SingletonBase<CameraManager>
{
	public Vector2 _ResolutionRatio { get; protected set; }
	public Vector2 _StandardResolution { get; protected set; }
	public MainCameraController _mainCamera;
	public UICameraController _uiCamera;
	protected GameObject _cameraController;

	private CameraManager()
	{
		Initialize();
	}

	public void Initialize()
	{
		// The controller object and the resolution ratio are set up only when a Camera.main
		// exists. Any previous controller object is destroyed first, so repeated calls don't stack
		// controllers. Example ratio: on a 1920×1080 screen it is (1280/1920, 800/1080) ≈ (0.667,
		// 0.741).
		Camera mainCam = Camera.main;

		if (mainCam != null)
		{
			if (_cameraController != null)
			{
				Object.Destroy(_cameraController);
				_cameraController = null;
			}

			var controllerObject = new GameObject("MainCameraController");
			_mainCamera = controllerObject.AddComponent<MainCameraController>();
			_cameraController = controllerObject;

			_StandardResolution = new Vector2(1280, 800);
			_ResolutionRatio = new Vector2(_StandardResolution.x / SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth, _StandardResolution.y / SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight);
		}

		Camera[] all = Camera.allCameras;
		Camera camera;
		for (int i = 0, j = all.Length; i < j; ++i)
		{
			camera = all[i];

			if (camera.name == "UICamera")
			{
				_uiCamera = camera.GetComponent<UICameraController>();
				break;
			}
		}

		if (_uiCamera == null)
		{
			// The loaded object is renamed "UICamera" so the name search above finds it next time.
			// If loading fails, _uiCamera stays null.
			GameObject uiCameraObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(350000) as GameObject;
			if (uiCameraObject == null)
			{
				return;
			}

			uiCameraObject.name = "UICamera";
			_uiCamera = uiCameraObject.GetComponent<UICameraController>();
		}
	}

	/// <summary>
	/// Only drops the references. _cameraController is kept, so the next Initialize can still
	/// destroy that object.
	/// </summary>
	public void Clear()
	{
		_mainCamera = null;
		_uiCamera = null;
	}
}
