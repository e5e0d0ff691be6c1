/*
 * Casts a dash skill that leaves a trail of damaging floor projectiles behind the caster. Enter
 * reads invincibility and the attack tick from the table, and opens an input window around the end
 * of the clip. It then precomputes nine evenly spaced points ahead of the wizard, turns on super
 * armor and spawns the first floor. Update spawns more floors from those points, in order, as the
 * caster moves, and changes state once the animation stops. Each floor runs its own state machine,
 * whose play state applies buffs at a fixed point on every tick until its lifetime ends.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class ShadowRun : WizardSkillBase
{
	/// <summary>
	/// This field is static, so one value is shared by every ShadowRun and every floor. Enter loads
	/// it from the table, each floor's play state overwrites it on entry, and every floor reads it
	/// to space its attacks.
	/// </summary>
	public static float _atkTick = 0;

	protected SimpleEffect _effect;
	protected Vector3 _prevPos;
	protected List<Vector3> _floorPositions;
	/// <summary>
	/// Index of the next precomputed floor point. The first floor in Enter moves it to 1, and floor
	/// spawning stops once it reaches the list count.
	/// </summary>
	protected int _markedIndex;
	protected float _delay;
	protected float _playTime;
	protected float _floorPlayTime;

	/// <summary>
	/// Spacing between floor points, and also the distance the caster must travel for each extra
	/// floor.
	/// </summary>
	protected float _FloorOffset = 0.015f;

	public ShadowRun()
	{
		_AnimationFileName = "skill02_001";
	}

	public void CallSkillBaseEnter()
	{
		base.Enter();
	}

	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
		case 1:
			Assets.Instance.AddSharingCombatAsset(565906);	//skill02
			Assets.Instance.AddSharingCombatAsset(565907);	//skill02_floor
			Assets.Instance.AddSharingCombatAsset(565908);	//skill02_floor_end
			break;
		case 2:
			Assets.Instance.AddSharingCombatAsset(566002);	//skill02
			Assets.Instance.AddSharingCombatAsset(566003);	//skill02_floor
			Assets.Instance.AddSharingCombatAsset(566004);	//skill02_floor_end
			break;
		case 3:
			Assets.Instance.AddSharingCombatAsset(566102);	//skill02
			Assets.Instance.AddSharingCombatAsset(566103);	//skill02_floor
			Assets.Instance.AddSharingCombatAsset(566104);	//skill02_floor_end
			break;
		case 4:
			Assets.Instance.AddSharingCombatAsset(566124);	//skill02
			Assets.Instance.AddSharingCombatAsset(566126);	//skill02_floor
			Assets.Instance.AddSharingCombatAsset(566127);	//skill02_floor_end
			break;
		}
	}

	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill02"), "AssetBundleCacheNoDelete");
		if(effect != null)
		{
			EffectManager.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}

		effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill02_floor"), "AssetBundleCacheNoDelete");
		if(effect != null)
		{
			EffectManager.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);	
		}

		effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill02_floor_end"), "AssetBundleCacheNoDelete");
		if(effect != null)
		{
			EffectManager.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);	
		}
	}

	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode);

		// 스킬 시전중에는 모두 무적
		float unbeatable = (float)DataTable.Instance.GetData(_MyCode, "unbeatable");
		// proj_tic sets the time between each floor's attacks.
		_atkTick = (float)DataTable.Instance.GetData(_MyCode, "proj_tic");

		if(unbeatable > 0.0f)
		{
			if(_wizardRoot._AtkSpeed > 1.0f)
			{
				unbeatable /= _ownerRoot._AtkSpeed;
			}

			// 시전 시간 끝날때 까지
			_wizardRoot.SetInvincible(unbeatable);
		}

		_DefaultAvoidancePriority = 35;

		base.Enter();

		// The clip length is scaled by attack speed. For example, a 1.0 s clip at speed 2 gives
		// 0.5 s, which opens input from 0.25 s to 0.75 s.
		_playTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1.0f / _ownerRoot._AtkSpeed);
		// 시전 타이밍하고 살짝 겹쳐서 입력받게
		InputController.Instance.StartInputAllowCheck((_playTime - 0.25f), (_playTime + 0.25f));

		// 처음 시전 시 이전 좌표 입력함
		_prevPos = _owner.transform.position;

		// 장판 생성
		if(_floorPositions == null)
		{
			_floorPositions = new List<Vector3>();
		}
		_floorPositions.Clear();
		float offset = _FloorOffset;
		_delay = _playTime * 0.1f;
		Vector3 curPos = _wizardRoot.transform.position;
		Vector3 forward = _wizardRoot.transform.forward;
		_markedIndex = 0;
		// 미리 터널 이펙트가 만들어질 포인트를 계산해둠. 캐릭터의 전방으로 각 간격당 좌표를 더해 지정해둠.
		for(int i=0;i<9;i++)
		{
			// The points lie at 0, 0.015, up to 0.12 along the cast-time forward. Point 0 equals
			// the start position, which the MakeFloor call below already covers.
			Vector3 point = curPos + (forward * offset * i);
			_floorPositions.Add(point);
		}

		// 슈퍼아머 설정
		_wizardRoot.SetSuperArmor(true);

		_effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill02"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
		_floorPlayTime = (float)DataTable.Instance.GetData(_MyCode, "proj_lifevalue");

		// Spawns at the current position and advances _markedIndex, so later floors start from
		// point 1 and one cast yields at most nine floors.
		MakeFloor(_wizardRoot.transform.position);	
	}
		
	public override void Update()
	{
		CheckSKillInput();

		// 시전모션 끝나면 Idle 상태로 넘김
		if(!_ownerRoot._AnimationController._IsPlaying)
		{
			// && binds tighter than ||, so auto mode matters only for the hero. AI heroes and AI
			// puppets always go to the auto idle state.
			if(_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
				_ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true, 0.0f);
			else
				_ownerRoot.ChangeState(_nextStateID);
		}		

		UpdateStiff();

		if(_floorPositions != null && _floorPositions.Count > 0)
		{
			// 이게 장판 갯수에 영향을 줌. 무조건 더해지는 거리임.
			float dist = Vector3.Distance(_owner.transform.position, _prevPos);
			// Each whole spacing travelled becomes a floor. For example, a distance of 0.05 gives
			// 3 floors. The leftover 0.005 is dropped because _prevPos is reset, and nothing
			// spawns once all nine points are used.
			if(dist >= _FloorOffset)
			{
				// 한 프레임에서 처리 안된 것 바로 처리시킴
				int loopCount = (int)(dist / _FloorOffset);
				for(int i=0;i<loopCount && _markedIndex < _floorPositions.Count;i++)
					MakeFloor(_floorPositions[_markedIndex]);
				_prevPos = _owner.transform.position;
			}
		}
	}	

	private bool Makable()
	{
		float dist = Vector3.Distance(_owner.transform.position, _prevPos);
		if(dist >= 0.001f)
		{
			return true;
		}

		return false;
	}

	public override void Leave()
	{
		base.Leave();

		// 슈퍼아머 설정
		_wizardRoot.SetSuperArmor(false);

		if(_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
			_effect = null;
		}

		if(_floorPositions != null)
		{
			_floorPositions.Clear();
		}
	}	

	public void MakeFloor(Vector3 spawnPos)
	{
		List<BuffEvent> newBuffs = GameUtil.CloneBuffList(_BuffEvents);
		SetDamageValue(newBuffs, 1.0f);
		Proj.EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_wizardRoot, newBuffs);

		// Each floor gets its own state machine: a ready state, then CommonMove running the play
		// state with the table lifetime, then a finish state.
		StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
		stateMachine.SetGlobalState(new EffectProjectileGlobalState());
		stateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());
		ShadowFloorPlayState playState = new ShadowFloorPlayState();
		playState.SetActionValue(_floorPlayTime, GetSkillEffectPath("skill02_floor_end"));
		stateMachine.AddState(Constants.ObjectState.CommonMove, playState);
		stateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

		// 바닥 위치 보정
		NavMeshHit hit;
		// Snaps the point to the nearest navmesh point within 0.03 and lifts it by 0.001, since
		// subtracting a negative y adds it. Without a hit, the raw point is used.
		if(NavMesh.SamplePosition(spawnPos, out hit, 0.03f, -1))
		{
			spawnPos = hit.position - new Vector3(0.0f, -0.001f, 0.0f);
		}

		Projectile projectile = ObjectManager.Instance.CreateProjectile(GetSkillEffectPath("skill02_floor"), "AssetBundleCacheNoDelete", spawnPos, info, stateMachine, null, true, 0);
		projectile.transform.forward = _wizardRoot.transform.forward;
		_markedIndex++;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		// No events are handled here; every one is passed to the base skill.
		bool result = false;

		if(result == false)
		{
			result = base.OnMessage(senderObj, evt);
		}

		return result;
	}

	/// <summary>
	/// Play state of one floor projectile. It counts down its lifetime, spawns the end effect 0.8 s
	/// before that runs out, and sends an Attack to itself on each tick.
	/// </summary>
	public class ShadowFloorPlayState : BaseProjectileState
	{
		protected float _lifeTime = 6.0f;
		protected float _curTick = 0.0f;
		protected EffectProjectile _effectProjectile;
		protected ParticleSystem [] _particleSystems;

		protected float _endEffectSpawnTime;
		protected bool _spawnedEffect;

		protected int _endEffectKey;

		protected Vector3 _attackPos;

		public ShadowFloorPlayState()
		{
		}

		public ShadowFloorPlayState(Projectile owner) : base(owner)
		{
			_effectProjectile = _owner as EffectProjectile;
			_particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
		}

		public override void SetActionValue(params object [] args)
		{
			if(args.Length > 0)
			{
				// The first argument replaces the lifetime. The second is stored as the end-effect
				// key only when it is an int.
				if(args[0] is float)
				{
					_lifeTime = (float)args[0];
				}		

				if(args[1] is int)
				{
					_endEffectKey = (int)args[1];
				}				
			}	
		}

		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			_effectProjectile = _owner as EffectProjectile;
			_particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
		}

		public override void Enter()
		{
			base.Enter();

			// After resetting the scale, this fixes the attack point 0.008 behind the floor along
			// its facing, and that point stays fixed for the floor's whole life.
			_effectProjectile.transform.localScale = Vector3.one;

			// 공격 판정 위치
			_attackPos = _effectProjectile.transform.position - (_effectProjectile.transform.forward * 0.01f * 0.8f);

			// Writes to the shared ShadowRun._atkTick, so the floor that entered last sets the
			// tick for all floors.
			_atkTick = _effectProjectile._AttackTickTime;

			_spawnedEffect = false;
			// For example, a 3 s lifetime spawns the end effect after 2.2 s. A lifetime under 0.8
			// spawns it on the first update.
			_endEffectSpawnTime = _lifeTime - 0.8f;
		}

		public override void Update()
		{
			if(_owner._ShootingOwner != null)
			{
				// 만든 캐릭터가 죽었을 경우 실행 안해줌
				if(_owner._ShootingOwner._IsDie)
				{
					// When the caster has died, the floor ends at once, without an end effect or
					// further attacks.
					_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
					return;
				}
			}

			if(_spawnedEffect == false)
			{
				_endEffectSpawnTime -= Time.deltaTime;
				if(_endEffectSpawnTime <= 0.0f)
				{
					SimpleEffect endEffect = EffectManager.Instance.CreateEffect(_endEffectKey, "AssetBundleCacheAutoDelete", _owner.transform);
					if(endEffect != null)
					{
						endEffect.SetParent(EffectManager.Instance.transform);
						endEffect.transform.localScale = Vector3.one;
						endEffect.SelfDestroy(2.0f);
					}
					_spawnedEffect = true;
				}
			}

			_lifeTime -= Time.deltaTime;

			if(_lifeTime <= 0.0f)
			{
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true, 1.0f);
			}
			else
			{
				// _curTick starts at 0, so the first update attacks at once. After that, an attack
				// fires each time the countdown reaches 0, and the countdown reloads from
				// ShadowRun._atkTick.
				if(_curTick > 0.0f)
				{
					_curTick -= Time.deltaTime;
				}
				if(_curTick <= 0.0f)
				{
					_curTick = ShadowRun._atkTick;
					_effectProjectile.OnMessage(_effectProjectile, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
				}
			}
		}

		public override bool OnMessage(object senderObj, BaseEvent evt)
		{
			bool result = false;

			if(evt != null)
			{
				switch(evt._commonEventType)
				{
				case CommonEventType.AnimationEvent:
					AnimationEvent ae = evt as AnimationEvent;
					switch(ae._AniEventType)
					{
					case AnimationEventType.Attack:
						// Distributes the cloned buffs around the fixed _attackPos rather than
						// around the floor's current transform position.
						List<BuffEvent> newBuffs = GameUtil.CloneBuffList(_effectProjectile._Buffs);
						ObjectManager.Instance.AutoDistributionBuffs(newBuffs, _attackPos);
						result = true;
						break;
					}
					break;
				}
			}

			if(result == false)
			{
				result = base.OnMessage(senderObj, evt);
			}		

			return result;
		}
	}
}
