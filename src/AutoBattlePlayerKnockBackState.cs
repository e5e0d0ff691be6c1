/*
 * Knockback reaction that can turn into a counter-attack. Enter rolls a per-class percentage to
 * decide whether this knockback may counter, faces the hit source and plays the knockback clip at
 * 1.5x speed. It also works out a timing window around a checkpoint and, outside PvP fields, makes
 * the owner invincible. Inside that window, once the checkpoint is reached, Update or an Attack_1
 * input through OnMessage switches to a knockback attack state, passing the position where the
 * knockback started. Otherwise the clip runs out and control goes to next-action thinking. Leave
 * stops movement, resets the per-hit values and removes invincibility.
 */
using System;
using UnityEngine;
using Constants;
using OBTARIX;


public class AutoBattlePlayerKnockBackState : AutoBattlePlayerDamagedState
{
    protected float _checkPointRatio = 0.0f;

	protected bool				_isInputSave = false;
	protected float				_curPlayTime = 0.0f;
	protected float				_inputSaveStartTime = 0.0f;
	protected float				_checkPointTime = 0.0f;
	protected float				_checkEndTime = 0.0f;
	protected float				_totalPlayTime = 0.0f;
	/// <summary>
	/// Half-width, in seconds, of the input window around the checkpoint.
	/// </summary>
	protected float				_inputCheckTime = 0.15f;

	/// <summary>
	/// Owner position captured in Enter after turning, handed to the counter-attack state.
	/// </summary>
	protected Vector3?		_startPos = null;
	protected Vector3?		_sendPos = null;

	protected bool			_checkAttack = false;
	private bool			_useableAttack = false;
	/// <summary>
	/// Knockback strength relative to resistance, capped at 2 and reset to 1 in Leave.
	/// </summary>
	protected float			_ratio = 1.0f;

	/// <summary>
	/// Percent chance that this knockback allows an automatic counter. Class codes not listed in
	/// Enter keep the last value.
	/// </summary>
	protected float						_autoUseAttackRate						= 30.0f;

	public AutoBattlePlayerKnockBackState(Player owner) : base(owner)
	{
       
	}

	public override void SetActionValue(params object[] args)
    {
        // A Vector3 first argument becomes the point the owner turns to face in Enter.
        if (args[0] is Vector3)
        {
			_sendPos = (Vector3)args[0];
        }

		// Optional knockback amount; e.g. 50 against resistance 20 gives 2.5, capped to 2.0. With
		// resistance 0 or less, _ratio keeps its value.
		if(args.Length >= 2 && args[1] is float)
		{
			float knockbackAmount = (float)args[1];

			if(_owner._KnockBackResistance > 0.0f)
			{
				_ratio = knockbackAmount / _owner._KnockBackResistance;
				if (_ratio > 2.0f)
					_ratio = 2.0f;
			}

		}
    }

	public override string GetClipName()
	{
		return Constants.ActorCommonAniName.knockback_001.FastToString();
	}


