/*
 * Serves as the base class for a player skill. Init reads the skill's data-table row, including
 * the effect level, cooldown, AI use info, buff events and MP cost, and subclasses override hooks
 * such as PrepareAssets, CreateProjectile and CleanEffect. A use runs through Enter, repeated
 * Update calls and Leave, and Update switches the owner to the chosen next state once the
 * animation stops playing. Enter spends MP, starts the cooldown and opens an input window near the
 * end of the clip, during which an attack input or movement picks the next state. OnMessage takes
 * animation events that set camera shake, hit-stop time and push values, and its Attack event
 * clones, fills and distributes the buffs.
 */
using System.Collections.Generic;
using UnityEngine;
using static ProudNetClient;
using Global;
using Network;

public class Skill
{
    // 스킬 기본 정보.
    public int _MyCode { get; protected set; }
    protected bool _isOn = true;
    /// <summary>
    /// Length, in seconds before the clip ends, of the window in which follow-up input is accepted.
    /// </summary>
    protected float _skillInputAllowTime = 0.4f;
    /// <summary>
    /// Raw MP cost from the table, before the owner's cost reduction is applied.
    /// </summary>
    protected int _oriNeedMp;
	public float _SkillPlayTime { get; protected set; }
	public string _AnimationFileName { get; protected set; }
	public float _RemainCoolTime;
	public float _TotalCoolTime;
	public float _TableCoolTime { get; protected set; }
	public float _AiSkillUseRange { get; protected set; } //이 값이 0.0f 이하라면 aiskill이 아니다.
	public float _AiSkillDelay { get; protected set; }

