/*
 * Casts a one-shot area skill whose damage is carried by an effect-driven projectile made at cast
 * time. Enter applies the shared critical and invincibility setup, builds a stopped level-keyed
 * effect, sets damage on the projectile's buffs and spawns the projectile with a Ready, Play and
 * Finish state machine. Ready passes straight to Play, Play starts the effect and spreads buffs in
 * circles around named dummies as the effect's Attack events arrive, and Finish follows when the
 * effect stops. The skill's own Attack animation event only records that the strike happened, and
 * Leave ends the projectile if it did not.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallingLightning : HammerlinSkillBase
{
	protected Projectile _projectile;
	protected bool _isAttack;
	
	public FallingLightning()
	:base()
	{
		_AnimationFileName = "skill03_001";
	}

	public override void SetTableData()
	{
		base.SetTableData();
	}

	/// <summary>
	/// Registers one shared combat asset for the current effect level; other levels register
	/// nothing.
	/// </summary>
	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
			case 1:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550085);
				}
				break;
			case 2:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550067);
					break;
				}
			case 3:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550051);
					break;
				}
			case 4:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550022);
					break;
				}
		}
	}

	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill3"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
	}

	public override void Enter()
	{
		//크리티컬 체크
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);

		//無敵設定
		float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		if(invincibleTime > 0.0f)
		{
			float atkspeed = _hammerlinRoot._AtkSpeed;
			if(atkspeed > 1.0f)
			{
				invincibleTime /= atkspeed;
			}
			_hammerlinRoot.SetInvincible(invincibleTime);
		}
		
		base.Enter();
		
		_isAttack = false;
		
		Proj.EffectProjectileInfo projinfo = GameUtil.GetDefaultEffectProjectileInfo(_ownerRoot, _BuffEvents);
		SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill3"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
		// Stopped here so WavePlayState starts it; from now on the projectile holds it through
		// projinfo._Effect.
		effect.Stop();
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
		
		projinfo._Effect = effect;
		SetDamageValue(projinfo._Buffs, 1.0f);
		
		StateMachine<Constants.ObjectState, object> sm = new StateMachine<Constants.ObjectState, object>();
		sm.AddState(Constants.ObjectState.CommonStart, new WaveReadyState() );
		sm.AddState(Constants.ObjectState.CommonMove, new WavePlayState() );
		sm.AddState(Constants.ObjectState.CommonEnd, new WaveFinishState() );


		// Created under the owner's transform, then reparented under the ObjectManager so it stays
		// where it was cast instead of following the owner.
		_projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, projinfo, sm, _owner.transform, true, 0);
		
		_projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.transform;
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// If the skill ends before its Attack event arrives, the projectile is marked finished.
		if( !_isAttack && _projectile != null )
		{
			_projectile.SetFinished(true);
		}
		
		_isAttack = false;
		_projectile = null;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
				{
					AnimationEvent animEvent = evt as AnimationEvent;

					switch(animEvent._AniEventType)
					{
						case AnimationEventType.Attack:
						{
							// Only records the hit; buffs are spread by the projectile's own
							// Attack events in WavePlayState.
							_isAttack = true;
							handled = true;
						}
						break;
					}
				}
				break;
			}
		}
		
		if( handled == false )
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return true;
	}

	protected class WaveReadyState : EffectProjectileReadyState
	{
		public WaveReadyState()
		:base()
		{
		}

		public WaveReadyState(Projectile owner)
		:base(owner)
		{
		}
		
		public override void Enter()
		{
			base.Enter();
			
			// Ready does nothing more and passes straight to Play.
			_effectProjectile.ChangeState(Constants.ObjectState.CommonMove, true);
		}
	}

	protected class WavePlayState : EffectProjectilePlayState
	{
		public WavePlayState()
		:base()
		{
		}
		
		public WavePlayState(Projectile owner)
		:base(owner)
		{
		}
		
		public override void Enter()
		{
			_effectProjectile._Effect.Play();
		}
		
		public override void Update()
		{
			// Finishes once the effect is gone or its animation has stopped.
			if(_effectProjectile._Effect == null || !_effectProjectile._Effect._IsAnimationPlaying)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
			}
		}
		
		public override bool OnMessage(object sender, BaseEvent evt)
		{
			bool handled = false;
			switch(evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
				{
					AnimationEvent animEvent = evt as AnimationEvent;

					switch(animEvent._AniEventType)
					{
						case AnimationEventType.Attack:
						{
							// Key indices 1, 2 and 3 each pick a dummy named like 2_root_dummy
							// inside the effect; other indices fall through to the base handler.
							switch(animEvent._KeyIndex)
							{
								case 1:
								case 2:
								case 3:
								{
									SimpleEffect effecct = sender as SimpleEffect;
									Transform dummy = GameUtil.FindTransformByName(effecct.transform, animEvent._KeyIndex.ToString()+"_root_dummy");
									LichLightningRadiusInfo radiusinfo = dummy.GetComponent<LichLightningRadiusInfo>();
									
									List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
									_owner.SetSendBuffEvents(buffs);
									
									// Every cloned buff becomes a full circle around the dummy: a
									// radius value of 300 gives a scope of 3.0.
									for(int i=0, max= buffs.Count; i<max; ++i)
									{
										buffs[i]._BuffScope = radiusinfo._Radius * 0.01f;
										buffs[i]._BuffAngle = 360.0f;
									}
									
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, dummy.position, _owner.transform.forward);
									
									handled = true;
								}
								break;
							}
						}
						break;
					}
				}
				break;
			}
			
			if(handled)
			{
				return true;
			}
			
			return base.OnMessage(sender, evt);
		}
	}
	
	protected class WaveFinishState : EffectProjectileFinishState
	{
		public WaveFinishState()
		:base()
		{
		}

		public WaveFinishState(Projectile owner)
		:base(owner)
		{
		}
	}
}
