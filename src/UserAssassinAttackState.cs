/*
 * Runs one hit of the Assassin's basic attack combo as a player state. Enter aims at the selected
 * target and plays the attack clip numbered by the owner's attack count. It also opens the combo
 * input window and, on the final hit, schedules a camera shake and turns on super armor with a
 * changed avoidance priority. Update counts the clip time down and hands off to an attack-delay
 * state. OnMessage queues the next combo hit, switches to skills and applies damage on animation
 * attack keys, and Leave undoes the super armor and priority change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserAssassinAttackState : UserPlayerAttackState
{
    protected float _shockTime = 0f;
    protected float _attackAniTime = 0f;
    protected bool _isAddCount = false;
    /// <summary>
    /// Set by SetActionValue before Enter. ResetValue restores it to true, so a false value skips
    /// the count reset for a single entry only.
    /// </summary>
    protected bool _isResetCount = true;
	protected bool _isRotate = true;

    protected AssassinBase _Assassin;
    /// <summary>
    /// A value of -1 means the avoidance priority was not changed, so Leave has nothing to restore.
    /// </summary>
    protected int _orgAvoidancePriority = -1;

    public UserAssassinAttackState(Player owner) : base(owner) 
    { 
		if(_Assassin == null) { _Assassin = owner as AssassinBase; }
    }

    public override void SetActionValue(params object[] args)
    {
        // Only a bool first argument is applied; any other type leaves the flag as it is.
        if(args[0] is bool) _isResetCount = (bool)args[0];
    }

    private void ResetValue()
    {
        _owner._isNextAttack = false;
        _attackAniTime = 0f;
        _shockTime = 0f;

		_isRotate = true;
		_isResetCount = true;
		_isAddCount = false;
    }

    public override void Enter()
    {
        base.Enter();

		// Keeps the previous selected object when the angle correction returns none.
		var arg = _owner.CorrectPlayerAngle();
		if(null != arg && null != arg._selectObj)
		{
			_selectObject = arg._selectObj;
		}
		RotateSelectObj();

		// Must run before ResetValue, which sets _isResetCount back to true.
		if(_isResetCount) _owner._CurAttackCount = 1;

        ResetValue();

        _owner._MoveController.Stop();

        // The effect key uses the zero-based hit index, so attack count 1 selects "default0".
        _Assassin.SetAttackEffect( SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default" + (_owner._CurAttackCount - 1)),
                                                                                                    "AssetBundleCacheAutoDelete",
                                                                                                    _owner.transform) );

        // The clip name is zero-padded to three digits, so count 2 plays "attack_002". The
        // returned time becomes this state's countdown.
        _attackAniTime = _owner._AnimationController.Play(GameUtil.MakeString("attack_", _owner._CurAttackCount.ToString("000")),
                                                _owner._AtkSpeed, WrapMode.Once);
        // With a 0.8-second clip, 0.2 before and 0.3 after, the window bounds passed are 0.6 and
        // 1.1.
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck( _attackAniTime - _owner._beforeComboAllowTime, 
                                                                                _attackAniTime + _owner._afterComboAllowTime);
        _owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);

        if(_owner._CurAttackCount == _owner._MaxAttackCount)
        {
            // The shake delay shrinks with attack speed: 0.64 s at speed 1 and 0.32 s at speed 2.
            float fScale = 1f / _owner._AtkSpeed;
            _shockTime = 0.64f * fScale;

            _Assassin.SetSuperArmor(true);
            // The original priority is saved so Leave can restore it.
            _orgAvoidancePriority = _Assassin._NavAgentController._Agent.avoidancePriority;
            _Assassin._NavAgentController._Agent.avoidancePriority = 5;
        }
    }

    public override void Update()
    {
        base.Update();

		// Turning follows move input or the selected object until MovingEnd clears _isRotate. It
		// pauses while _SpasticityTime is positive.
		if(_isRotate && 0 >= _owner._SpasticityTime)
		{
			bool isMove = _owner.MoveInputProcess(() =>
			{
				NetProxy.ObjectProxy.Direction(_owner);
			});

			if(!isMove)RotateSelectObj();
		}

        if(0 >= _owner._SpasticityTime)
        {
            // The timer only runs while the anim is not frozen, so frozen clips do not end the
            // state early.
            if(0f < _attackAniTime)
            {
                if(0.0f < _owner._AnimationController.GetAnimaionSpeed())
                   _attackAniTime -= Time.deltaTime;
            }
            else
            {
                // Once the clip time runs out, the state hands off to the auto or manual
                // attack-delay state.
                if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay, true);
                }
                else
                {
                    _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
                }
            }
        }

        // This countdown runs even during _SpasticityTime. A hit on ATTACK_003 sets it to -1,
        // which cancels the shake.
        if(0 < _shockTime)
        {
            _shockTime -= Time.deltaTime;
            if(0f >= _shockTime)
            {
                AttackShock();
            }
        }
    }

    public void AttackShock()
    {
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.001f,0.01f);
        SingletonBase<CameraManager>.Instance._mainCamera.StartShake(0.05f, ShakeOption.Randomize);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if(evt == null) return false;

        bool isFlag = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.InputActionEvent:
                InputActionEvnet actionEvt = evt as InputActionEvnet;
                if(null != actionEvt)
                {
                    // An attack press only sets _isNextAttack, and only inside the input window
                    // when a next combo is enabled.
                    if( (int)InputActionCode.InputAttack == actionEvt._actionCode )
                    {
                        if(SingletonGameObjectBase<InputController>.Instance._IsInputAllow &&
                            _owner.IsEnabledNextCombo())
                        {
                            _owner._isNextAttack = true;
                        }
                    }


                    else if(_owner.SetUsingSkill(actionEvt._actionCode))
                    {
                        // A skill cancels the attack. The roll skill keeps the current attack
                        // count, while any other skill resets it to 1.
                        ResetValue();

                        if(!(_owner._CurUsingSkill is AssassinRollSkill)) _owner._CurAttackCount = 1;

                        if(SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                        {
                            _owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction, true);
                        }
                        else
                        {
                            _owner.ChangeState(Constants.ObjectState.ActorSkillAction, true);
                        }
                    }

                    // Every input action event that casts correctly is consumed here, whether or
                    // not it did anything.
                    isFlag = true;
                }
                break;

            case CommonEventType.AnimationEvent:
                AnimationEvent animEvent = evt as AnimationEvent;
                switch(animEvent._AniEventType)
                {
					case AnimationEventType.MovingEnd:
						// MovingEnd is not marked handled, so the base also receives it.
						_isRotate = false;
						break;

                    case AnimationEventType.Attack:
                    // Adds to the attack count once per entry, even if the clip fires several
                    // attack keys.
                    if(!_isAddCount)
                    {
                        _isAddCount = true;
                        _owner.AddAttackCount(1);
                    }

                        List<ObjectBase> ret = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner.GetAttackDamage(animEvent._KeyIndex));

                        // Only when something was hit: the third key cancels the pending final-hit
                        // shake, and the camera shakes now.
                        if(0 < ret.Count)
                        {
                            switch(animEvent._KeyIndex)
                            {
                                case (int)AniKeyFrame.ATTACK_003:
                                _shockTime = -1;
                                break;
                            }

                            ShakeCamera();
                        }

                    isFlag = true;
                    break;
                }

                break;



            default:
                break;
        }

        if(!isFlag) return base.OnMessage(senderObj , evt);
        return isFlag;
    }

    public override void Leave()
    {
        _owner.isAttackInputUpdate = true;
        _owner._MoveController.Stop();

		_Assassin.DeleteAttackEffect();

        base.Leave();

        // Restores super armor and priority only when Enter changed them on the final hit.
        if(_orgAvoidancePriority != -1)
        {
            _Assassin.SetSuperArmor(false);
            _Assassin._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }
}
