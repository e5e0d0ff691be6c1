/*
 * A charging skill that Update runs through three phases. A start animation comes first. A loop
 * then drives the owner forward until a distance, time or stuck limit ends it, and an end
 * animation hands over to the attack delay state. Each phase has its own effect, removed as the
 * next phase begins and again in Leave. Body contact damage runs only between the "bodystart" and
 * "bodyend" animation events, through a BodyAttackHelper that is created once and reset on Leave.
 */
using UnityEngine;

public class FiregolemSkillAction2State : MonsterSkillStateBase
{
	protected enum State
	{
		Start,
		Loop,
		End,
	}

	protected FiregolemSkillAction2State.State _state;

	protected float _runTime;
	/// <summary>
	/// Seconds the loop may last before the end phase starts.
	/// </summary>
	protected float _maxRunTime = 5.0f;

	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	/// <summary>
	/// Multiplier on the owner's _RunSpeed while charging.
	/// </summary>
	protected float		_runSpeedRatio = 8.0f;
	protected float		_curatkTime = 0;
	/// <summary>
	/// Position on the previous loop frame, used to detect that the owner has stopped moving; null
	/// outside the loop.
	/// </summary>
	protected Vector3?	_prevPos = null;
	protected float		_stayTime = 0;

	protected float _attackTime = 0.1f;
	protected float _oriRadius;

	protected BodyAttackHelper _bodyAttackHelper;
	protected bool _isBodyAttack;

	/// <summary>
	/// Distance limit for the charge, read from the data table in StartSkillAnimation.
	/// </summary>
	protected float _dist;
	protected Vector3 _startPos;

	public FiregolemSkillAction2State(MonsterRootBase owner)
		: base(owner)
	{ }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		// The start effect is created at the owner, then moved under the EffectManager so it no
		// longer moves with the owner.
		_startEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start");

		_runTime = 0.0f;

		if (_bodyAttackHelper == null)
		{
			_bodyAttackHelper = new BodyAttackHelper(_owner, _BuffEvents, true);
		}

		// The limit is the skill's proj_lifevalue times 0.01, so a value of 20 gives 0.2. A zero
		// or negative result falls back to 0.11.
		int skill2Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
		_dist = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill2Code, "proj_lifevalue") * 0.01f;

		if (_dist <= 0)
			_dist = 0.11f;

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		_curatkTime = 0;
	}

	public override void TargetDelayAfterAction()
	{
		// The owner turns to face where the target is at this moment; without a target it keeps
		// its facing.
		if (_owner._TargetObject != null)
		{
			_owner._TargetPosition = _owner._TargetObject.transform.position;
			_owner.transform.LookAt(_owner._TargetPosition);
		}

		base.TargetDelayAfterAction();
	}

	protected void UpdateStart()
	{
		// The loop begins once the start animation finishes, and the charge distance is measured
		// from the position at that moment.
		if (!_owner._AnimationController._IsPlaying)
		{
			DeleteStartEffect();
			_state = State.Loop;
			_prevPos = _owner.transform.position;
			_startPos = _owner.transform.position;

			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);

		}
	}

	protected void UpdateLoop()
	{
		float dist = Vector3.Distance(_startPos, _owner.transform.position);

		// Either limit ends the charge: running more than _maxRunTime seconds, or getting more
		// than _dist away from _startPos.
		if (_runTime > _maxRunTime || dist > _dist)
		{
			DeleteLoopEffect();
			ChangeEndState();
			return;
		}

		_runTime += Time.deltaTime;
		_curatkTime -= Time.deltaTime;

		// 움직임이 없으면..
		if (Vector3.Distance(_prevPos.Value, _owner.transform.position) <= 0.001f)
		{
			// Moving 0.001 or less in a frame counts as standing still. More than one second of
			// that in a row ends the charge, and any real movement resets the count.
			_stayTime += Time.deltaTime;

			if (_stayTime > 1.0f)
			{
				DeleteLoopEffect();
				ChangeEndState();
			}
		}
		else
		{
			_stayTime = 0;
		}

		_prevPos = _owner.transform.position;

		// Moves along the current facing each frame, so a _RunSpeed of 0.01 with the ratio of 8
		// covers 0.08 per second.
		_owner._MoveController.Move(_owner.transform.forward * _owner._RunSpeed * _runSpeedRatio * Time.deltaTime);
	}

	protected void ChangeEndState()
	{
		_state = State.End;
		DeleteLoopEffect();

		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end");
	}

	protected void DeleteStartEffect()
	{
		if (_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}

	protected void DeleteLoopEffect()
	{
		if (_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}

	protected void DeleteEndEffect()
	{
		if (_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}
	}

	private Vector3 GetMoveDestPos()
	{
		Vector3 dir = _owner.transform.forward;

		float maxRestrictLength = 0.03f;
		float addLength = 0f;
		float addTerm = 0.0005f;
		Vector3 destPos = _owner.transform.position + (_owner.transform.forward * maxRestrictLength);

		while (addLength <= maxRestrictLength)
		{
			addLength += addTerm;

			Vector3 tempPos = _owner.transform.position + (dir * addLength);
			UnityEngine.NavMeshHit hit;

			if (NavMesh.SamplePosition(tempPos, out hit, addTerm, -1))
			{
				destPos = hit.position;
			}
		}

		return destPos;
	}

	protected void UpdateEnd()
	{
		// After the end animation, the state always moves to ActorAttackDelay.
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}

	public override void Update()
	{
		UpdateTargetDelay();
		// While the base start delay is pending, no phase and no body attack runs.
		if (_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch (_state)
		{
			case State.Start: UpdateStart(); break;
			case State.Loop: UpdateLoop(); break;
			case FiregolemSkillAction2State.State.End: UpdateEnd(); break;
		}

		// Contact damage is checked every frame, but only inside the window opened by the
		// "bodystart" event.
		if (_isBodyAttack && _bodyAttackHelper != null)
		{
			_bodyAttackHelper.ManualUpdate();
			_bodyAttackHelper.AutoAttack();
		}
	}

	public override void Leave()
	{
		base.Leave();

		DeleteStartEffect();
		DeleteLoopEffect();
		DeleteEndEffect();

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		// Clearing these lets the next use of the skill start stuck detection fresh.
		_prevPos = null;
		_stayTime = 0;

		if (_bodyAttackHelper != null)
			_bodyAttackHelper.Reset();

		_isBodyAttack = false;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		var success = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				var aniEvt = evt as AnimationEvent;
				switch (aniEvt._AniEventType)
				{
					case AnimationEventType.Other:
						// Key names are compared in lower case, so "BodyStart" also opens the
						// window.
						switch (aniEvt._KeyName.ToLower())
						{
							case "bodystart":
								_isBodyAttack = true;
								break;
							case "bodyend":
								_isBodyAttack = false;
								break;
						}
						
						break;
					// EndAni is consumed here and not passed to the base; Other events still go on
					// to the base handler.
					case AnimationEventType.EndAni:
						{
							success = true;
						}
						break;
				}
				break;
		}

		if (success)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
