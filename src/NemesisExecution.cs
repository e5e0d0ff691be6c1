/*
 * Runs a charged hammer skill as a three-phase state machine: a start animation, a looping charge
 * in which the power level climbs from 0 to at most 3 on timers read from the data table, and a
 * finishing swing whose effect and buff list depend on the level reached. Enter resets the charge,
 * and Update dispatches to one phase handler every frame. The swing is triggered by the hero's
 * input event, by reaching the auto-charge level for auto-played or AI owners, or by holding full
 * charge for a table-set time. Damage is applied on the Attack animation event in OnMessage, and
 * Leave sets the cooldown and deletes every effect the phases created.
 */
using UnityEngine;
using System.Collections.Generic;

public class NemesisExecution : HammerlinSkillBase
{
	/// <summary>
	/// Start waits for the intro animation to finish, Loop charges and waits for the trigger, and
	/// End waits for the finishing animation before leaving the skill.
	/// </summary>
	protected enum State
	{
		Start,
		Loop,
		End
	}

	protected NemesisExecution.State _state;

	protected SimpleEffect _startEffect;
	protected SimpleEffect _endEffect;
	protected SimpleEffect _chargeEffect;

	/// <summary>
	/// Buff lists for charge levels 2 and 3, read from table rows _MyCode+100 and _MyCode+200 on
	/// the first Enter and reused afterwards; level 1 uses the inherited _BuffEvents.
	/// </summary>
	protected List<BuffEvent> _secondEvts; 
	protected List<BuffEvent> _thirdEvts; 

	/// <summary>
	/// Set to 0 by Enter and raised one step at a time by UpdateEffect up to _maxPowerLevel; it
	/// selects the end effect, the buff list and the cooldown in Leave.
	/// </summary>
	protected int _powerLevel; 
	protected bool _isAction;

	/// <summary>
	/// _chargeTime is the number of seconds needed for the next level, and _curChargeTime
	/// accumulates frame time toward it.
	/// </summary>
	protected float _chargeTime;
	protected float _curChargeTime;
	
	/// <summary>
	/// The level at which auto-played or AI owners fire on their own; Enter clamps it to
	/// _maxPowerLevel.
	/// </summary>
	protected int _autoChargeLevel;

	protected int _maxPowerLevel = 3; // 힘 모으기 최대 단계.
	/// <summary>
	/// Enter replaces this initial value with proj_tic from row _MyCode+200, and UpdateLoop counts
	/// it down only while the charge is full.
	/// </summary>
	protected float _maxLevelChargeTime = 2f; // 맥스 차지 후 X초 지속되면 강제로 동작 실행.
	
	/// <summary>
	/// _lcEffect is the short effect shown on the level 1→2 and 2→3 steps, and _lcEfLifeTime holds
	/// its remaining seconds.
	/// </summary>
	protected SimpleEffect _lcEffect;
	protected float _lcEfLifeTime;
	
	/// <summary>
	/// Set once NextAction has applied the 1 second cooldown, so that Leave does not apply it a
	/// second time.
	/// </summary>
	protected bool _isCoolTime;

	// 생성자.
	public NemesisExecution() : base()
	{
		_AnimationFileName = "skill07";
		_SkillCodeCount = 3;
	}
	