	public override void Enter()
    {

		// Picks the counter chance per hero class; the Assassin value comes from the data table
		// instead of GameDefines.
		switch ((HeroClassCode)_owner._ObjectCode)
		{
			case HeroClassCode.Knight:
				_autoUseAttackRate = SingletonBase<GameDefines>.Instance.knightAutoUseAttackRate;
				break;
			case HeroClassCode.Archer:
				_autoUseAttackRate = SingletonBase<GameDefines>.Instance.archerAutoUseAttackRate;
				break;
			case HeroClassCode.Wizard:
				_autoUseAttackRate = SingletonBase<GameDefines>.Instance.wizardAutoUseAttackRate;
				break;
			case HeroClassCode.Hammerlin:
				_autoUseAttackRate = SingletonBase<GameDefines>.Instance.hammerlinAutoUseAttackRate;
				break;
			case HeroClassCode.Assassin:
				_autoUseAttackRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)AutoBattleConstants.AutoBattleValue.AssassinKnockBackAttackRate, Sub4ValueColumn.value.FastToString());
				break;
		}

		// The int Random.Range excludes its max, so the roll is 1 to 99. With a rate of 30, rolls
		// 1 to 30 allow a counter, 30 chances in 99.
		int rstAutoAttack =  UnityEngine.Random.Range(1, 100);
		if (rstAutoAttack <= _autoUseAttackRate)
		{
			_useableAttack = true;
		}
		else
		{
			_useableAttack = false;
		}
		
        _checkAttack = false;
        _isInputSave = false;
		_curPlayTime = 0.0f;
		_inputSaveStartTime = 0.0f;
		_checkPointTime = 0.0f;
		_startPos = null;

		if (_sendPos.HasValue)
		{
			// Faces the hit source horizontally, keeping the owner's own height so it does not
			// tilt.
			_owner.transform.LookAt(new Vector3(_sendPos.Value.x,_owner.transform.position.y, _sendPos.Value.z));
		}

		// Captured after turning and before any knockback movement, so the counter-attack gets the
		// pre-knockback spot.
		_startPos = _owner.transform.position;

        // 넉백 게시
        if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == (int)BuffTable.ForceDestination)
        {
            // 쏘스에 맞춤..ㅠㅠ
            if (_owner._TempEvent._TargetPos.HasValue)
                _owner.transform.LookAt(new Vector3(_owner._TempEvent._TargetPos.Value.x, _owner.transform.position.y, _owner._TempEvent._TargetPos.Value.z));
            else
                _owner.transform.LookAt(new Vector3(_owner._TempEvent._Owner.transform.position.x, _owner.transform.position.y, _owner._TempEvent._Owner.transform.position.z));
        }

        float clipLen = _owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_001.FastToString(), WrapMode.Once, false);
        // Speeds the knockback clip to 1.5x.
        _owner._AnimationController.SetCureentClipSpeed(1.5f);

		// The window around the checkpoint is clamped to the play time. E.g. total 1.0 s and ratio
		// 0.5 give a checkpoint of 0.5 and a window of 0.35 to 0.65. With a checkpoint of 0.1, the
		// start clamps from -0.05 to 0.
		_checkPointTime = _totalPlayTime * _checkPointRatio;
		_inputSaveStartTime = _checkPointTime - _inputCheckTime;
		if (_inputSaveStartTime < 0.0f)
		{
			_inputSaveStartTime = 0.0f;
		}

		_checkEndTime = _checkPointTime + _inputCheckTime;
		if (_checkEndTime > _totalPlayTime)
		{
			_checkEndTime = _totalPlayTime;
		}

        // 나백
        if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == (int)BuffTable.ForceDestination && _owner._KnockBackResistance > 0.0f)
        {
            // Scales the knockback move by buff value over resistance, e.g. 40 / 20 = 2; the guard
            // keeps resistance above zero. Unlike _ratio, this is not capped.
            float ratio = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;
            _owner._AnimationMoving.SetAnyRatio(ratio);
        }

        // 넉백 걸리면 무적이 되는 로직으로 변경 요청 , 통합 로직으로 제작해서 PvP  인지 검색 처리
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField)
        {
            // PvP fields skip invincibility, while Leave calls OffInvincible either way.
            _owner.SetInvincible(_totalPlayTime);
        }
	}


	public override void Update()
	{
		// Time is counted from Enter, on the same scale as the window computed there.
		_curPlayTime += Time.deltaTime;
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
        }
		else if (_curPlayTime >= _inputSaveStartTime && _curPlayTime <= _checkEndTime)
		{
			// Before the checkpoint only the input is noted; at or after it the counter fires.
			if (_curPlayTime < _checkPointTime)
			{
				_isInputSave = true;
			}
			else
			{
                // A failed roll ignores the window here, though an Attack_1 input in OnMessage
                // does not check this flag.
                if (_useableAttack == false)
                    return;

				if(_owner.IsAIPuppet())
				{
					// AI puppets use the auto-battle knockback attack and others use the actor
					// one. _startPos is always set by Enter.
					_owner.ChangeState(ObjectState.AutoPlayerKnockbackAttack, true, _startPos.Value);
				}
				else
				{
					_owner.ChangeState(ObjectState.ActorKnockBackAttack, true, _startPos.Value);
				}
				// Cleared so the automatic counter fires at most once per knockback.
				_useableAttack = false;
			}
		}
	}


	public override void Leave()
	{
		base.Leave();

		_owner._MoveController.Stop();

		// Reset so the next hit starts neutral unless its SetActionValue sets new values.
		_ratio = 1.0f;
		_sendPos = null;
        _owner.OffInvincible();
	}

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProcess = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.InputActionEvent:
                {
                    InputActionEvnet actionEvent = (evt as InputActionEvnet);
                    // Attack_1 counts as handled even outside the window, so it never reaches
                    // base.OnMessage; other events fall through to it.
                    if (actionEvent._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1)
                    {
                        // 공격 시키려는 시간..에 알맞게 걸려있으면
                        if (_curPlayTime >= _inputSaveStartTime && _curPlayTime <= _checkEndTime)
                        {
                            if (_curPlayTime < _checkPointTime)
                            {
                                _isInputSave = true;
                            }
                            else
                            {
								if(_owner.IsAIPuppet())
								{
									_owner.ChangeState(ObjectState.AutoPlayerKnockbackAttack, true, _startPos.Value);
								}
								else
								{
									_owner.ChangeState(ObjectState.ActorKnockBackAttack, true, _startPos.Value);
								}
                            }
                        }
                        isProcess = true;
                    }
                }
                break;
        }

        if (isProcess == true)
            return isProcess;

        return base.OnMessage(senderObj, evt);
    }
}
