/*
 * Attack state for a Hammerlin puppet in peer-to-peer play. It plays the combo step given by
 * _CurAttackCount and keeps the combo input timing and centrifugal force time in step with the
 * clip, adding super armor on the last step. Attack events are claimed as handled without
 * distributing buffs, and MovingEnd turns rotation off. Enter must run before Leave, because Leave
 * restores the avoidance priority that Enter saved on the last combo step.
 */
using UnityEngine;

public class P2PPuppetHammerlinAttackState : P2PPuppetPlayerAttackState
{
	/// <summary>
	/// Set on the last combo step to 0.64 of one attack period; at attack speed 1.25 that is 0.64 *
	/// (1 / 1.25) = 0.512 s.
	/// </summary>
	protected float _shockTime;
	protected float _attackAniTime;
	protected float _addForce;
	
	protected bool _isSpasticity;
	/// <summary>
	/// SetActionValue can change it, but ResetValue sets it back to true on every Enter.
	/// </summary>
	protected bool _isResetCount = true;
	protected bool _isRotate = true;
	protected bool _isAddCount;
	/// <summary>
	/// The saved NavMesh avoidance priority; -1 means there is nothing to restore.
	/// </summary>
	protected int _orgAvoidancePriority = -1;
	protected HammerlinBase _hammerlin;
	
	public P2PPuppetHammerlinAttackState(P2PPuppetStateHandler handler)
		: base(handler)
	{
		if ( null == _hammerlin )
		{
			_hammerlin = handler._Owner as HammerlinBase;	
		}
		
		switch ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.MyVillage:
			break;
		default:
			if ( null == _hammerlin._AttackEffect )
			{
				_hammerlin.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(handler._Owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _handler._Owner.transform));
				
				if ( null != _hammerlin._AttackEffect && null != _hammerlin._AttackEffect.animation )
				{
					_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Reads an optional bool from the first argument; any other type leaves the flag unchanged.
	/// Reading args[0] requires at least one argument.
	/// </summary>
	public override void SetActionValue (params object[] args)
	{
		if ( args[0] is bool )
		{
			_isResetCount = (bool)args[0];
		}
	}

	private void ResetValue()
	{
		_hammerlin._isNextAttack		= false;
		_attackAniTime		= 0;
		_isResetCount		= true;
		_shockTime			= 0;
		_addForce			= 0;
		_isRotate			= true;
		_isSpasticity		= false;
		_isAddCount			= false;
	}

	public override void Enter()
	{
		base.Enter();
		
		// One attack period in seconds at the owner's attack speed.
		float checkTime = 1.0f / _handler._Owner._AtkSpeed;

		_handler._Owner._MoveController.Stop();
		ResetValue();

		// The clip length is also the end point of the combo input window below.
		_attackAniTime = _handler._Owner._AnimationController.Play("attack_" + _handler._Owner._CurAttackCount.ToString("000"), _hammerlin._AtkSpeed, WrapMode.Once);
		
		float checkStartTime = _attackAniTime;
		
		// The input window runs from _beforeComboAllowTime before the clip ends to
		// _afterComboAllowTime after it. The combo deadline uses the same end point.
		InputController.Instance.StartInputAllowCheck(checkStartTime - _handler._Owner._beforeComboAllowTime, checkStartTime + _handler._Owner._afterComboAllowTime);
		_hammerlin.SetNextComboTime(checkStartTime + _handler._Owner._afterComboAllowTime);
		_hammerlin.PlayAttack();
		
		if (_handler._Owner._CurAttackCount == _handler._Owner._MaxAttackCount)
		{
			// On the last step the puppet gets super armor and avoidance priority 5, so other
			// agents steer around it. The old priority is kept for Leave.
			_shockTime = 0.64f * checkTime;

			_hammerlin.SetSuperArmor(true);
			_orgAvoidancePriority = _hammerlin._NavAgentController._Agent.avoidancePriority;
			_hammerlin._NavAgentController._Agent.avoidancePriority = 5;
		}
		
		_hammerlin.AddCetrifugalForceTime(_attackAniTime);
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		if ( null == evt )
		{
			return false;
		}
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.MovingEnd:
				_isRotate = false;
				break;
			case AnimationEventType.Attack:
				result = true;
				break;
			}
			break;
		}
		
		if ( false == result )
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return result;
	}

	public override void Leave()
	{
		// Clears the centrifugal force time that Enter added.
		_hammerlin.AddCetrifugalForceTime(0f);
		
		if ( null != _hammerlin._AttackEffect && null != _hammerlin._AttackEffect.animation )
		{
			_hammerlin._AttackEffect.animation.Play("hammerlin_atk_idle_ef");
		}
		
		base.Leave();

		// Only the last step changed armor and priority, so only then are they undone. Resetting
		// to -1 stops a repeated Leave from restoring them twice.
		if ( _orgAvoidancePriority != -1 )
		{
			_hammerlin.SetSuperArmor(false);
			_hammerlin._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}
	}
}
