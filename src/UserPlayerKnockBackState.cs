/*
 * Plays the knock-back clip once, facing the point the hit came from, and returns to idle when the
 * clip ends. Outside PvP fields the player stays invincible for _totalPlayTime. An attack input
 * (action code 1) is consumed throughout the state. One that arrives within _inputCheckTime on
 * either side of the check point is remembered. From the check point until _inputCheckTime after
 * it, a remembered input switches to the knock-back attack state, which receives the position
 * where the knock-back started.
 */
using UnityEngine;

/// <summary>
/// Thrown back by a hit. An attack input around the check point (_checkPointRatio of
/// _totalPlayTime, within _inputCheckTime) turns the fall into the knock-back attack.
/// </summary>
public class UserPlayerKnockBackState : UserPlayerDamagedState
{
	protected float _checkPointRatio = 0.0f;
	protected float _totalPlayTime = 0.0f;
	protected float _inputCheckTime = 0.15f;
	protected float _curPlayTime = 0.0f;
	protected bool _isInputSave = false;
	protected Vector3 _startPos;
	protected Vector3? _sendPos = null;

	public UserPlayerKnockBackState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args.Length > 0 && args[0] is Vector3)
		{
			_sendPos = (Vector3)args[0];
		}
	}

	/// <summary>
	/// For example, a total of 1.0 s and a ratio of 0.5 give 0.5 s, so an input from 0.35 s to 0.65
	/// s is saved and acted on from 0.5 s to 0.65 s.
	/// </summary>
	protected float CheckPointTime { get { return _totalPlayTime * _checkPointRatio; } }

	public override void Enter()
	{
		_curPlayTime = 0.0f;
		_isInputSave = false;

		if (_sendPos.HasValue)
		{
			// The sender's height is replaced by the player's so that the turn stays level.
			_owner.transform.LookAt(new Vector3(_sendPos.Value.x, _owner.transform.position.y, _sendPos.Value.z));
		}
		// Recorded after the turn; passed to the knock-back attack state.
		_startPos = _owner.transform.position;

		_owner._NavAgentController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_001.FastToString(), WrapMode.Once, true);

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField)
		{
			_owner.SetInvincible(_totalPlayTime);
		}
	}

	public override void Update()
	{
		_curPlayTime += Time.deltaTime;

		if (_owner._AnimationController._IsPlaying == false)
		{
			ChangeIdleState();
		}
		else if (_isInputSave && _curPlayTime >= CheckPointTime && _curPlayTime <= CheckPointTime + _inputCheckTime)
		{
			_owner.ChangeState(Constants.ObjectState.ActorKnockBackAttack, true, _startPos);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
		_owner.OffInvincible();
		_sendPos = null;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.InputActionEvent)
		{
			InputActionEvnet input = evt as InputActionEvnet;
			if (input != null && input._actionCode == 1)
			{
				// Saved from _inputCheckTime before the check point; acted on from the check point.
				if (_curPlayTime >= CheckPointTime - _inputCheckTime && _curPlayTime <= CheckPointTime + _inputCheckTime)
				{
					_isInputSave = true;
				}
				// Every attack input is consumed here, even outside the window, so the base
				// handler never sees it.
				return true;
			}
		}
		return base.OnMessage(senderObj, evt);
	}
}
