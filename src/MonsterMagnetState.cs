/*
 * Pulls a stunned monster toward the caster of a Magnet buff. Enter marks Stun, resolves the mesh
 * transform, stops all movement, shows the stun effect and loops the stun clip. If the pending
 * event is Magnet, it moves toward the event owner at constant velocity for the buff's total time;
 * otherwise it leaves at once for ActorNextActionThink. When movement completes, the mesh shakes
 * through HOTween and ResetLocalPosition restores it. Update counts the time down, and Leave
 * clears Stun and destroys the effect.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class MonsterMagnetState : BaseMonsterState
{
	protected bool _isMove = true;
	protected float _time;
	protected float _stiffTime = 0.1f;
	protected float _stiffDelayTime = 0.1f;
	protected Transform _meshObjTrans;
	protected bool _bStiff;
	protected SimpleEffect _stunEffect		= null;

	private ObjectBase _attacker;

	public MonsterMagnetState(MonsterRootBase owner) : base(owner)
	{
	}

	public void SetStunEffect()
	{
		_stunEffect = SingletonGameObjectBase<EffectManager>.Instance.
			CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
			"AssetBundleCacheAutoDelete", _meshObjTrans, null);
		// The effect sits at the owner's height plus a small 0.006 offset above the mesh.
		_stunEffect.transform.position += new Vector3(0f, _owner._Height + 0.006f, 0f);
	}

	public override void Enter()
	{
		base.Enter();

		_owner.SetCurAbnormal(Constants.AbnormalType.Stun, true);

		// Resolved once and cached. It prefers the mesh object and falls back to the owner's own
		// transform.
		if (_meshObjTrans == null)
		{
			_meshObjTrans = _owner.transform;
			if (_owner._PartsController != null && _owner._PartsController._MeshObject != null)
			{
				_meshObjTrans = _owner._PartsController._MeshObject.transform;
			}
		}

		_owner._NavAgentController.Stop(false);
		_owner._MoveController.Stop();
		_owner._MoveController.StopOutsideForceMoveID();

		SetStunEffect();

		_owner._AnimationController.Play(Constants.ActorCommonAniName.stun_001.FastToString(), WrapMode.Loop);

		if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == (int)BuffCodes.Magnet)
		{
			_attacker = _owner._TempEvent.GetRealOwner();

			if (_isMove)
			{
				// The stop distance is the caster's radius floored at 0.003. The speed is the buff
				// value times 0.01, so 150 becomes 1.5.
				_owner._MoveController.MoveToTargetPositionConstVel(_owner._TempEvent._Owner.transform.position,
																	_owner._TempEvent._Owner._Radius < 0.003f ? 0.003f : _owner._TempEvent._Owner._Radius,
																	_owner._TempEvent._BuffValue * 0.01f);
			}

			_time = _owner._TempEvent._BuffTotalTime;
			_owner._TempEvent = null;
		}
		else
		{
			// Without a Magnet event there is nothing to pull toward, so the state exits
			// immediately.
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}

	public override void Update()
	{
		base.Update();

		_time -= Time.deltaTime;
		// The state ends on the first frame the remaining buff time drops below zero.
		if (_time < 0.0f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}

	public override void Leave()
	{
		base.Leave();

		_owner.SetCurAbnormal(Constants.AbnormalType.Stun, false);

		_time = 0f;
		if (_stunEffect != null)
		{
			_stunEffect.SelfDestroy(0f);
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool consumed = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.MoveEvent:
					MoveEvent moveEvt = evt as MoveEvent;

					if (moveEvt._moveEventType == MoveEventType.Complete)
					{
						_owner._MoveController.Stop();
						if (_owner._PartsController != null && _owner._PartsController._MeshObject != null)
						{
						// Existing tweens on the mesh are killed first so the new shake does not
						// stack with an earlier one.
						HOTween.Kill(_owner._PartsController._MeshObject.transform);

						// Tweener 무한 루프 처리로 인한 TimeScale 0 대응.
						HOTween.Shake(
							_owner._PartsController._MeshObject.transform, 1f,
							new TweenParms().Prop("localPosition", new PlugVector3(new Vector3(0.0f, 0.0f, 1f) * 0.01f, true)).TimeScale(1.0f).OnComplete(ResetLocalPosition),
							1, 10);
						}

						consumed = true;
					}

					break;
			}
		}

		if (!consumed)
		{
			return base.OnMessage(senderObj, evt);
		}

		return consumed;
	}
	protected void ResetLocalPosition()
	{
		if (this == null)
			return;

		if (_owner == null)
			return;

		if (_owner._PartsController == null)
			return;

		if (_owner._PartsController._MeshObject == null)
			return;

		// The shake offsets localPosition, and this callback returns it to zero once the shake
		// ends. The guards skip the reset if the owner or mesh is gone by then.
		_owner._PartsController._MeshObject.transform.localPosition = new Vector3(0, 0, 0);
	}

}