	// 필요한 에셋들을 모두 준비한다.
	public override void PrepareAssets()
	{
		// Effect levels 1 to 4 each add their own four assets; any other value adds none of them,
		// but the five assets after the switch are added in every case.
		switch(_effectLevel)
		{
		case 1:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550074);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550076);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550077);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550078);
			break;
		case 2:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550056);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550058);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550059);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550060);
			break;
		case 3:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550040);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550042);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550043);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550044);
			break;
		case 4:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550030);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550031);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550032);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550033);
			break;
		}
		
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550037);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550038);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550039);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550072);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550073);
	}

	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;

		// Each effect is created and then deleted at once with no delay, so no instance is left
		// behind; the paths are the same ones the skill requests later.
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7s" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		// String concatenation runs left to right, so effect level 2 gives "skill7e21", the same
		// key NextAction builds for power level 1.
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7e" + _effectLevel + 1), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7e" + _effectLevel + 2), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7e" + _effectLevel + 3), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		// 차지
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_s1"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_s2"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_s3"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		// 차지 변화 이펙트
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_lc1"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_lc2"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;
	}

	// 스테이트에 진입한다.
	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

		// A positive value grants invincibility, shortened for attack speeds above 1: 1.5 s at
		// speed 1.5 becomes 1.0 s, and speeds at or below 1 leave it unchanged.
		float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		if(value > 0f)
		{
			float ani_speed = _hammerlinRoot._AtkSpeed;
			if(ani_speed > 1f) value /= ani_speed;

			_hammerlinRoot.SetInvincible(value);
		}
		
		if(_secondEvts == null)			
			_secondEvts = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot, null);
		if(_thirdEvts == null)			
			_thirdEvts = GameUtil.GetBuffs(_MyCode + 200, _ownerRoot, null);
			
		_ownerRoot._MoveController.Stop();
		AddMp(-_NeedMp);
		OnSuperArmor();

		_state = NemesisExecution.State.Start;
		
		_ownerRoot._AnimationController.Play(_AnimationFileName + "_start_001",
												_ownerRoot._AtkSpeed,
												WrapMode.ClampForever,
												false);
		
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7s" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		_startEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);

		// _powerLevel must be reset before SetChargeTime, which reads row _MyCode + 100 *
		// _powerLevel, here the row _MyCode itself.
		_powerLevel = 0;
		_isAction = false;
		SetChargeTime();
		_maxLevelChargeTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode + 200, "proj_tic");
		
		// Because && binds tighter than ||, this reads as (hero and auto play) or AI hero or AI
		// puppet.
		if(_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto || 
			_ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
		{			
			_autoChargeLevel = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "proj_lifevalue");
			
			if(_autoChargeLevel > _maxPowerLevel)
			{
				_autoChargeLevel = _maxPowerLevel;
			}
		}
		
		_lcEfLifeTime = 0.0f;
		_isCoolTime = false;
		_waitInputNextStepNoMP = true;
	}

	// 스테이트를 업데이트 한다.
	public override void Update()
	{
		// Movement input is handled, and its direction sent through NetProxy, only while starting
		// or charging, and before the phase handler runs.
		switch(_state)
		{
		case NemesisExecution.State.Start:
		case NemesisExecution.State.Loop:
			_ownerRoot.MoveInputProcess(()=>{
				NetProxy.ObjectProxy.Direction(_ownerRoot);
			});
			break;
		}
		
		switch(_state)
		{
		case NemesisExecution.State.Start:			
			UpdateStart();
			break;
			
		case NemesisExecution.State.Loop:			
			UpdateLoop();
			break;
			
		case NemesisExecution.State.End:			
			UpdateEnd();
			break;
		}		
	}

	/// <summary>
	/// The start animation plays with ClampForever, so this waits until it stops and then switches
	/// to the looping charge animation.
	/// </summary>
	protected void UpdateStart()
	{
		// 대기..
		if(_ownerRoot._AnimationController._IsPlaying == false)
		{
			_state = NemesisExecution.State.Loop;

			_ownerRoot._AnimationController.Play(_AnimationFileName + "_loop_001",
													_ownerRoot._AtkSpeed,
													WrapMode.Loop,
													false);			
		}		
	}

	/// <summary>
	/// Charging runs first, so a level gained this frame already counts for the full-charge timer
	/// and the auto-charge check below.
	/// </summary>
	protected void UpdateLoop()
	{
		UpdateEffect();

		// 만땅의 몇초 지속 하면 날림.
		if(_powerLevel == _maxPowerLevel && _maxLevelChargeTime > 0.0f)
		{
			_maxLevelChargeTime -= Time.deltaTime;
			if(_maxLevelChargeTime <= 0.0f)
				_isAction = true;			
		}
		
		if(CheckAutoSkill() == true)
		{			
			UpdateAutoCharge();			
		}

		if(_isAction)
		{
			NextAction();
		}	
	}
	
	/// <summary>
	/// Applies a 1 second cooldown and then either leaves the skill immediately when no level was
	/// charged, or plays the finishing animation and the end effect for the level reached.
	/// </summary>
	public void NextAction() 
	{
		SetCoolTime(1.0f);
		_isCoolTime = true;

		switch(_powerLevel)
		{
		case 0:

			ChangeNextState();
			break;

		default:

			_state = NemesisExecution.State.End;

			ClearChargeEffect();

			if(_ownerRoot._TargetObject != null)
				_ownerRoot.transform.LookAt(_ownerRoot._TargetObject.transform);
			_ownerRoot._AnimationController.Play(_AnimationFileName + "_end_001",
													_ownerRoot._AtkSpeed,
													WrapMode.ClampForever,
													false);

			// Concatenates the two numbers as text, for example effect level 3 and power level 2
			// give "skill7e32".
			string path = "skill7e" + _effectLevel + _powerLevel;
			_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(path), "AssetBundleCacheNoDelete", _ownerRoot.transform);
			_endEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
			break;
		}
	}
		
	// HERO는 끊임없이 조이스틱 방향을 서버에 전송해야하고
	// AI의 경우 게이지가 다 찾을 때 스킬 전송!
	protected void UpdateAutoCharge()
	{				
		if(_powerLevel == _autoChargeLevel)
		{
			_isAction = true;
		}
	}
	
	/// <summary>
	/// Counts down the transition effect and, until the charge is full, accumulates time and raises
	/// _powerLevel by one each time _chargeTime is reached.
	/// </summary>
	protected void UpdateEffect()
	{
		// 차지 변화에 의한 이펙트 지속 시간 관리.
		if(_lcEfLifeTime > 0.0f)
		{
			_lcEfLifeTime -= Time.deltaTime;
			if(_lcEfLifeTime <= 0.0f)
				ClearlcEffect();
		}
		
		if(_powerLevel >= _maxPowerLevel)
		{				
			return;	
		}
		
		_curChargeTime += Time.deltaTime;
		if(_curChargeTime >= _chargeTime)
		{
			_curChargeTime = 0.0f;
			
			// 차지 변화.
			bool isChargeChange = false;
			// The switch tests the level before the increment, so the transition effects are
			// skill7_lc1 and skill7_lc2, shown on the steps to levels 2 and 3.
			switch(_powerLevel)
			{
			case 1:
			case 2:
			
				// 차지 변화 스킬 발동.
				MakeChargeChangeEffect();
				break;
			}
			isChargeChange = true;
			
			// 차지
			_powerLevel++;
						
			// isChargeChange is always true at this point, so the charge effect is rebuilt on
			// every level-up, using skill7_s1 to skill7_s3.
			if(isChargeChange)
				MakeChargeEffect();
				
			// Reaching level 3 stops the timers; below that the next threshold is loaded, for
			// example row _MyCode+100 once level 1 is reached.
			switch(_powerLevel)
			{
			case 3:
			
				_chargeTime = 0.0f;
				_curChargeTime = 0.0f;
				
				break;
			
			default:
				SetChargeTime();
				break;
			}
		}
	}
	
	protected void SetChargeTime()
	{
		_chargeTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode + 100 * _powerLevel, "proj_tic");
		_curChargeTime = 0.0f;
	}
	
	protected void MakeChargeChangeEffect()
	{
		ClearlcEffect();

		// 차지 변화 스킬 발동.
		_lcEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_lc" + _powerLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		_lcEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
		_lcEfLifeTime = 0.4f;
	}
	
	protected void MakeChargeEffect()
	{
		ClearChargeEffect();

		_chargeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill7_s" + _powerLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		_chargeEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
	}

	protected void UpdateEnd()
	{	
		if(_ownerRoot._AnimationController._IsPlaying == false)
		{
			ChangeNextState();
		}
	}
	
	// 스테이트에서 나간다.
	public override void Leave()
	{
		// An uncharged skill gets a 0.5 s cooldown whatever NextAction set; a charged one gets 1 s
		// only if NextAction did not already apply it.
		_waitInputNextStepNoMP = false;
		
		if(_powerLevel <= 0)
			SetCoolTime(0.5f);
		else if(!_isCoolTime)
			SetCoolTime(1.0f);
	
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode(), 0.0f);
			_startEffect = null;
		}
		
		if(_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 0.0f);
			_endEffect = null;
		}

		if(_chargeEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_chargeEffect.GetHashCode(), 0.0f);
			_chargeEffect = null;
		}
		
		ClearlcEffect();

		base.Leave();
	}

	protected void ClearChargeEffect()
	{
		if(_chargeEffect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_chargeEffect.GetHashCode(), 0.0f);
		_chargeEffect = null;
	}
	
	protected void ClearlcEffect()
	{
		_lcEfLifeTime = 0.0f;
		if(_lcEffect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_lcEffect.GetHashCode(), 0.0f);
		_lcEffect = null;
	}

	/**
	 * 사운드를 듣는다.
	 */
	public override bool OnMessage(System.Object sender, BaseEvent evt)
	{
		bool isProcessed = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.InputActionEvent:
		{
			InputActionEvnet input_evt = evt as InputActionEvnet;
			// Only the hero's own input carrying this skill code triggers the swing; it is acted
			// on in UpdateLoop, so input during Start waits until the loop phase begins.
			if(input_evt != null && _ownerRoot.IsHero() == true && _MyCode == input_evt._actionCode)
			{
				_isAction = true;
				isProcessed = true;
				
				// HERO의 피니쉬는 네트웍 피니쉬
				NetProxy.PlayerProxy.LinkedSkill(_ownerRoot, _MyCode);
			}
			break;
		}
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent ani_evt = evt as AnimationEvent;
			switch(ani_evt._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				// 파워 차지에 따른 버프 이벤트 목록 적용.
				List<BuffEvent> buffs = null;
				// At power level 0 no case matches and buffs stays null.
				switch(_powerLevel)
				{
				case 1: buffs = GameUtil.CloneBuffList(_BuffEvents); break;
				case 2: buffs = GameUtil.CloneBuffList(_secondEvts); break;
				case 3: buffs = GameUtil.CloneBuffList(_thirdEvts); break;
				}
				
				// 패시브에 버프 넘김.
				_ownerRoot.SetSendBuffEvents(buffs);
				
				// 데미지 이벤트 버프가 있을 시 처리.
				SetDamageValue(buffs);
				
				// Buffs are distributed from a point 2 * 0.01 = 0.02 units in front of the owner,
				// facing forward.
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs,
																						_ownerRoot.transform.position + _ownerRoot.transform.forward * 2 * 0.01f,
																						_ownerRoot.transform.forward);
				isProcessed = true;
				break;
			}
			}
			break;
		}		
		}
		
		if(isProcessed == true)
		{
			return true;
		}
		
		return base.OnMessage(sender, evt);
	}
}
