/*
 * Moves a projectile and decides when it hits and when it ends. Each update first ends the shot if
 * a time-limited shooter actor has died, then moves it straight, then counts down the attack tick.
 * When the tick runs out, the life value is reduced by the time or flat distance since the last
 * check. Targets around the path are then searched and given copies of the projectile's buffs. A
 * landed hit or spent life may send the projectile to CommonEnd with an explosion effect. Time and
 * travel from frames between checks are accumulated, so none of it is left out of the life count.
 */
using UnityEngine;
using Proj;
using System.Collections.Generic;
using Constants;

public class ProjectileMoveState : BaseProjectileState
{
	/// <summary>
	/// Set once the life value goes negative; it suppresses the explosion effect and makes
	/// CheckEndState end the shot. It is cleared on Leave.
	/// </summary>
	protected bool _isLifeEnd = false;
	/// <summary>
	/// Time and flat travel from frames between checks, added to the next life reduction and then
	/// cleared.
	/// </summary>
	protected float _skippedTime = 0f;
	protected float _skippedLength = 0f;
	
	public ProjectileMoveState() {}
	
	public ProjectileMoveState(Projectile owner) : base( owner) {
	}

	public override void Update()
	{		
		if (_owner._ShootingOwner != null)
		{
			Actor ownerActor = _owner._ShootingOwner as Actor;
			if (ownerActor != null)
			{
				// Only a shooter whose existence is tied to player or monster time ends the shot
				// by dying; other shooters' deaths are not checked here.
				if (GameUtil.IsMarked((int)ownerActor._ExistType, (int)ExistType.IsExistByPlayerTime) == true ||
					GameUtil.IsMarked((int)ownerActor._ExistType, (int)ExistType.IsExistByMonsterTime) == true)
				{
					if (ownerActor._IsDie == true)
					{
						_owner.ChangeState(ObjectState.CommonEnd, true);
						return;
					}
				}
			}
		}


		// Only Straight moves the projectile here; any other move type leaves the position
		// unchanged in this state.
		switch (_owner._MoveType)
		{
		case Proj.MoveType.Straight:
			{
				MoveStraight();
			}
			break;
		}	

		
		
		
		//. 동일 투사체에 의해서 짧은 주기로 여러번 공격되는 양을 줄이기 위해서
		_owner._CurAttackTickTime -= Time.deltaTime;
		if (_owner._CurAttackTickTime <= 0.0f)
		{
			
			if ( CheckAttackProcess() == true)
			{
				if (CheckEndState() == true)
				{
					// When life ran out, the explosion effect is skipped, so a shot that simply
					// expires shows no explosion.
					if (_isLifeEnd == false)
						CollisionEffect(_owner._ExplosionEffectPathKey);
					_owner.ChangeState(ObjectState.CommonEnd, true);
					return;
				}
				else
				{
					// A hit that does not end the shot plays the attack effect, and the projectile
					// keeps moving.
					CollisionEffect(_owner._AttackEffectPathKey);
				}
			}
			
			// The tick restarts whether or not anything was hit.
			_owner._CurAttackTickTime = _owner._AttackTickTime;
		}
		else
		{
			// Frames without a check are counted, so the next check takes their time and travel
			// off the life value too.
			_skippedTime += Time.deltaTime;
			if (_owner._MoveType == Proj.MoveType.Straight)
			{
				// Travel is measured from _PrevPosition, which MoveStraight set earlier in this
				// update, with height ignored.
				Vector3 flatStep = _owner.transform.position - _owner._PrevPosition;
				flatStep.y = 0;
				_skippedLength += flatStep.magnitude;
			}
		}
	}

	protected bool CheckEndState()
	{
		bool result = false;
		
		// Called only after a hit or spent life. With Count, each call uses up one count, so
		// _LifeCount 3 ends the shot on the third call; with NonCount, only spent life ends it.
		switch (_owner._LifeCountType)
		{
		case LifeCountType.NonCount:
			if (_isLifeEnd == true)
				result = true;
			
			break;
		case LifeCountType.Count:
			_owner._LifeCount--;
			if (_owner._LifeCount <= 0 || _isLifeEnd == true)
				result = true;
			
			break;
		}
		
		return result;
	}

	protected void MoveStraight()
	{		
		_owner._PrevPosition = _owner.transform.position;
		
		// The step is direction times velocity times frame time; velocity 10 at 0.02 s moves 0.2
		// units.
		_owner.transform.position += _owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime;
		
		float distance = Vector3.Distance(_owner._PrevPosition, _owner.transform.position);
		
		_owner.AddTotalMoveLength(distance);
	}
	
	
	protected bool CheckAttackProcess()
	{
		bool result = false;
	
		// A zero or negative frame time skips the check and reports no hit.
		if ( Time.deltaTime <= 0f)
		{
			return result;
		}
		
		switch (_owner._LifeType)
		{
		case LifeType.Length:
			result = LengthProcess();
			break;
		case LifeType.Time:
			result = TimeProcess();
			break;
		default:
			break;
		}

		return result;
	}
	
	protected  virtual bool CrashProcess()
	{
		// 전달할 버프 리스트 복사
		List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_owner._Buffs);
		
		// The cloned buff list is used both to find targets and to deliver buffs.
		List<ObjectBase> targets = SearchTarget(tempBuffs);
		
