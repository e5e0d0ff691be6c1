/*
 * Runs a channelled lightning skill in three phases: a start animation, a timed loop that orders a
 * self-attack every tick, and an end animation, each with its own effect. Each ordinary Attack
 * animation event finds the living targets of the skill's buffs, spawns falling-lightning
 * projectiles on up to a table-set number of them and notifies passives, while an Attack event
 * with key index 100 distributes the separate smash buffs instead. Each lightning projectile is a
 * small state machine that sits on its target, plays the strike effect, sends the projectile's
 * buffs to the target on its own Attack event, and finishes when the effect stops or the target is
 * gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class WrathofHeaven : HammerlinSkillBase
{
	protected enum State
	{
		Start,
		Loop,
		End
	}

	protected WrathofHeaven.State _state;
	protected SimpleEffect _effect;
	/// <summary>
	/// Buffs from table row _MyCode+100, loaded on the first Enter and reused afterwards, and sent
	/// only on the Attack event with key index 100.
	/// </summary>
	protected List<BuffEvent> _smashEvts;

	/// <summary>
	/// _loopingTime is the remaining loop duration, _attackTick the interval between self-attacks,
	/// _curTick the time left to the next one, and _lightningCount the most strikes per Attack
	/// event; Enter reloads all four from the table.
	/// </summary>
	protected float _loopingTime;
	protected float _attackTick;
	protected float _curTick;
	protected int _lightningCount;
	
	// 생성자.
	public WrathofHeaven() : base()
	{
		_AnimationFileName = "skill06";
		_SkillCodeCount = 2;
	}
	
	// 테이블의 데이터들을 세팅한다.
	public override void SetTableData()
	{
		base.SetTableData();
	}

	// 필요한 에셋들을 모두 준비한다.
	public override void PrepareAssets()
	{
		// Effect levels 1 to 4 each add four assets; any other level adds none.
		switch(_effectLevel)
		{
		case 1:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550079);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550080);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550081);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550036);
			break;
		case 2:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550061);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550062);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550063);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550035);
			break;
		case 3:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550045);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550046);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550047);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550034);
			break;
		case 4:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550026);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550027);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550028);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550029);
			break;
		}		
	}

	/// <summary>
	/// Each effect is created and deleted at once with no delay, so no instance remains; these are
	/// the same start, loop and end paths used by Enter, UpdateStart and UpdateLoop.
	/// </summary>
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6s" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);		
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6l" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		effect = null;

		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6e" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if (effect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);		
	}

	// 소리를 듣는다.
	public override bool OnMessage(System.Object sender, BaseEvent evt)
	{
		bool isProcessed = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent ani_evt = evt as AnimationEvent;
			switch(ani_evt._AniEventType)
			{
			case AnimationEventType.Attack:
			{
				// 데미지 이벤트를 감지했을 때만 데미지 전송.
				if(ani_evt._KeyIndex == 100)
				{
					List<BuffEvent> buffs = GameUtil.CloneBuffList(_smashEvts);
					SetDamageValue(buffs);
					
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
					
					isProcessed = true;
					break;
				}
				
				// Targets are searched with a clone of _BuffEvents, and dead ones are removed,
				// walking backwards so that RemoveAt does not skip entries.
				List<ObjectBase> objs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(GameUtil.CloneBuffList(_BuffEvents));
				for(int i = objs.Count - 1; i >= 0; --i)
				{
					if(objs[i]._IsDie == true)
					{						
						objs.RemoveAt(i);
					}
				}
				
				int attackCount = 0;
				// Walks from the end of the list and checks the count after each strike, so with
				// _lightningCount 3 and five targets, indices 4, 3 and 2 are struck; a count of 0
				// or less still strikes one target.
				for(int i = objs.Count - 1; i >= 0; --i)
				{
					CreateEffectProjectile(objs[i]);			
					attackCount++;
						
					if(attackCount >= _lightningCount)
						break;
				}

				// Passes the first DamageEvent in _BuffEvents, or null if there is none, along
				// with every living target found, including those beyond the strike limit.
				DamageEvent dmgEvt = null;
				for(int i = 0; i < _BuffEvents.Count; ++i)
				{
					dmgEvt = _BuffEvents[i] as DamageEvent;
					if(dmgEvt != null)
						break;
				}
				_hammerlinRoot.TryInvokePassive(AutoInvoke.ProcessType.GiveBuff_After, objs, dmgEvt);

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

	// 스테이트에 진입한다.
	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

		// The same invincibility rule applies: for example 2 s at attack speed 2 becomes 1 s, and
		// speeds at or below 1 leave it unchanged.
		float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		if(value > 0f)
		{
			float ani_speed = _hammerlinRoot._AtkSpeed;
			if(ani_speed > 1f) value /= ani_speed;

			_hammerlinRoot.SetInvincible(value);
		}

		if(_smashEvts == null)			
			_smashEvts = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot, null);

		_loopingTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "proj_lifevalue");
		_attackTick = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "proj_tic");
		// Starting _curTick at 0 makes the first self-attack fire on the first loop frame.
		_curTick = 0.0f;
		_lightningCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "proj_lifecount");
			
		_ownerRoot._MoveController.Stop();
		AddMp(-_NeedMp);
		OnSuperArmor();
		// The cooldown is set on entry here, unlike skills that set it on leaving.
		SetCoolTime(1.0f);
		
		_state = WrathofHeaven.State.Start;
		
		_ownerRoot._AnimationController.Play(_AnimationFileName + "_start_001",
												_ownerRoot._AtkSpeed,
												WrapMode.ClampForever,
												false);
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6s" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		_effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
	}

	// 스테이트를 업데이트 한다.
	public override void Update()
	{
		switch(_state)
		{
		case WrathofHeaven.State.Start:			
			UpdateStart();
			break;
			
		case WrathofHeaven.State.Loop:			
			UpdateLoop();
			break;
			
		case WrathofHeaven.State.End:			
			UpdateEnd();
			break;
		}	
	}
	
	/// <summary>
	/// When the ClampForever start animation stops, the start effect is swapped for the loop effect
	/// and the looping animation begins.
	/// </summary>
	protected void UpdateStart()
	{
		if(_ownerRoot._AnimationController._IsPlaying == false)
		{
			ClearEffect();

			_ownerRoot._AnimationController.Play(_AnimationFileName + "_loop_001",
													_ownerRoot._AtkSpeed,
													WrapMode.Loop,
													false);

			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6l" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
			_effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
			
			_state = WrathofHeaven.State.Loop;
		}		
	}

	protected void UpdateLoop()
	{	
		// After each self-attack the timer restarts at _attackTick; for example, a 0.5 s tick over
		// a 2 s loop gives attacks at about 0, 0.5, 1.0 and 1.5 s.
		_curTick -= Time.deltaTime;		
		if(_curTick <= 0.0f)
		{
			_curTick = _attackTick;			
			_ownerRoot.OrderSelfAttack();
		}

		// When the loop time runs out, the loop effect is replaced by the end effect and the end
		// animation, and End waits for that animation to stop.
		_loopingTime -= Time.deltaTime;
		if(_loopingTime <= 0.0f)
		{
			ClearEffect();

			_ownerRoot._AnimationController.Play(_AnimationFileName + "_end_001",
													_ownerRoot._AtkSpeed,
													WrapMode.ClampForever,
													false);

			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill6e" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
			_effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
			
			_state = WrathofHeaven.State.End;
		}	
	}

	protected void UpdateEnd()
	{
		if(_ownerRoot._AnimationController._IsPlaying == false)
		{						
			ChangeNextState();
		}		
	}

	protected void ClearEffect()
	{
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}		
	}
	
	// 스테이트에서 나간다.
	public override void Leave()
	{
		ClearEffect();
		base.Leave();
	}
	
	/**
	 * 프로젝타일 메세지를 수신했을 때.	 
	 */
	public override void CreateEffectProjectile(ObjectBase obj)
	{
		if(obj == null)
			return;
		
		if(obj._IsDie == true)
			return;
		
		Proj.EffectProjectileInfo proj_info = GameUtil.GetDefaultEffectProjectileInfo(_ownerRoot, _BuffEvents);
		SetDamageValue(proj_info._Buffs);

		// The projectile runs CommonStart, then CommonMove, then CommonEnd, with the lightning
		// effect key, attack speed and target passed to the move state.
		StateMachine<Constants.ObjectState, System.Object> effect_projectPtr = new StateMachine<Constants.ObjectState, System.Object>();
		effect_projectPtr.AddState(Constants.ObjectState.CommonStart, new FallLightningReadyState());
		effect_projectPtr.AddState(Constants.ObjectState.CommonMove, new FallLightningState(_ownerRoot.GetEffectPathKey("skill6li" + _effectLevel),
																							_ownerRoot._AtkSpeed,
																							obj));
		effect_projectPtr.AddState(Constants.ObjectState.CommonEnd, new FallLightningFinishState());
	
		SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0,
																		string.Empty,
																		obj.transform.position,
																		proj_info,
																		effect_projectPtr);
	}
	
	protected class FallLightningReadyState : EffectProjectileReadyState
	{
		public FallLightningReadyState() : base() {}
		
		public FallLightningReadyState(Projectile owner) : base(owner) {}
		
		public override void Enter()
		{
			base.Enter();
			
			// Moves straight on to the strike state as soon as the ready state has entered.
			_effectProjectile.ChangeState(Constants.ObjectState.CommonMove, true);			
		}
	}
	
	protected class FallLightningState : EffectProjectilePlayState
	{
		/// <summary>
		/// Holds the effect key, the playback speed and the target for one strike, and the strike
		/// effect it creates.
		/// </summary>
		protected int _pathKey;
		protected float _atkSpeed;
		protected ObjectBase _target;
		protected SimpleEffect _effect;
		
		public FallLightningState() : base() { }
		public FallLightningState(int pathKey, float atkSpeed, ObjectBase target)
		{
			_pathKey = pathKey;
			_atkSpeed = atkSpeed;
			_target = target;
		}
		
		public FallLightningState(Projectile owner) : base(owner) {}
		
		public override void Enter()
		{
			SyncPosition();
			
			// With no positive key no effect is created, so Update finds _effect null and finishes
			// the projectile on its first frame.
			if(_pathKey > 0)
			{
				_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheNoDelete", _owner.transform);
				_effect.SetOwner(_owner);
				_effect.SetAnimationSpeed(_atkSpeed);
				_effect.Play();
				SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(_effect.GetHashCode());
			}
		}

		public override void Update()
		{
			// The projectile ends once the target is gone or the strike effect has stopped
			// playing.
			if(_target == null	|| _effect == null || _effect._IsAnimationPlaying == false)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
				return;
			}
		}

		public override void Leave()
		{
			base.Leave();
			
			if(_effect != null)
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
			_effect = null;			
		}

		protected void SyncPosition()
		{
			if(_target != null)
			{
				_owner.transform.position = _target.transform.position;					
			}			
		}

		public override bool OnMessage(System.Object sender, BaseEvent evt)
		{
			bool isProcessed = false;
		
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent ani_evt = evt as AnimationEvent;
				switch(ani_evt._AniEventType)
				{
				case AnimationEventType.Attack:
				{
					// On its own Attack event the projectile moves back onto a living target and
					// sends it each buff cloned from the projectile; the event is still passed on
					// to the base handler, since isProcessed is never set here.
					if(_target != null && !_target._IsDie)
					{
						SyncPosition();
					
						List<BuffEvent> buffEvts = GameUtil.CloneBuffList(_owner._Buffs);
						_owner.SetSendBuffEvents(buffEvts);
						
						for(int i = 0; i < buffEvts.Count; ++i)
							_target.OnMessage(this, buffEvts[i]);
					}
					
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
	
	protected class FallLightningFinishState : EffectProjectileFinishState
	{
		public FallLightningFinishState() : base() {}
		
		public FallLightningFinishState(Projectile owner) : base(owner) {}
	}
}
