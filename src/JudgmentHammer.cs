/*
 * Casts a thrown-hammer skill: Enter applies the shared critical and invincibility setup, plays a
 * level-keyed start effect on the owner and caches the right weapon socket. Each Attack event of
 * the cast animation spawns a projectile at that socket, held at the owner's height, whose move
 * state carries a second level-keyed effect and spreads the projectile's buffs whenever that
 * effect raises its own Attack event. Leave deletes the start effect, while the thrown effect is
 * destroyed by the move state when it leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class JudgmentHammer : HammerlinSkillBase
{
	protected Transform _weaponSocket;
	protected SimpleEffect _effect;

	public JudgmentHammer()
	:base()
	{
		_AnimationFileName = "skill05_001";
	}

	public override void SetTableData()
	{
		base.SetTableData();
	}

	/// <summary>
	/// Registers two shared combat assets for the current effect level; other levels register
	/// nothing.
	/// </summary>
	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
			case 1:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550082);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550083);
				}
				break;
			case 2:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550064);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550065);
				}
				break;
			case 3:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550048);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550049);
				}
				break;
			case 4:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550024);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550025);
				}
				break;
		}
	}
	
	/// <summary>
	/// Creates and at once deletes the start and thrown effects for the current level, skipping any
	/// null result.
	/// </summary>
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill5s"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
		
		effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill5l"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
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

		_DefaultAvoidancePriority = 35; // 적들이 회피비율이 높을것 같음
		
		base.Enter();
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill5s"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(_effect != null)
		{
			_effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
		}
		
		// The socket is looked up once and kept across casts; if none is found, the lookup repeats
		// on each cast and projectiles start at the owner.
		if( _weaponSocket == null )
		{
			_weaponSocket = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		if(_effect != null)
		{
			// Deleted with no delay; clearing the field makes a repeated Leave do nothing.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
			_effect = null;
		}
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
							// Every Attack event in the clip spawns its own projectile with
							// freshly damaged buffs.
							Proj.ProjectileInfo projinfo = GameUtil.GetDefaultProjectileInfo(_ownerRoot, _BuffEvents);
							SetDamageValue(projinfo._Buffs, 1.0f);
							
							StateMachine<Constants.ObjectState, object> sm = new StateMachine<Constants.ObjectState, object>();
							sm.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState() );
							sm.AddState(Constants.ObjectState.CommonMove, new JudgmentHammerThrowState(_ownerRoot.GetEffectPathKey("skill5l"+_effectLevel), _ownerRoot._AtkSpeed) );
							sm.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState() );
							
							Vector3 createPos = _owner.transform.position;
							if(_weaponSocket != null)
							{
								// Takes the socket's position across the ground but keeps the
								// owner's height.
								createPos = new Vector3(_weaponSocket.transform.position.x, _owner.transform.position.y, _weaponSocket.transform.position.z);
							}
							
							// Life value is cut by the owner-to-socket offset: a table value of 10
							// and a socket 0.6 away leave 9.4.
							float dd = Vector3.Distance(_owner.transform.position, createPos);
							projinfo._LifeValue -= dd;
							
							Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, string.Empty,
														createPos, projinfo, sm, _owner.transform, true, 0);
							
							if(proj!=null)
							{
								proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.transform;
							}
													
							handled = true;
						}
						break;
					}
				}
				break;
			}
		}
		
		if(handled == false)
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return true;
	}

	public class JudgmentHammerThrowState : ProjectileMoveState
	{
		protected SimpleEffect _effect;
		protected int _pathKey;
		protected float _atkSpeed;
		
		public JudgmentHammerThrowState(int pathkey, float atkSpeed)
		:base()
		{
			_pathKey = pathkey;
			_atkSpeed = atkSpeed;
		}

		/// <summary>
		/// Built this way, the state keeps path key zero and plays no effect.
		/// </summary>
		public JudgmentHammerThrowState(Projectile owner)
		:base(owner)
		{
		}
		
		public override void Enter()
		{
			if(_pathKey > 0)
			{
				//폭발하는 이펙트
				_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheNoDelete", _owner.transform, null);
				
				if(_effect!=null)
				{
					_effect.SetAnimationSpeed(_atkSpeed);
					// Removed from EffectManager after creation, so this state ends the effect
					// itself in Leave through SelfDestroy rather than DeleteEffect.
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(_effect.GetHashCode());
				}
			}

			base.Enter();
		}
		
		public override void Leave()
		{
			if(_effect != null)
			{
				_effect.SelfDestroy(0.0f);
				_effect = null;
			}
			
			base.Leave();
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
							List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
							// Buffs are cloned from the projectile and distributed with no
							// position or direction given.
							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
							
							handled = true;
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
}