		return Crash(tempBuffs, targets);
	}

	
	protected List<ObjectBase> SearchTarget(List<BuffEvent> tempBuffs)
	{
		//. 표적을 찾을 기준이 되는 위치 중점
		//. 발사 주체의 y 축을 w_center 의 y축에 반영시킨다.
		float w_center_height = _owner._SpawnHeight;
		// While the shooter exists, its current height is used instead of the spawn height.
		if (_owner._ShootingOwner != null)
		{
			w_center_height = _owner._ShootingOwner.transform.position.y;
		}
		
		List<ObjectBase> targets = ObjectManager.Instance.SearchBuffsTargets(tempBuffs,
		                                                                     new Vector3(_owner.transform.position.x, w_center_height, _owner.transform.position.z),
		                                                                     _owner._MoveDirection.normalized);
		
		//. 탐색 범위 중 가장 큰 것을 찾는다.
		float range = 0f;
		for (int index = 0, indexMax = tempBuffs.Count; index < indexMax; index++)
		{
			if (tempBuffs[index]._BuffScope > range)
			{
				range = tempBuffs[index]._BuffScope;
			}
		}
		
		float distance = Vector3.Distance(_owner.transform.position, _owner._PrevPosition);
		
		// When the last step is longer than the widest buff scope, extra searches are made back
		// along the path at each multiple of the scope. With scope 2 and a step of 5, searches are
		// added 2 and 4 units behind the current point.
		if (range > 0f && distance > range)
		{
			float posRange = 0f;
			
			while (true)
			{
				posRange += range;
				
				if (posRange > distance)
				{
					break;
				}
				
				// The offset uses only the direction's x and z, so every extra search stays at the
				// chosen height.
				Vector3 center = new Vector3(_owner.transform.position.x, w_center_height, _owner.transform.position.z) - new Vector3(_owner._MoveDirection.normalized.x, 0.0f, _owner._MoveDirection.normalized.z) * posRange;
				
				List<ObjectBase> targetList = ObjectManager.Instance.SearchBuffsTargets(tempBuffs, center, _owner._MoveDirection.normalized);
				
				for (int index2 = 0, index2Max = targetList.Count; index2 < index2Max; index2++)
				{
					if (targets.Contains(targetList[index2]) == false)
						targets.Add(targetList[index2]);
				}
				
				
			}
			
			
		}
		
		List<ObjectBase> processTargets = new List<ObjectBase>();
		for (int index = 0, indexMax = targets.Count; index < indexMax; index++)
		{
			
			// Previously hit targets are skipped only for HitType.Once; every processed target is
			// still appended to the history, so other hit types can list a code many times.
			if (_owner._HitType == HitType.Once)
			{
				//. Attack History 가 존재하면 처리한 녀석이다.
				if (_owner.IsExistAttackedActor(targets[index]._UniqueCode) == true)
				{
					continue;
				}
			}
			
			//. 처리한 녀석의 존재 여부 체크용 배열 구성
			_owner._AttackActorSeqs.Add(targets[index]._UniqueCode);

			processTargets.Add(targets[index]);
		}
		
		return processTargets;
	}
	
	protected bool Crash( List<BuffEvent> tempBuffs, List<ObjectBase> targets)
	{
		// No targets or no buffs count as a miss.
		if (targets == null || targets.Count <= 0)
			return false;
		
		if (tempBuffs.Count > 0)
		{
			for (int index = 0, indexMax = tempBuffs.Count; index < indexMax; index++)
			{
				ObjectManager.Instance.DistributionBuffEvent(targets, tempBuffs[index]);
			}
			return true;
		}
		
		return false;
	}
	
	protected bool TimeProcess()
	{
		bool result = false;
		
		// Life is reduced and targets are searched only while life is positive. With life 0.1,
		// 0.02 s frames and a 0.05 s tick, the first frame checks and leaves 0.08. The next check,
		// three frames later, takes 0.06 (two skipped frames plus its own) and leaves 0.02. The
		// check after that drives life negative.
		if (_owner._LifeValue > 0f)
		{
			_owner._LifeValue -= Time.deltaTime + _skippedTime;
			_skippedTime = 0f;
			
			result = CrashProcess();
		}
		
		// A negative life marks the end and reports true even when nothing was hit.
		if (_owner._LifeValue < 0f)
		{
			_isLifeEnd = true;
			result = true;
		}
		
		return result;
	}
	
	protected  virtual bool LengthProcess()
	{		
		bool result = false;		
		
		if (_owner._LifeValue > 0f)
		{			
			Vector3 currentPos = _owner.transform.position ;
			currentPos.y = 0;
			Vector3 prevPos = _owner._PrevPosition;
			prevPos.y = 0;
			
			// Distance is measured flat, with y removed, plus the travel skipped since the last
			// check.
			_owner._LifeValue -= Vector3.Distance(currentPos, prevPos) + _skippedLength;
			_skippedLength = 0f;
			
			result = CrashProcess();
		}
		
		if (_owner._LifeValue < 0f)
		{
			_isLifeEnd = true;
			result = true;
		}
		
		return result;
	}

	protected virtual void CollisionEffect(int pathKey)
	{
		// A key of 0 or below means no effect. A loaded prefab with SimpleParticle is spawned
		// through ParticleManager at the projectile's position and rotation. Otherwise an effect
		// is created with the projectile's transform, reparented under EffectManager and destroyed
		// after one second.
		if (pathKey > 0)
		{
			GameObject expGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache", false) as GameObject;
			if (expGo != null)
			{
				if (expGo.GetComponent<SimpleParticle>() != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(pathKey,
																	 "AssetBundleCacheAutoDelete",
																	 _owner.transform.position,
																	 _owner.transform.rotation,
																	 null,
																	 null);
				}
				else
				{
					SimpleEffect se = EffectManager.Instance.CreateEffect(pathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
					if (se != null)
					{
						se.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
						se.SelfDestroy(1f);
					}
				}
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		// The end flag and skipped totals are reset, so the state starts fresh when it is entered
		// again.
		_isLifeEnd = false;
		_skippedTime = 0f;
		_skippedLength = 0f;
	}

}