	public int _NeedMp
	{
		get 
		{
			// While the first tutorial exists, every skill costs 0 MP.
			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial()) 
			{
				return 0;
			}

			if (_ownerRoot != null) //여기는 가끔 null문제가 있다
			{
				// The reduction is capped at 1, so the cost cannot go below zero this way.
				// Example: a cost of 100 with a Total_SkillMPCost of 0.25 gives 0.75 × 100 = 75,
				// and a cost of 25 with 0.3 gives 17.5, which truncates to 17.
				float relativeNumber = 1.0f - Mathf.Min(_ownerRoot.GetStatusValue(ObjectStatusType.Total_SkillMPCost), 1.0f);
				if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp)
					relativeNumber = 0;

				float temp = _oriNeedMp * relativeNumber;

				return (int)temp;
			}
			else
			{
				return _oriNeedMp;
			}
		}
	}

    public GameObject _owner { get; protected set; }
    /// <summary>
    /// Player component of _owner, set in Init; it stays null if the owner has no Player.
    /// </summary>
    public Player _ownerRoot { get; protected set; }

	// 스킬 사용을 위한 BuffEvent.
	public List<BuffEvent> _BuffEvents = new List<BuffEvent>();

    // effect에 적용된 레벨에 따라 이펙트를 가공한다.
    //  1 = 베이스 스킬(등급 적용 X)
    //  2 = 블루에미 오브(등급 효과 적용)
    //  3 = 레드에미 오브(등급 효과 적용)
    protected int _effectLevel = 1;

    public int _EffectLevel
    {
        get { return _effectLevel; }
    }

	// 스킬 사용시 전환기 상태(ActorRun, ActorIdle) 중 어떤 것으로 전환될지 결정한다
	protected Constants.ObjectState _nextStateID = Constants.ObjectState.ActorIdle;

    // 빠른 클릭으로 연속적인 skill이벤트 발생시에 skill의 input을 체크하고 allow 할지 않할지 결정
    protected bool _isSkillInputCheck = false;
    /// <summary>
    /// Input-window state: _elapsedTime counts up from the last reset, input is allowed between
    /// _allowMinTime and _allowMaxTime, and the window then closes.
    /// </summary>
    protected bool _isSkillInputAllow = false;
    protected float _allowMaxTime = 0.0f;
    protected float _allowMinTime = 0.0f;
    protected float _elapsedTime = 0.0f;

    // 자연스러운 타격을 표현하기 위해 스킬사용시 타이밍을 맞춰서 카메라 흔들림, 애니메이션 정지를 표현한다.
    protected bool _bStiff = false;
    /// <summary>
    /// _stiffInitTime comes from a SetStiffTime animation event, _stiffTime counts down while
    /// hit-stop is active, and _stiffOldAniSpeed holds the clip speed to restore.
    /// </summary>
    protected float _stiffTime;
    protected float _stiffInitTime;
    protected float _stiffOldAniSpeed;

    //타격을 받았을때 컨트롤러에게 전달해줄 캐릭터의 흔들림 모드
    protected Constants.ShakeCameraMode _shakeCameraMode = Constants.ShakeCameraMode.None;

    // 카메라의 흔들림을 박힌 시간동안 다른 키프레임 별로 강하게 흔들고자 할 때 사용.
    protected List<Constants.StiffInfo> _stiffTargetList = null;

    // 밀림현상을 조정하기 위한 변수. 무조건 배열 3개임
    protected float[] _oustInfo = null;

    // 스킬 초기화.
    // 초기화 항목은 첫사용 필수사항이다.
    public virtual void Init(GameObject owner, int skillCode)
    {
        // The owner must be set first because SetTableData passes _ownerRoot to GetBuffs.
        // SetBuffInfo must follow SetTableData, since it tags the list that SetTableData loads.
        _owner = owner;
        _MyCode = skillCode;
        _ownerRoot = _owner.GetComponent<Player>();

        SetEffectLevel();
        SetTableData();
        SetBuffInfo();
        SetNeedParameter();
        PrepareAssets();

		_waitInputNextStepNoMP = false;
    }

	/// <summary>
	/// Init sets this to false. While it is true, IsUseAble still accepts a use when MP is short.
	/// </summary>
	public bool _waitInputNextStepNoMP { get; protected set; }

    public virtual void PrepareAssets()
    {
        // 사용하는 자원 준비. ( 스킬 테이블의 모델 문자열 필드등을 가공, ex. fire/bow/learrow 분리해서 필드에 적용 )
    }

    public virtual void PreLoadEffects()
    {
        // 사용하는 이펙트 모두를 선처리로 로드한다.
        // 스킬 사용시 로딩[딜레이]을 줄이기 위한 용도.
    }

    // 스킬 정보의 모델용 문자열의 뒷단에 특정문자(ex._1나 _2 등)를 붙였을 때 레벨(등급)로 적용한다.
    // 기본 모델은 디폴트 스킬로 적용하고 special_skill 을 통해 획득하고 강화한 ItemEffect인자를 통해 레벨효과가 적용된다.
    public void SetEffectLevel(int customCode = -1)
    {
        int code = _MyCode;

        // Only a positive custom code replaces the skill's own code, so the default of -1 keeps
        // _MyCode.
        if (customCode > 0)
            code = customCode;

        _effectLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "effect_level");
    }

    // 스킬이 사용함으로써 프로세스가 진행되는 동안 선행체크되어야 할 정보.
    protected void SetNeedParameter()
    {
        // The value is read as a float and truncated, so 12.9 becomes 12.
        _oriNeedMp = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "need_mp_value");
    }

    // 스킬이 스킬 이벤트무관하게 알아야할 테이블정보 셋팅.
	public virtual void SetTableData()
    { 
        _BuffEvents = GameUtil.GetBuffs(_MyCode, _ownerRoot, null);
		_TableCoolTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _MyCode, "cooltime_value" );
		string aiSkillInfo = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _MyCode, "ai_skill" );

		// The ai_skill value is split on slashes and needs at least 7 fields. Field 0 becomes the
		// delay and field 2 the use range, so "1.5/x/3/..." gives a delay of 1.5 and a range of 3,
		// and fewer fields mark the skill as non-AI.
		string[] tempStrArr = aiSkillInfo.Split('/');
		if (tempStrArr.Length > 6)
		{
			_AiSkillDelay = System.Convert.ToSingle(tempStrArr[0]);
			_AiSkillUseRange = System.Convert.ToSingle(tempStrArr[2]);
		}
		else
		{
			_AiSkillUseRange = 0;
			_AiSkillDelay = 0;
		}
    }

    protected virtual void SetBuffInfo()
    {
        SetSourceType(_BuffEvents);
    }

    protected void SetSourceType(List<BuffEvent> evts)
    {
        for (int i = 0; i < evts.Count; i++)
        {
            evts[i]._SourceType = BuffSourceType.Skill;
        }
    }

	public void CoolTimeIconUpdate()
	{
		if( _RemainCoolTime > 0.0f )
		{
			// Must run each frame for the cooldown to count down, and the clamp stops at zero:
			// 0.01 remaining with a 0.016 frame gives 0.
			_RemainCoolTime = Mathf.Clamp(_RemainCoolTime - Time.deltaTime, 0, _RemainCoolTime );
		}
	}

	// 스킬 사용 조건 체크
	public virtual bool IsUseAble()
	{
		bool canUse = true;

		if( _RemainCoolTime > 0.0f )
		{
			canUse = false;
		}

        // When _waitInputNextStepNoMP is set and MP is short, this path returns true even if the
        // cooldown check above had failed.
        if (_NeedMp > System.Convert.ToInt64(_ownerRoot._CurrentMp))
        {
            canUse = false;

            if (_waitInputNextStepNoMP) //못하면 그래도 다음 스텝은 받아두자 빈틈없이 바로 이어지도록
            {
                canUse = true; //다음스텝을 허용
            }
        }

		return canUse;
	}

	// 스킬 진행 1
	// 스킬에서 소환하거나 발생시키는 폭발체의 생성 흐름제어
	public virtual Projectile CreateProjectile()
	{
		// The base skill spawns nothing, and subclasses override this to create their projectile.
		return null;
	}
	
    // 블루에미, 레드에미의 스킬에 boom_code가 포함되지 않고 해당 등급효과가 포함되어있다.
    public virtual void CreateEffectProjectile(ObjectBase obj) {}

    // 스킬 진행 2
    // skill을 통해 궤적을 그릴 수 있다.
    // 궤적에 따라 NextState설정도 가능하다.
    public void StartInputCheckForNextState(float minTime, float maxTime)
    {
        _isSkillInputCheck = true;
        _isSkillInputAllow = false;

        // Negative bounds clamp to 0, so a clip shorter than _skillInputAllowTime opens the window
        // at once.
        _allowMinTime = Mathf.Max(minTime, 0.0f);
        _allowMaxTime = Mathf.Max(maxTime, 0.0f);
    }
	
	public virtual void Reset()
	{

	}

    // 스킬 진행 3
    public virtual void Enter()
    {
        // Input is cleared and MP deducted before the animation starts. SetCoolTime runs after
        // Play because GetSkillPlayTime reads the clip named by _AnimationFileName.
        CleanEffect();
        _ownerRoot.MoveInputProcess(null);

        AddMp(-_NeedMp);

        _ownerRoot._MoveController.Stop();
        _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed, WrapMode.Once, false);

        SetCoolTime();

        // The clip length is divided by the attack speed. Example: a 1.2 s clip at speed 1.5 plays
        // for 0.8 s, so input is accepted from 0.4 s to 0.8 s.
        float playTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1 / (_ownerRoot._AtkSpeed));

        StartInputCheckForNextState(playTime - _skillInputAllowTime, playTime);
    }

    protected void AddMp(int deltaMp)
    {
        if( _ownerRoot == null )
        {
            Debug.LogError("_ownerRoot is null");
            return;
        }

        // Puppets do not change MP here, except in the AsyncPvp scene.
        if( _ownerRoot.IsPuppet() && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp )
        {
            return;
        }

        _ownerRoot.AddMp( deltaMp, true );
    }

    public virtual void Update()
    {
        // The input window is updated first so that the next state is chosen before
        // ChangeNextState runs on the frame the animation ends.
        CheckSKillInput();

        if (false == _ownerRoot._AnimationController._IsPlaying)
            ChangeNextState();

        UpdateStiff();
    }

    protected void ChangeNextState()
    {
        bool isUseHeroAutoPlay = false;

        if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        {
            isUseHeroAutoPlay = true;
        }

        // Both the UseGameData and the UseRemoteAi flags must be marked to force auto-play idle.
        if (GameUtil.IsMarked((int)_ownerRoot._ExistType, (int)Constants.ExistType.UseGameData))
        {
            if (GameUtil.IsMarked((int)_ownerRoot._ExistType, (int)Constants.ExistType.UseRemoteAi))
            {
                //pvp에서는 autoPlay!!
                isUseHeroAutoPlay = true;
            }
        }

        if (isUseHeroAutoPlay)
        {
            _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
        }
        else
        {
            // Defaults to ActorIdle, and the input window can change it to ActorRun through
            // movement or to ActorAttack through an attack input.
            _ownerRoot.ChangeState(_nextStateID, true);
        }
    }

    protected void UpdateStiff()
    {
        if (_bStiff == true)
        {
            _stiffTime -= Time.deltaTime;
            if (_stiffTime <= 0)
            {
                UnapplyStiff();
            }
        }
    }

    protected void CheckSKillInput()
    {
        if (_isSkillInputCheck)
        {
            // Leave resets _elapsedTime, not Enter, so each use counts from zero only if the
            // previous one left through Leave.
            _elapsedTime += Time.deltaTime;
            if (_elapsedTime >= _allowMinTime)
            {
                _isSkillInputAllow = true;
            }
            // Past the maximum time the window closes and stays closed until
            // StartInputCheckForNextState is called again.
            if (_elapsedTime >= _allowMaxTime)
            {
                _isSkillInputAllow = false;
                _isSkillInputCheck = false;
            }

            if (_ownerRoot.IsHero() && _isSkillInputAllow)
            {
                // A squared threshold of 0.0001 means a movement magnitude above 0.01 counts as a
                // run request.
                if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
                {
                    _nextStateID = Constants.ObjectState.ActorRun;
                }
            }
        }
    }

    // 스킬 사용결과 나오는 시퀀스
    // 시간에 따라 결과 처리
    public virtual void Leave()
    {
        // Hit-stop is undone first so the clip speed is restored, and the window fields then
        // return to the same defaults used for a fresh skill.
        CleanEffect();
        if (_bStiff)
        {
            UnapplyStiff();
        }


        _ownerRoot.SetSkillInvincible(false);
        _ownerRoot._MoveController.Stop();
        _ownerRoot.SetUsingSkill(-1);

        _isSkillInputCheck = false;
        _isSkillInputAllow = false;

        // Restores the default window length in case a subclass changed it during the use.
        _skillInputAllowTime = 0.4f;
        _allowMaxTime = 0.0f;
        _allowMinTime = 0.0f;
        _elapsedTime = 0.0f;
        _nextStateID = Constants.ObjectState.ActorIdle;
        _ownerRoot.MoveInputProcess(null);

        SingletonGameObjectBase<InputController>.Instance._IsSwipeInput = false;
    }

	// 입력 에서 발생하는 이벤트
	// 동시에 예약 명령시 각 Skill에게 사용권을 돌릴때 사용.
    public virtual bool OnMessage(object senderObj, BaseEvent evt)
	{
        bool isUse = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
			case CommonEventType.InputActionEvent:
				{
                    // Only heroes react, and an attack input outside the window is ignored, so the
                    // call returns false.
                    if (_ownerRoot.IsHero())
                    {
                        InputActionEvnet actionEvt = evt as InputActionEvnet;
                        if (actionEvt != null)
                        {
                            if (actionEvt._actionCode == (int)OBTARIX.InputManager.Code.ActionControlCode.Attack_1)
                            {
                                if (_isSkillInputAllow)
                                {
                                    _nextStateID = Constants.ObjectState.ActorAttack;
                                    isUse = true;
                                }
                            }
                        }
                    }
                }
				break;
			case CommonEventType.AnimationEvent:
				{
                    AnimationEvent animEvent = evt as AnimationEvent;
                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            //버프를 일시적으로 복사해야한다.
                            var buffs = GameUtil.CloneBuffList(_BuffEvents);
                            SetDamageValue(buffs);
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

                            isUse = true;
                            break;
                        case AnimationEventType.SetShakeValue:
                            // Key index 0 maps to Weak, -1 to VeryWeak, -2 to VeryWeak2, and any
                            // other value to Strong.
                            if (animEvent._KeyIndex == 0)
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.Weak;
                            }
                            else if (animEvent._KeyIndex == -1)
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.VeryWeak;
                            }
                            else if (animEvent._KeyIndex == -2)
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.VeryWeak2;
                            }
                            else
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.Strong;
                            }
                            isUse = true;
                            break;
                        case AnimationEventType.SetStiffTime:
                            // This only stores the time, and the hit-stop itself starts when
                            // ApplyStiff is called.
                            _stiffInitTime = animEvent._KeyValue;
                            _stiffTime = _stiffInitTime;
                            isUse = true;
                            break;
                        case AnimationEventType.OustTest:
                            if (_oustInfo == null)
                            {
                                // Defaults are created on first use. Comma-separated values in
                                // _KeyName override them in order, so "0.02,0.2" replaces the
                                // first two and keeps 0.05, and values beyond three are ignored.
                                _oustInfo = new float[] { 0.01f, 0.1f, 0.05f };
                            }
                            string str = animEvent._KeyName;
                            string[] strs = str.Split(',');
                            for (int i = 0; i < strs.Length; i++)
                            {
                                if (i < _oustInfo.Length)
                                {
                                    _oustInfo[i] = System.Convert.ToSingle(strs[i]);
                                }
                            }
                            isUse = true;
                            break;
                    }
                }
				break;
			}
		}

        return isUse;
	}

    // 히트나는 시점에 연출 적당히 걸어주는 용.
    protected void PlayHittingSense(bool bUseStiffOnce = true, bool bUseShakeOnce = false)
    {
        // Shake runs before stiff. By default the stiff time is used up once, while the shake mode
        // is kept.
        ShakeCamera(bUseShakeOnce);
        ApplyStiff(bUseStiffOnce);
    }

    protected virtual void SetStiffEffect(float applyAnimSpeed = 0.01f) { }

    protected void ApplyStiff(bool bUseStiffOnce = true)
    {
        // Nothing happens without a stored stiff time or a current clip.
        if (_stiffInitTime <= 0)
        {
            return;
        }

        AnimationState curClip = _ownerRoot._AnimationController._CurClip;
        if (curClip == null)
        {
            return;
        }

        _ownerRoot._MoveController.SetStiff(true);

        //느린 모션을 적용한다. (속도를 느리게하는게 아니라 잠시 멈추는 합공격 Effect인 향상
        _stiffOldAniSpeed = curClip.speed;
        float applyAnimSpeed = 0.01f;
        // The clip speed is set to 0.01 rather than 0, so the animation nearly stops instead of
        // fully stopping.
        curClip.speed = applyAnimSpeed;
        SetStiffEffect(applyAnimSpeed);

        _stiffTime = _stiffInitTime;

        _bStiff = true;

        if (bUseStiffOnce)
        {
            // Clearing the time makes later ApplyStiff calls do nothing until another SetStiffTime
            // event arrives.
            _stiffInitTime = 0;
        }
    }

    public void UnapplyStiff()
    {
        if (_bStiff == false)
        {
            return;
        }

        AnimationState curClip = _ownerRoot._AnimationController._CurClip;
        if (curClip == null)
        {
            return;
        }

        _ownerRoot._MoveController.SetStiff(false);

        // Restores the speed saved by ApplyStiff onto whatever clip is current now.
        curClip.speed = _stiffOldAniSpeed;
        SetStiffEffect(_stiffOldAniSpeed);

        _stiffTime = _stiffInitTime;

        _bStiff = false;
    }

    public void ShakeCamera(bool bUseShakeOnce = false)
    {
        // AI heroes never shake the camera.
        if(_ownerRoot != null && _ownerRoot.IsAIHero())
        {
            return;
        }

        if (_shakeCameraMode == Constants.ShakeCameraMode.None)
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera(_shakeCameraMode);

        if (bUseShakeOnce)
        {
            // With bUseShakeOnce, the next ShakeCamera does nothing until a SetShakeValue event
            // sets a mode again.
            _shakeCameraMode = Constants.ShakeCameraMode.None;
        }
    }

    protected void SetHighLightEffect(bool on)
    {
        if (SingletonGameObjectBase<InputController>.Instance.SkillBar != null)
            SingletonGameObjectBase<InputController>.Instance.SkillBar.SetHighlight(_MyCode, on);
    }
    //Установить значение повреждения
    public void SetDamageValue(List<BuffEvent> buffs, float ratio = 1.0f)
    {
        foreach (var buff in buffs)
        {
            SetDamageValue(buff, ratio);

            buff._SourceType = BuffSourceType.Skill;
        }
    }

    protected void SetDamageValue(BuffEvent buff, float ratio = 1.0f)
    {
        DamageEvent evt = buff as DamageEvent;
        if (evt != null)
        {
            //데미지 비율을 이 값에 곱해서 넘겨준다.
            evt._BuffValue *= ratio;
            // The ratio scales the buff value and the normal-attack bounds but not the
            // skill-attack or critical values. For example, a ratio of 0.5 on an attack of 100 to
            // 120 gives 50 to 60.
            evt._NormalAtkMin = _ownerRoot._MinNormalAtk * ratio;
            evt._NormalAtkMax = _ownerRoot._MaxNormalAtk * ratio;
            evt._SkillAtkAddRatio = _ownerRoot._SkillAttack;

            evt._CriProbability = _ownerRoot._SkillCriProbability;
            evt._CriAtkAddRatio = _ownerRoot.GetStatusValue(ObjectStatusType.Total_SkillCriticalAtk);
        }
    }

    //установить время охлаждения
    protected void SetCoolTime(float rate = 1.0f)
    {
        SetTotalCoolTime(rate);

        _RemainCoolTime = _TotalCoolTime;
    }

    protected virtual void CleanEffect()
    {
    }

    public virtual void InputAction()
    {
    }

    public virtual void ManualUpdate()
    {
    }

	public virtual bool IsOverLap()
	{
		return false;
	}

	public void RefreshCoolTime()
	{
		//이미 돌아가고 있는 cooltime에 변경된 옵션값을 반영하기 위해..
		if( _RemainCoolTime > 0.0f )
		{
			// Recomputes the total with rate 1 and only ever shortens the remaining time: 8 s
			// remaining against a new total of 6 s becomes 6 s, while 4 s remaining is left as it
			// is.
			SetTotalCoolTime( 1.0f );

			if( _RemainCoolTime > _TotalCoolTime )
            {
				_RemainCoolTime = _TotalCoolTime;
			}
		}
	}

	protected void SetTotalCoolTime( float rate )
	{
		// Also refreshes _SkillPlayTime as a side effect.
		_SkillPlayTime = GetSkillPlayTime();

		// The reduction is capped at 1. Example: a 10 s table cooldown with a status of 0.3 gives
		// 7 s, and a status of 1 or more gives 0.
		float relativeCoolTime = 1.0f - Mathf.Min(_ownerRoot.GetStatusValue(ObjectStatusType.Total_SkillCoolTime), 1.0f);
		_TotalCoolTime = _TableCoolTime * relativeCoolTime;
		_TotalCoolTime *= rate;
	}
	
	protected virtual float GetSkillPlayTime()
	{
        if (_ownerRoot._AnimationController != null)
        {
            return _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName);
        }

		return 0.0f;
	}
	
    public void UpdateTargetObject()
    {
        // A hero under manual control keeps the target the player chose.
        if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto)
        {
            return;
        }

        if (_ownerRoot._TargetObject == null || _ownerRoot._TargetObject._IsDie)
        {
            // Searches all 360 degrees within the owner's sight range and turns the owner to face
            // any enemy it finds.
            _ownerRoot._TargetObject = GameUtil.SearchEnemy(_ownerRoot, _ownerRoot._NotifySight, 360.0f, false);
            if (_ownerRoot._TargetObject != null)
            {
                _ownerRoot.transform.LookAt(_ownerRoot._TargetObject.transform);
            }
        }
    }
    // 스킬 준비자세를 한다
    public void SkillReady()
    {
		int nEffectKey = _ownerRoot.GetEffectPathKey("skill_ready");

		SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(nEffectKey, "AssetBundleCacheNoDelete", _ownerRoot.transform, null);

		if (effect != null)
		{
			// Reparenting under the EffectManager keeps the world position, so the effect no
			// longer follows the owner.
			effect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.transform;

			float lifeTime = effect.GetClipLength();
			effect.SelfDestroy(lifeTime);

            // 버프박스
            List<BuffEvent> buffs = GameUtil.GetBuffs(_MyCode + 900, _ownerRoot, null);
            if (buffs != null && buffs.Count > 0)
            {
                SetDamageValue(buffs);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
            }
		}
    }
}
