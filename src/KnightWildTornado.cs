/*
 * Fires a pair of homing tornado projectiles for a knight skill, and each one runs its own start,
 * move and end state machine. Each projectile's states hold a reference to the other projectile,
 * so the pair skips any target the other one has. The start state steers a launch particle toward
 * the target until that particle's trigger fires. It then hands position, rotation and the
 * remaining tick time to the move state through TornadoInfo. The move state chases targets, uses
 * up _LifeValue and applies the buffs each tick. The end state removes the projectile from the
 * knight and marks it finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnightWildTornado : ProjectileController
{
	/// <summary>
	/// Holds the owner cast to KnightBase, which is null when the owner is not a knight.
	/// </summary>
	private KnightBase	_knight;
	private int			_skillCode;
	private int			_effectLevel;
	/// <summary>
	/// This is a template list, and each projectile gets its own clone before SetDamageValue runs,
	/// so the two tornadoes never share one buff list.
	/// </summary>
	private List<BuffEvent> _buffEvents;
	
	/// <summary>
	/// Carries the hand-off from the start state to the move state: the world position of the
	/// "Particle_tornado" child, the launch particle's rotation and the tick countdown, so the
	/// damage rhythm carries on without a reset.
	/// </summary>
	public struct TornadoInfo
	{
		public Vector3	pos;
		public Quaternion rot;
		public float		curTickTime;
	}

	public KnightWildTornado( ObjectBase owner, int skillCode, int effectLevel, List<BuffEvent> buffEvents ) : base(owner)
	{
		_knight			= owner as KnightBase;
		_skillCode		= skillCode;
		_effectLevel	= effectLevel;
		_buffEvents		= buffEvents;
	}

	protected override List<Projectile> MakeProjectile(int uniqueCode)
	{
		int tmp = uniqueCode;
		// The first tornado keeps uniqueCode. The second gets uniqueCode - 1, so 5 gives 5 and 4,
		// except when uniqueCode is 0, where both use 0.
		Projectile projectile1 = MakeProjectile(uniqueCode, 70.0f );

		if(uniqueCode != 0)
			uniqueCode--;
		else
			uniqueCode = tmp;
		Projectile projectile2 = MakeProjectile(uniqueCode, -70.0f );
		
		// Linking both directions lets each tornado's retargeting skip whatever the other one is
		// chasing.
		SetFriendTorando(projectile1, projectile2 );
		SetFriendTorando(projectile2, projectile1 );
		
		// Both projectiles are appended to the inherited _enableProjectiles list, and that same
		// list is returned, not a new one.
		_enableProjectiles.Add(projectile1);
		_enableProjectiles.Add(projectile2);
		return _enableProjectiles;
	}

	private Projectile MakeProjectile(int uniqueCode, float angle)
	{
		// Damage is set on a private clone with a factor of 1.0, so each tornado carries its own
		// damage buffs.
		List<BuffEvent> buffEvents		= GameUtil.CloneBuffList(_buffEvents);
		Skill			skill			= _knight.GetSkill(_skillCode);
		
		skill.SetDamageValue(buffEvents, 1.0f);
		
		Proj.EffectProjectileInfo		effectProjInfo	= GameUtil.GetDefaultEffectProjectileInfo(_owner, buffEvents);
		// The first target is searched over a full 360 degrees around the owner. The result may be
		// null, in which case the start state retargets on its first Update.
		effectProjInfo._Target			= GameUtil.SearchEnemy(_owner, 0.099999994f, 360);
		// When the owner stands upright, with up = (0,1,0), the Euler vector is a pure yaw of
		// angle degrees. The pair therefore fans out 70 degrees left and right of the owner's
		// forward direction.
		Vector3					dir		= _owner.transform.rotation * Quaternion.Euler(_owner.transform.up * angle) * Vector3.forward; 				

		// The ready state gets the launch direction. Move and end get only the skill code and
		// effect level, because move later takes its start pose through SetActionValue.
		StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
        stateMachine.SetGlobalState(new EffectProjectileGlobalState());
		stateMachine.AddState(Constants.ObjectState.CommonStart,new KnightTornadoReadyState	( _skillCode, _effectLevel, dir) );
		stateMachine.AddState(Constants.ObjectState.CommonMove, new KnightTornadoMoveState		( _skillCode, _effectLevel));
		stateMachine.AddState(Constants.ObjectState.CommonEnd,	 new KnightTornadoEndState		( _skillCode, _effectLevel));
		
		// Both tornadoes spawn at the owner's position from the "tornado_cell" effect key. The
		// knight is passed as the shooter, which the states later read back through
		// _ShootingOwner.
		return SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _knight, _skillCode, _owner.GetEffectPathKey("tornado_cell"), "AssetBundleCacheNoDelete", _owner.transform.position, effectProjInfo, stateMachine, null, true, uniqueCode);
	}
	
	/// <summary>
	/// Each entry in _States is checked against all three tornado state types, so every state of my
	/// learns friend whatever key it is stored under.
	/// </summary>
	protected void SetFriendTorando(Projectile my, Projectile friend)
	{
		foreach (var iter in my._StateMachine._States)
		{
			KnightTornadoReadyState iterObj = iter.Value as KnightTornadoReadyState;
			if(iterObj != null)
			{
				iterObj.SetFriend(friend);
			}
			KnightTornadoMoveState iterObj2 = iter.Value as KnightTornadoMoveState;
			if(iterObj2 != null)
			{
				iterObj2.SetFriend(friend);
			}
			KnightTornadoEndState iterObj3 = iter.Value as KnightTornadoEndState;
			if(iterObj3 != null)
			{
				iterObj3.SetFriend(friend);
			}
		}
	}

	/// <summary>
	/// Launch phase: a start particle, detached from the projectile, homes on the target, while the
	/// projectile itself stays at the spawn point.
	/// </summary>
	public class KnightTornadoReadyState : BaseProjectileState
	{
		protected KnightBase		_knight;
		protected SimpleParticle	_startParticle;
		/// <summary>
		/// Stays null until the first Enter copies the projectile's _AttackTickTime, and it is kept
		/// on any later re-entry.
		/// </summary>
		protected float?			_totalTickTime	= null;
		/// <summary>
		/// Counts down in seconds. It starts at 0, so the first frame takes it below zero and
		/// LateUpdate applies damage at once. For example, with a tick of 0.5 and dt 0.016: 0
		/// becomes -0.016, damage fires, and the value resets to 0.5.
		/// </summary>
		protected float				_curTickTime;
		
		protected int		_MyCode;
		protected Projectile _friend;
		
		protected int		_effectLevel		= 1;
		protected Vector3	_dir				= new Vector3(0,0,0);
		
		public KnightTornadoReadyState()
		{
		}
		
		public KnightTornadoReadyState(Projectile owner) : base(owner)
		{
		}
		public KnightTornadoReadyState(int myCode, int effectLevel, Vector3 dir)
		{
			_MyCode			= myCode;
			_effectLevel	= effectLevel; 
			_dir = dir;
		}
		
		public void SetFriend(Projectile friend)
		{
			_friend = friend;
		}
		
		public override void Enter()
		{
			// The knight is resolved lazily, because the owning projectile only exists after the
			// state machine has been handed to CreateProjectile.
			if(_knight == null)
			{
				_knight = _owner._ShootingOwner as KnightBase;
			}
			
			_startParticle 					= SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_knight.GetEffectPathKey("tornado_start" +_effectLevel), "AssetBundleCacheNoDelete", _owner.transform);
			_startParticle.SetPlaySpeed(_knight._AtkSpeed);
			_startParticle.transform.forward = _dir;
			// The particle is reparented to the ParticleManager so it moves on its own, and Update
			// drives it separately from the projectile transform.
			_startParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
			// The particle starts 1.5 * 0.01 = 0.015 units along the launch direction from the
			// projectile.
			_startParticle.transform.position = _owner.transform.position + _dir* 1.5f * 0.01f;
			
			if(_totalTickTime == null)
				_totalTickTime = _owner._AttackTickTime;
		}
		
		public override void Update()
		{
			// When the knight dies, the tornado goes straight to the end state, whatever phase it
			// is in.
			if(_knight._IsDie)
			{
				_owner.ChangeState( Constants.ObjectState.CommonEnd, true);
				return;
			}
			
			// 쇼트로, 최초 시작 파티클이 종료되면, 회오리 파티클 
			if(_startParticle.IsTriggerOn)
			{
				// The move state starts where the visible tornado child is, not where the
				// projectile is, so the hand-over looks continuous.
				KnightWildTornado.TornadoInfo tornadoInfo;
				Transform t = GameUtil.FindTransformByName(_startParticle.transform, "Particle_tornado");
				tornadoInfo.pos		= t.transform.position;
				tornadoInfo.rot		= _startParticle.transform.rotation;
				tornadoInfo.curTickTime = _curTickTime;
				_owner.ChangeState( Constants.ObjectState.CommonMove, false, tornadoInfo);
				return;
			}
			
			// 타겟이 없으면 
			if(_owner._Target == null || _owner._Target._IsDie || 
				(_friend != null && _friend._Target != null && _owner._Target != null &&_friend._Target._UniqueCode == _owner._Target._UniqueCode))
			{
				// The search picks the nearest valid target and returns at once. On a retarget
				// frame the particle does not move and the tick does not count down.
				_owner.SetTarget( GetTarget(_owner, 0.099999994f, 360) );
				return;
			}
			
			// 타겟에 접근한다 - 최초 파티클로 이동해 간다
			if(Vector3.Distance(_owner._Target.transform.position, _startParticle.transform.position) > 0.005f )
			{
				// The particle moves at _Velocity units per second and stops once it is within
				// 0.005 of the target.
				Vector3 dir = ( _owner._Target.transform.position - _startParticle.transform.position).normalized;
				_startParticle.transform.position += dir  * _owner._Velocity * Time.deltaTime;
			}
			
			// It only counts down while non-negative. LateUpdate resets the value after firing, so
			// one tick gives exactly one damage pass.
			if(_curTickTime >= 0)
			{
				_curTickTime -= Time.deltaTime;
			}	
			
		}
		
		public override void LateUpdate()
		{
			// 일정 주기로 데미지 
			if(_curTickTime < 0)
			{
				// The reset uses the full period, so any overshoot is dropped. With a period of
				// 0.5 and cur -0.03, the next pass comes after 0.5, not 0.47.
				_curTickTime = _totalTickTime.Value;
				AutoDistributionBuffs();
			}	
		}
		
		public override void Leave()
		{	
			// Only the reference is dropped. The start particle itself is not deleted here.
			_startParticle		= null;
			_curTickTime	= 0.0f;
		}
		
		public void AutoDistributionBuffs()
		{
			// The projectile's own _Buffs list is never handed out, only a clone of it. In PVP the
			// buffs are applied only when the knight IsHero, and in every other play type they are
			// always applied.
			List<BuffEvent> collBackBuffs = GameUtil.CloneBuffList(_owner._Buffs);
			if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
			{
				if(_knight.IsHero()) // 히어로 이면 
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( collBackBuffs );
			}
			else //pve일때는 collBack 풀어주기 
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( collBackBuffs );
			}
		}
		
		
		/// <summary>
		/// Returns the nearest living hostile actor within notifySight and angle, skipping the
		/// friend's target. Ties keep the first one found, because the comparison is a strict
		/// less-than.
		/// </summary>
		protected ObjectBase GetTarget(ObjectBase owner, float notifySight, float angle = 360)
		{
			ObjectBase resultTarget = null;
			float resultDist		= 0;
			
			List<Actor> ActorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(owner, notifySight, owner._HostileForceGroup, angle, 0.049999997f);
			for(int i=0,maxCnt=ActorList.Count;i<maxCnt;i++)
			{
				if(ActorList[i]._IsDie)
				{
					continue;
				}
				
				// Distance is measured on the XZ plane, so height differences do not affect the
				// choice.
				float dist = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(ActorList[i].transform.position.x, 0, ActorList[i].transform.position.z));
				
				if(_friend != null )
				{
					if(_friend._Target != null && _friend._Target._UniqueCode == ActorList[i]._UniqueCode)
						continue;
				}

					
				if(resultTarget == null)
				{
					resultTarget 	= ActorList[i];
					resultDist		= dist;
				}
				else
				{
					if(dist < resultDist)
					{
						resultTarget 	= ActorList[i];
						resultDist		= dist;
					}	
				}
			}
			
			// Only a player owner with no actor found falls back to shattering objects.
			if(owner.IsPlayer() && resultTarget == null)
			{
				resultDist = 0;
				List<ObjectBase> templeList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, notifySight, owner._HostileForceGroup, angle, 0.099999994f, Constants.ObjectType.All, false);
				if( templeList != null )
				{
					for(int i=0,maxCnt=templeList.Count;i<maxCnt;i++)
					{
						if(templeList[i] as IShatteringObject != null)		
						{
							float dist = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(templeList[i].transform.position.x, 0, templeList[i].transform.position.z)); 
							// Distance is measured to the object's edge and clamped at zero. For
							// example, centre 0.08 and radius 0.1 gives -0.02, which becomes 0.
							dist -= templeList[i]._Radius;
							
							if(dist < 0)
								dist = 0;
							
							if(_friend != null )
							{
								if(_friend._Target != null && _friend._Target._UniqueCode == templeList[i]._UniqueCode)
									continue;
							}
							
							if(resultTarget == null)
							{
								resultTarget 	= templeList[i];
								resultDist		= dist;
							}
							else
							{
								if(dist < resultDist)
								{
									resultTarget 	= templeList[i];
									resultDist		= dist;
								}	
							}
						}
					}
				}
				
			}
			
			return resultTarget;
		}
	}

	/// <summary>
	/// Chase phase: the projectile itself homes on targets, applies buffs each tick and ends when
	/// _LifeValue runs out or the knight dies.
	/// </summary>
	public class KnightTornadoMoveState : BaseProjectileState
	{
		protected KnightBase			_knight;
		protected SimpleParticle		_moveParticle;
		
		protected float?			_totalTickTime	= null;
		protected float				_curTickTime;
		
		/// <summary>
		/// This must be set through SetActionValue before Enter, because Enter reads .Value
		/// unconditionally.
		/// </summary>
		protected TornadoInfo?		_tornadoInfo = null; // 최초 시작 파티클의 위치와 각도 
		
		protected int				_MyCode;
		protected Projectile		_friend;
		
		protected int				_effectLevel		= 1;
		
		public KnightTornadoMoveState()
		{
		}
		
		public KnightTornadoMoveState(Projectile owner) : base(owner)
		{
		}
		
		public KnightTornadoMoveState(int myCode, int effectLevel)
		{
			_MyCode			= myCode;
			_effectLevel	= effectLevel;
		}
		
		public override void SetActionValue(params object[] args)
		{
			// Arguments that are not a TornadoInfo are ignored, and the previous value is left in
			// place.
			if(args[0] is TornadoInfo)
			{
				_tornadoInfo = (TornadoInfo)args[0];
			}
		}
		
		public void SetFriend(Projectile friend)
		{
			_friend = friend;
		}
		
		public override void Enter()
		{
			if(_knight == null)
			{
				_knight = _owner._ShootingOwner as KnightBase;
			}
			
			// The projectile jumps to the handed-off pose, and the tick countdown carries on from
			// the start state's value.
			_owner.transform.position 		= _tornadoInfo.Value.pos;
			_owner.transform.rotation 		= _tornadoInfo.Value.rot;
			_curTickTime					= _tornadoInfo.Value.curTickTime;
			
			_moveParticle					= SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_knight.GetEffectPathKey("tornado_loop" +_effectLevel), "AssetBundleCacheNoDelete", _owner.transform);
			foreach(ParticleSystem ps in _moveParticle._RootParticleSystems)
			{
				// Loop is forced on so the tornado keeps playing for the whole chase, and Leave
				// turns it off again.
				ps.loop = true;
			}

			if(_totalTickTime == null)
				_totalTickTime = _owner._AttackTickTime;
		}
		
		public override void Update()
		{
			if(_knight._IsDie)
			{
				_owner.ChangeState( Constants.ObjectState.CommonEnd, _moveParticle != null);
				return;
			}
			
			// Life is in seconds, and a value of 2.0 lasts about two seconds of frames. A value
			// that is already zero or less ends the state on the first Update.
			if(_owner._LifeValue > 0)
			{
				_owner._LifeValue -= Time.deltaTime;
			}	
			
			if(_owner._LifeValue <= 0 )
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd, _moveParticle != null);
				return;
			}
			
			// 타겟이 없으면 
			if(_owner._Target == null || _owner._Target._IsDie || 
				(_friend != null && _friend._Target != null && _owner._Target != null &&_friend._Target._UniqueCode == _owner._Target._UniqueCode))
			{
				// Only hero, AI hero and AI puppet knights search again. Other knights leave the
				// tornado waiting until the current target condition clears.
				if(_knight.IsHero() || _knight.IsAIHero() || _knight.IsAIPuppet() )
					_owner.SetTarget( GetTarget(_owner, 0.099999994f, 360) );
				return;
			}
			
			
			// 타겟에 접근한다 - 최초 파티클로 이동해 간다
			if(Vector3.Distance(_owner._Target.transform.position, _owner.transform.position) > 0.005f )
			{
				Vector3 dir = ( _owner._Target.transform.position - _owner.transform.position).normalized;
				// Unlike the start state, the projectile transform moves here, which also carries
				// the attached loop particle.
				_owner.transform.position += dir  * _owner._Velocity * Time.deltaTime; 			
			}
			
			if(_curTickTime >= 0)
			{
				_curTickTime -= Time.deltaTime;
			}	
			
		}
		
		
		public override void LateUpdate()
		{
			// 일정 주기로 데미지 
			if(_curTickTime < 0)
			{
				_curTickTime = _totalTickTime.Value;
				AutoDistributionBuffs();
			}	
		}
		
		public override void Leave()
		{
			// 지속파티클 loop값 제거 
			ParticleSystem[] particles = _moveParticle.GetComponentsInChildren<ParticleSystem>();
			// Turning loop off lets the loop particle stop after its current cycle instead of
			// being cut off.
			if(particles != null && particles.Length > 0)
			{
				for(int i=0; i<particles.Length; i++)
				{
					particles[i].loop = false;	
				}
			}
			
			_curTickTime					= 0.0f;
			// Clearing the hand-off means the next entry needs a fresh TornadoInfo.
			_tornadoInfo					= null;
		}
		
		/// <summary>
		/// This works the same way as in the start state: a clone of _Buffs is handed to the
		/// ObjectManager, and in PVP only when the knight IsHero.
		/// </summary>
		public void AutoDistributionBuffs()
		{
			List<BuffEvent> collBackBuffs = GameUtil.CloneBuffList(_owner._Buffs);
			if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
			{
				if(_knight.IsHero()) // 히어로 이면 
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( collBackBuffs );
			}
			else //pve일때는 collBack 풀어주기 
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( collBackBuffs );
			}	
		}
	
		
		
		/// <summary>
		/// This is the same selection as the start state: the nearest living hostile actor on the
		/// XZ plane, skipping the friend's target, with a shattering-object fallback for players.
		/// </summary>
		protected ObjectBase GetTarget(ObjectBase owner, float notifySight, float angle = 360)
		{
			ObjectBase resultTarget = null;
			float resultDist		= 0;
			
			List<Actor> ActorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(owner, notifySight, owner._HostileForceGroup, angle, 0.049999997f);
			for(int i=0,maxCnt=ActorList.Count;i<maxCnt;i++)
			{
				if(ActorList[i]._IsDie)
				{
					continue;
				}
				
				float dist = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(ActorList[i].transform.position.x, 0, ActorList[i].transform.position.z));
				if(_friend != null )
				{
					if(_friend._Target != null && _friend._Target._UniqueCode == ActorList[i]._UniqueCode)
						continue;
				}
					
				if(resultTarget == null)
				{
					resultTarget 	= ActorList[i];
					resultDist		= dist;
				}
				else
				{
					if(dist < resultDist)
					{
						resultTarget 	= ActorList[i];
						resultDist		= dist;
					}	
				}
			}
			
			if(owner.IsPlayer() && resultTarget == null)
			{
				resultDist = 0;
				List<ObjectBase> templeList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, notifySight, owner._HostileForceGroup, angle, 0.099999994f, Constants.ObjectType.All, false);
				if( templeList != null )
				{
					for(int i=0,maxCnt=templeList.Count;i<maxCnt;i++)
					{
						if(templeList[i] as IShatteringObject != null)		
						{
							float dist = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(templeList[i].transform.position.x, 0, templeList[i].transform.position.z)); 
							dist -= templeList[i]._Radius;
							
							if(dist < 0)
								dist = 0;
							
							if(_friend != null )
							{
								if(_friend._Target != null && _friend._Target._UniqueCode == templeList[i]._UniqueCode)
									continue;
							}
							
							if(resultTarget == null)
							{
								resultTarget 	= templeList[i];
								resultDist		= dist;
							}
							else
							{
								if(dist < resultDist)
								{
									resultTarget 	= templeList[i];
									resultDist		= dist;
								}	
							}
						}
					}
				}
				
			}
			
			return resultTarget;
		}
	}


	/// <summary>
	/// Cleanup phase that runs once: it deletes any particle handed in, then removes the projectile
	/// from the knight and marks it finished.
	/// </summary>
	public class KnightTornadoEndState : BaseProjectileState
	{
		/// <summary>
		/// Guards Update so the removal and SetFinished run only once.
		/// </summary>
		protected bool			_isEnd		= false;
		protected KnightBase	_knight;
		protected SimpleParticle 	_tornadoParticle;
		
		protected int		_MyCode;
		protected Projectile	_friend;
		protected int		_effectLevel		= 1;

		public KnightTornadoEndState()
		{

		}
		
		public KnightTornadoEndState(Projectile owner) : base(owner)
		{
		}
	
		public KnightTornadoEndState(int myCode, int effectLevel)
		{
			_MyCode			= myCode;
			_effectLevel	= effectLevel;
		}
		
		public override void SetActionValue(params object[] args)
		{
			if(args != null && args.Length > 0)
			{
				// Only a SimpleParticle argument is stored. Anything else, including no arguments
				// at all, leaves _tornadoParticle null, and the particle cleanup is then skipped.
				if(args[0] is SimpleParticle)
				{
					_tornadoParticle = (SimpleParticle)args[0];
				}
			}
		}
		
		public void SetFriend(Projectile friend)
		{
			_friend = friend;
		}
		
		
		public override void Enter()
		{
			if(_knight == null)
			{
				_knight = _owner._ShootingOwner as KnightBase;
			}
		}
		
		public override void Update()
		{
			if(_isEnd)
			{
				return;
			}
			
			if(_tornadoParticle != null)
			{
				ParticleSystem[] particles = _tornadoParticle.GetComponentsInChildren<ParticleSystem>();
				if(particles != null && particles.Length > 0)
				{
					for(int i=0; i<particles.Length; i++)
					{
						particles[i].loop = true;	
					}
				}
				
				// The ParticleManager looks the particle up by its hash code.
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_tornadoParticle.GetHashCode());
				_tornadoParticle = null;
			}
			
			_isEnd = true;
			
			// The knight identifies the projectile by the skill code plus the projectile's unique
			// code, which is why the pair gets distinct codes when it can.
			_knight.RemoveProjectile(_MyCode,_owner._UniqueCode);
			_owner.SetFinished(true);

		}
	}
}
