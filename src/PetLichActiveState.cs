/*
 * Runs the lich pet's active skill. Enter stops movement, plays the one-shot skill animation with
 * a hand effect, turns toward the summoner, and picks knockback and magnet buffs from the second
 * active skill. An Attack animation event with key index 0 pushes a knockback out from the lich.
 * Key index 1 spawns a projectile with its own state machine: a ready effect, then a play phase
 * that pulses buffs on a tick, then a finish that pulls with the magnet buff and deals damage. The
 * play and finish phases check the summoner and stop sending buffs once it is gone or dead.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;

public class PetLichActiveState : PetActiveState {
	protected SimpleEffect _effect;
	/// <summary>
	/// Taken from the Active_2 skill's buffs on Enter and cloned for each use, so the stored event
	/// is never changed.
	/// </summary>
	protected BuffEvent _knockBackEvent;
	protected BuffEvent _magnetEvent;
	
	public PetLichActiveState(PetBase owner) : base(owner) {
	}
	
	public override void Enter() {
		base.Enter();
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();
		
		_owner._AnimationController.Play("skill1", WrapMode.Once, false);
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("l_hand"), 
			"AssetBundleCacheAutoDelete",
			GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand"), 
			null);

		// Y is zeroed on both points so the lich turns only around the vertical axis. Enter
		// dereferences _Summoner, so a summoner must exist when this state starts.
		Vector3 dir = new Vector3(_owner._Summoner.transform.position.x, 0f, _owner._Summoner.transform.position.z) 
			- new Vector3(_owner.transform.position.x, 0f, _owner.transform.position.z);
		dir.Normalize();
		_owner.transform.LookAt(_owner.transform.position + dir);

		List<BuffEvent> buffs = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner);
		// If the skill lists the same code twice, the later entry wins. A code that is not present
		// leaves its field as it was.
		for (int i = 0; i < buffs.Count; i++) {
			switch ((BuffCodes)buffs[i]._BuffCode) {
				case BuffCodes.KnockBack: _knockBackEvent = buffs[i]; break;
				case BuffCodes.Magnet: _magnetEvent = buffs[i]; break;
			}
		}
	}
	
	public override void Leave() {
		base.Leave();

		if (_effect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool ret = false;
		
		switch (evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvt = evt as AnimationEvent;
			switch (animationEvt._AniEventType) {
			case AnimationEventType.Attack:
				#region bug fix
				// With no living summoner, the Attack event is consumed and neither attack
				// happens.
				if (_owner._Summoner == null || _owner._Summoner._IsDie) {
					return true;
				}
				#endregion
				// The key index tells which Attack keyframe fired. Indexes other than 0 and 1
				// leave ret false and go to the base handler.
				switch(animationEvt._KeyIndex) {
					case 0:
						
						// The knockback is sent without a position, unlike the projectile path.
						// Any hit shakes the camera.
						BuffEvent stunBuff = _knockBackEvent.Clone();
						_owner.SetSendBuffEvent(stunBuff);
						
						List<ObjectBase> hitObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( stunBuff );
						
						if (hitObjs.Count > 0) {
							ShakeCamera();
						}
						ret = true;
						break;
					case 1:
						// The projectile carries the active state's _BuffEvents in its info but
						// names the summoner as its owner.
						EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
						projInfo._Owner = _owner._Summoner;
						
						// Each cast builds a fresh state machine, so projectile phases never share
						// state between casts. Ready moves to CommonMove and Play moves to
						// CommonEnd, so the phases run in the order they are added.
						StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
						stateMachine.SetGlobalState(new EffectProjectileGlobalState());
						stateMachine.AddState(Constants.ObjectState.CommonStart, new PetLichActiveSkillReadyState(_owner.GetEffectPathKey("atk_start")));
						stateMachine.AddState(Constants.ObjectState.CommonMove, new PetLichActiveSkillPlayState(_owner.GetEffectPathKey("atk_loop"), _owner._Summoner));
						stateMachine.AddState(Constants.ObjectState.CommonEnd, new PetLichActiveSkillFinishState(_owner.GetEffectPathKey("atk_end"), _magnetEvent, _owner._Summoner));
						
						// Spawns 5 * 0.01 = 0.05 units ahead along the lich's facing, flattened
						// onto the ground plane.
						Vector3 skillPos = _owner.transform.position + new Vector3(_owner.transform.forward.x, 0f, _owner.transform.forward.z).normalized 
							* 5f * 0.01f;
						Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
							0, 
							null, 
							skillPos, 
							projInfo, 
							stateMachine, 
							_owner.transform, 
							true);
						// Reparenting under ObjectManager keeps the projectile where it spawned
						// instead of letting it move with the lich.
						proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

						ret = true;
						break;
				}
					
				break;
			}
			break;
		}
		
		if (ret) {
			return ret;
		} else {
			return base.OnMessage (senderObj, evt);
		}
	}

	public class PetLichActiveSkillReadyState : BaseProjectileState {
		protected int _pathKey;
		protected SimpleEffect _effect;
		protected EffectProjectile _effectProjectile;

		protected ParticleSystem _spk;

		/// <summary>
		/// The constructor the lich uses. Only the path key is stored; the projectile owner arrives
		/// later through SetOwner.
		/// </summary>
		public PetLichActiveSkillReadyState(int pathKey) {
			_pathKey = pathKey;
		}

		public PetLichActiveSkillReadyState(Projectile owner) : base(owner) {
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void SetOwner(Projectile owner) {
			base.SetOwner(owner);
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter() {
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_pathKey, 
				"AssetBundleCacheAutoDelete",
				_owner.transform, 
				null);

			// The start effect must contain a child named Particle_spk that carries a
			// ParticleSystem.
			_spk = GameUtil.FindTransformByName(_effect.transform, "Particle_spk").GetComponent<ParticleSystem>();
		}
		
		public override void Update() {
			// Advances to the play phase once the spark system's playback time passes 1.1 seconds.
			if (_spk.time > 1.1f) {
				_owner.ChangeState(Constants.ObjectState.CommonMove);
			}
		}
		
		public override void Leave() {
			if (_effect != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
				_effect = null;
			}
		}
	}
	
	public class PetLichActiveSkillPlayState : BaseProjectileState {
		/// <summary>
		/// Seconds until the looping sound is restarted; PlaySound resets it to this same value.
		/// </summary>
		protected float _soundTime = 3.996f;

		protected int _pathKey;
		protected SimpleEffect _effect;
		protected EffectProjectile _effectProjectile;
		protected float _elapsedTime = 0;
		protected float _elapsedTickTime;
		protected OBTARIX.Audio _audio;
		protected ObjectBase _summoner;
		
		public PetLichActiveSkillPlayState(int pathKey, ObjectBase summoner) {
			_pathKey = pathKey;
			_summoner = summoner;
		}
		
		public PetLichActiveSkillPlayState(Projectile owner) : base(owner) {
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void SetOwner(Projectile owner) {
			base.SetOwner(owner);
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter() {
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_pathKey, 
				"AssetBundleCacheAutoDelete",
				_owner.transform, 
				null);

			PlaySound();
		}
		
		public override void Update() {
			// A missing or dead summoner ends the play phase early.
			if (_summoner == null || _summoner._IsDie) {
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return;
			}

			// Raises an Attack on the projectile every _AttackTickTime seconds. Resetting to 0
			// drops any overshoot: with a 0.5 s tick and 0.3 s frames, attacks land at 0.6 s, 1.2
			// s, and so on.
			_elapsedTickTime += Time.deltaTime;
			if (_elapsedTickTime >= _owner._AttackTickTime) {
				_elapsedTickTime = 0;
				_owner.OnMessage(_owner, new AnimationEvent(string.Empty, 
				                                           AnimationEventType.Attack, 0) );
			}

			_elapsedTime += Time.deltaTime;
			// The phase lasts _LifeValue seconds before moving to the finish.
			if (_elapsedTime >= _owner._LifeValue) {
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
			}

			_soundTime -= Time.deltaTime;
			// Restarts the sound each time the countdown runs out, which keeps it playing for as
			// long as this phase lasts.
			if (_soundTime <= 0) {
				PlaySound();
			}
		}
		
		protected void PlaySound() {
			// Stops any sound still playing before starting a new one, so two copies never
			// overlap.
			ClearSound();
			_soundTime = 3.996f;
			_audio = SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453711, 1f, false, OBTARIX.Audio.MagnifyType.None);
		}
		
		protected void ClearSound() {
			if (_audio != null) {
				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_audio);
				_audio = null;
			}
		}
		
		public override void Leave() {
			if (_effect != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
				_effect = null;
			}
			
			ClearSound();
		}

		public override bool OnMessage (object sender, BaseEvent evt) {
			bool ret = false;
			switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvt = evt as AnimationEvent;
				switch (animationEvt._AniEventType) {
				case AnimationEventType.Attack:
					// Clones the projectile's buffs on each tick and sends them. Events other than
					// Attack return false without calling a base handler.
					List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._Buffs);
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( sendBuffs );
					
					ret = true;
					break;
				}
				break;
			}
			
			return ret;
		}
	}
	
	public class PetLichActiveSkillFinishState : BaseProjectileState {
		protected int _pathKey;
		protected SimpleEffect _effect;
		protected EffectProjectile _effectProjectile;
		protected BuffEvent _damageEvt;
		protected BuffEvent _magnetEvt;
		protected ObjectBase _summoner;
		
		public PetLichActiveSkillFinishState(int pathKey, BuffEvent magnetBuffEvt, ObjectBase summoner) {
			_pathKey = pathKey;
			_magnetEvt = magnetBuffEvt;
			_summoner = summoner;
		}
		
		public PetLichActiveSkillFinishState(Projectile owner) : base(owner) {
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void SetOwner(Projectile owner) {
			base.SetOwner(owner);
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter() {
			// Keeps the last buff in the projectile's list whose code is one of these damage
			// codes. The Attack handler below sends that buff.
			foreach(BuffEvent evt in _owner._Buffs) {
				switch((BuffCodes)evt._BuffCode) {
				case BuffCodes.Damage_NormalAttack:
				case BuffCodes.Damage_SkillAttack:
				case BuffCodes.Damage_MaxHpPer:
				case BuffCodes.Damage_PetSkill:
				case BuffCodes.Damage_MonsterNormalAttack:
				case BuffCodes.Damage_RaidBossAttack:
					_damageEvt = evt;
					break;
				}
			}

			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
				_pathKey, 
				"AssetBundleCacheAutoDelete",
				_owner.transform, 
				null);

			// The magnet buff is sent once, on entering the finish, and only while the summoner
			// lives.
			_effect.SetOwner(_owner);
			if (_summoner != null && !_summoner._IsDie) {

				BuffEvent sendBuff = _magnetEvt.Clone();
				_owner.SetSendBuffEvent(sendBuff);
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( sendBuff );
			}

			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(455309, 1f, false, OBTARIX.Audio.MagnifyType.None);
		}
		
		public override void Update() {
			// Without a legacy Animation component on the effect, this phase never marks the
			// projectile finished here.
			if (_effect.animation == null) {
				return;
			}
			
			// When the effect's animation stops, the effect is removed and the projectile is
			// marked finished.
			if (!_effect.animation.isPlaying) {
				if (_effect != null) {
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
					_effect = null;
				}
				
				_owner.SetFinished(true);
			}
		}
		
		public override bool OnMessage (object sender, BaseEvent evt) {
			bool ret = false;
			switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvt = evt as AnimationEvent;
				switch (animationEvt._AniEventType) {
				case AnimationEventType.Attack:
					// Damage is sent only while the summoner lives, but the event is reported as
					// handled either way.
					if (_summoner != null && !_summoner._IsDie) {

						BuffEvent sendBuff = _damageEvt.Clone();
						_owner.SetSendBuffEvent(sendBuff);
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( sendBuff );
					}

					ret = true;
					break;
				}
				break;
			}
			
			return ret;
		}
	}
}
