/*
 * Holds the shared camera state and behaviour that the camera modes drive: a follow target with a
 * two-part offset, move and zoom limits, and a shake effect. Awake runs Initialize, which lets a
 * subclass pick the camera, compute the move force and register mode states, and only then sets
 * the base offset and the shake quadrants. Update, LateUpdate and OnMessage are forwarded to the
 * state machine, so the active mode does the per-frame work. A shake is armed with
 * SetCameraShakeOption and then StartShake; each later ShakeCamera call (the follow mode makes one
 * every LateUpdate) tweens the shake root until the shake time runs out.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class CameraControllerBase : MonoBehaviour
{
	protected Constants.CameraModeState _cameraModeType;
	public float _LookAtDistance;
	public float _ForwardAccelerationMoveSpeed;
	public float _ForwardMoveSpeed;
	public Vector3 _FlolowObjectPrevFoward;
	public Vector3 _OriFollowOffset;
	public float _CameraMoveForce;
	public float _CameraZoomForce;
	public float _CameraMaxView;
	public float _CameraMinView;
	public bool _IsDirection;
	public float _curShakeTime;
	public float _curFreq;
	/// <summary>
	/// Index into _seedAngles for the next randomized shake step; it cycles from 0 to 3.
	/// </summary>
	protected int _curSeedIndex;
	public ShakeOption _shakeOpt;
	public ShakeAmpOption _shakeAmpOpt;
	protected StateMachine<Constants.CameraModeState, Object> _stateMachine = new StateMachine<Constants.CameraModeState, Object>();
	public Vector3 _AddedFollowOffset = new Vector3(0, 0, 0);
	public float _amp = 0.1f;
	public int _sign = 1;
	/// <summary>
	/// Four angle ranges in degrees, filled in Initialize, that randomized shake steps cycle
	/// through in the order 0-90, 180-270, 90-180, 270-360.
	/// </summary>
	protected Vector2[] _seedAngles = new Vector2[4];

	public Camera _camera { get; protected set; }

	public GameObject _ShakeRoot { get; protected set; }

	public bool _isFreezing { get; private set; }

	public GameObject _followObject { get; private set; }

	/// <summary>
	/// Effective follow offset is the base offset plus the extra offset, so SetAddOffSet can shift
	/// the camera without losing the base.
	/// </summary>
	public Vector3 _FollowOffset
	{
		get { return _OriFollowOffset + _AddedFollowOffset; }
	}

	public Constants.ViewController _viewController { get; set; }

	public float _maxShakeRatio { get; protected set; }

	public float _oriAmp { get; protected set; }

	public float _freq { get; protected set; }

	public bool _isUpDown { get; protected set; }

	public bool _isLeftRight { get; protected set; }

	public bool _isShake { get; protected set; }

	void Awake()
	{
		Initialize();
	}

	protected virtual void Initialize()
	{
		_isFreezing = false;
		_isShake = false;
		// SetCamera runs first because a subclass's CalculateCameraMoveForce may measure from
		// _camera.
		SetCamera();
		CalculateCameraMoveForce();
		AddState();
		// The base offset starts as the controller's own world position, which equals its offset
		// from a target at the world origin.
		SetOffset(transform.position);

		_seedAngles[0] = new Vector2(0, 90);
		_seedAngles[1] = new Vector2(180, 270);
		_seedAngles[2] = new Vector2(90, 180);
		_seedAngles[3] = new Vector2(270, 360);
	}

	public Constants.CameraModeState GetCurrentCameraMode()
	{
		return _cameraModeType;
	}

	public Constants.CameraModeState GetPreviousCameraMode()
	{
		return _stateMachine._PreviousKey;
	}

	protected virtual void SetCamera()
	{
		_camera = gameObject.GetComponent<Camera>();
	}

	public virtual void CalculateCameraMoveForce()
	{
	}

	protected virtual void AddState()
	{
	}

	protected virtual void Update()
	{
		_stateMachine.Update();
	}

	protected virtual void LateUpdate()
	{
		_stateMachine.LateUpdate();
	}

	public virtual void ChangeMode(Constants.CameraModeState newMode)
	{
	}

	public void SetOffset(Vector3 offset)
	{
		_OriFollowOffset = offset;
	}

	public void SetAddOffSet(Vector3 offSet)
	{
		_AddedFollowOffset = offSet;
	}

	public void SetFollowObject(GameObject obj, bool isResetOffset = false)
	{
		_followObject = obj;
		if (isResetOffset)
		{
			// Keeps the camera where it is by taking the current gap to the new target as the base
			// offset; obj must be non-null in this case.
			_OriFollowOffset = transform.position - _followObject.transform.position;
		}
	}

	public void ClearFllowObject()
	{
		_followObject = null;
	}

	public void SetRigidBodyDrag(float drag)
	{
		rigidbody.drag = drag;
	}

	public virtual void OnMessage(Object sender, BaseEvent evt)
	{
		_stateMachine.OnMessage(sender, evt);
	}

	public void StartMoveCamera(Vector3 vecMovePos, float time)
	{
		if (_camera != null && _camera.transform != null)
		{
			// Tweens localPosition, so the move is relative to the camera's parent rather than to
			// the world.
			HOTween.To(_camera.transform, time, "localPosition", vecMovePos);
		}
	}

	public void StartRotateCamera(float time, float x)
	{
		if (_camera != null && _camera.transform != null)
		{
			// Only the x component of localEulerAngles is tweened; y and z are left alone.
			HOTween.To(_camera.transform, time,
			           new TweenParms().Prop("localEulerAngles", new PlugVector3X(x, true)));
		}
	}

	public void RevertCamera()
	{
		if (_camera != null && _camera.transform != null)
		{
			// A zero-duration tween snaps the position back to the parent's origin, and the
			// rotation is reset directly.
			HOTween.To(_camera.transform, 0, "localPosition", new Vector3(0, 0, 0));
			_camera.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
	}

	public void StartShake(float decay, ShakeOption shakeOpt)
	{
		StartShake(decay, shakeOpt, ShakeAmpOption.Constant);
	}

	public void StartShake(float decay, ShakeOption shakeOpt, ShakeAmpOption shakeAmpOpt)
	{
		// Shakes are ignored outside the field-follow and boss-raid-player modes.
		if (_cameraModeType != Constants.CameraModeState.FieldFollowObject
		    && _cameraModeType != Constants.CameraModeState.BossRaidPlayer)
			return;

		// With Decrease, _curShakeTime * _maxShakeRatio falls linearly from 1 to 0; for example,
		// decay 0.2 with 0.1 s left gives 0.5, which is half the amplitude.
		_maxShakeRatio = 1 / decay;
		_curShakeTime = decay;
		_shakeOpt = shakeOpt;
		_shakeAmpOpt = shakeAmpOpt;
		_sign = 1;
		// Zero makes the first ShakeCamera call emit a step at once.
		_curFreq = 0;
		// Amplitude is reset from _oriAmp, so call SetCameraShakeOption first to change it.
		_amp = _oriAmp;
		_curSeedIndex = 0;
		_isShake = true;
	}

	public void SetCameraShakeOption(float amp, float freq)
	{
		_oriAmp = _amp = amp;
		_freq = freq;
	}

	public void PlayShakeCamera(Constants.ShakeCameraMode mode)
	{
		switch (mode)
		{
			case Constants.ShakeCameraMode.VeryWeak2:
				ShakeCameraVeryWeak2();
				break;

			case Constants.ShakeCameraMode.VeryWeak:
				ShakeCameraVeryWeak();
				break;

			case Constants.ShakeCameraMode.Weak:
				ShakeCameraWeak();
				break;

			case Constants.ShakeCameraMode.Strong:
				ShakeCameraStrong();
				break;
		}
	}

	protected void ShakeCameraVeryWeak2()
	{
		// Each preset configures and starts a shake on the CameraManager's main camera, which need
		// not be this instance.
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.0005f, 0.05f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
	}

	protected void ShakeCameraVeryWeak()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.002f, 0.05f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.1f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
	}

	protected void ShakeCameraWeak()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.003f, 0.05f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.1f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
	}

	protected void ShakeCameraStrong()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.005f, 0.05f);
		SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.2f, ShakeOption.Randomize, ShakeAmpOption.Decrease);
	}

	public Vector3 GetCameraCenterToLandPosition()
	{
		Vector3 cameraPosition = _camera.transform.position;
		// Gives the horizontal distance to where the view ray meets the ground: height divided by
		// the tangent of the pitch. For example, pitch 45° at height 10 gives 10. The result keeps
		// y at 0.
		float groundDistance = Mathf.Tan(Mathf.Deg2Rad * (90 - transform.rotation.eulerAngles.x))
			* transform.position.y;

		Vector3 landPosition = new Vector3(0, 0, 0);
		// The yaw is projected onto the ground plane, with sin for x and cos for z.
		landPosition.x = cameraPosition.x + Mathf.Sin(Mathf.Deg2Rad * transform.rotation.eulerAngles.y) * groundDistance;
		landPosition.z = cameraPosition.z + Mathf.Cos(Mathf.Deg2Rad * transform.rotation.eulerAngles.y) * groundDistance;
		return landPosition;
	}

	public void ShakeCamera()
	{
		if (_curShakeTime > 0)
		{
			_curShakeTime -= Time.deltaTime;
			_curFreq -= Time.deltaTime;

			// _curFreq counts down to the next step; each step lasts _freq seconds and flips
			// _sign, so the offset swings back and forth.
			if (_curFreq <= 0)
			{
				_curFreq = _freq;

				Vector3 shakeOffset = new Vector3(0, 0, 0);
				float shakeAmount;

				switch (_shakeAmpOpt)
				{
					case ShakeAmpOption.Decrease:
						shakeAmount = _amp * (_curShakeTime * _maxShakeRatio) * _sign;
						break;

					default:
						shakeAmount = _amp * _sign;
						break;
				}

				switch (_shakeOpt)
				{
					case ShakeOption.UpDown:
						shakeOffset.y += shakeAmount;
						break;

					case ShakeOption.LeftRight:
						shakeOffset.x += shakeAmount;
						break;

					case ShakeOption.Randomize:
						// The angle is drawn from the current quadrant range; then the index
						// advances and wraps after the fourth range.
						float angle = Random.Range(_seedAngles[_curSeedIndex].x, _seedAngles[_curSeedIndex].y);
						shakeOffset.x += shakeAmount * Mathf.Cos(angle * Mathf.Deg2Rad);
						shakeOffset.y += shakeAmount * Mathf.Sin(angle * Mathf.Deg2Rad);

						_curSeedIndex++;
						if (_curSeedIndex > _seedAngles.Length - 1)
							_curSeedIndex = 0;
						break;

					default:
						break;
				}

				// Only the shake root moves, so the shake offset stacks on top of the controller's
				// own position.
				HOTween.To(_ShakeRoot.transform, _freq, "localPosition", shakeOffset);
				_sign *= -1;
			}
		}
		else
		{
			// When the shake is over, reset the sign and clear the option so the follow mode stops
			// calling this; then kill running tweens and recentre the shake root.
			_sign = 1;
			_shakeOpt = ShakeOption.None;
			HOTween.Kill(_ShakeRoot.transform);
			_ShakeRoot.transform.localPosition = new Vector3(0, 0, 0);
			_isShake = false;
		}
	}
}
