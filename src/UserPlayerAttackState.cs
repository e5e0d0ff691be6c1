using UnityEngine;

/// <summary>
/// Base of the user's default-attack states: aims at the selected enemy, keeps the camera-shake
/// strength the animation sets, and blocks movement input while the swing plays.
/// </summary>
public class UserPlayerAttackState : UserPlayerStateBase
{
	/// <summary>
	/// Action codes of the input buttons; the attack button sends 1.
	/// </summary>
	public enum InputActionCode
	{
		InputAttack = 1,
	}

	/// <summary>
	/// Key indexes of the attack events in the combo clips.
	/// </summary>
	public enum AniKeyFrame
	{
		ATTACK_001 = 1,
		ATTACK_002 = 2,
		ATTACK_003 = 3,
	}

	protected ObjectBase _selectObject;
	protected Constants.ShakeCameraMode _shakeCameraMode = Constants.ShakeCameraMode.None;

	public UserPlayerAttackState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner.isAttackInputUpdate = false;
		_shakeCameraMode = Constants.ShakeCameraMode.None;
	}

	public override void Leave()
	{
		base.Leave();
		_owner.isAttackInputUpdate = true;
		_selectObject = null;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent._AniEventType == AnimationEventType.SetShakeValue)
			{
				// 0 weak, -1 very weak, -2 very weak 2, anything else strong.
				switch (aniEvent._KeyIndex)
				{
				case 0:		_shakeCameraMode = Constants.ShakeCameraMode.Weak;		break;
				case -1:	_shakeCameraMode = Constants.ShakeCameraMode.VeryWeak;	break;
				case -2:	_shakeCameraMode = Constants.ShakeCameraMode.VeryWeak2;	break;
				default:	_shakeCameraMode = Constants.ShakeCameraMode.Strong;	break;
				}
				return true;
			}
		}
		return base.OnMessage(senderObj, evt);
	}

	/// <summary>
	/// Turns the player toward the selected enemy while it lives.
	/// </summary>
	protected void RotateSelectObj()
	{
		if (_selectObject == null || _selectObject._IsDie) return;
		_owner.RotateTarget(_selectObject);
	}

	protected void ShakeCamera()
	{
		if (_shakeCameraMode == Constants.ShakeCameraMode.None) return;
		SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera(_shakeCameraMode);
	}
}
