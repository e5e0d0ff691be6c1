/*
 * Sends a slow homing projectile from each hit target back to the passive's owner. For each
 * target, up to _onceInvokeCount, Active builds a projectile at half the default velocity, spawned
 * at the target's mid-height, with a three-state machine. The ready state plays a sound, drifts
 * upward for one second and then hands over to the move state. The move state flies toward the
 * owner until its attack tick expires and then switches to the finish state.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 영계왕 - 영혼 강탈
	public class P2PDrain : P2PInvokePassive
	{
		public P2PDrain(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_NecroMag_Proc1_Projectile_Effect);

            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_NecroMagiProc1);
		}

		public override void Active(params object[] args)
		{
		   	List<ObjectBase> targets = args[0] as List<ObjectBase>;

		   	// 타겟이 없으면 return
		   	if(targets == null)
			{	
				return;
			}
				
			if(targets.Count == 0)
			{	
				return;
			}

			int invokeCount = 0;
			
			for(int i = 0; i < targets.Count; i++)
			{
				ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_Owner, _buffEvents);
				// Halves the default speed. A default _Velocity of 10 becomes 5 units per second
				// in the move state.
				info._Velocity *= 0.5f;
				
			    // The spawn point is half the target's height along its up axis. A target of
			    // height 2 gives a start 1 unit above its position.
			    Vector3 createPos = targets[i].transform.position + targets[i].transform.up * (targets[i]._Height * 0.5f);

                StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
				// _Owner is passed as the target of the ready and move states, so the projectile
				// homes in on the passive's owner rather than on the hit target.
				stateMachine.AddState(Constants.ObjectState.CommonStart, new SoulSteelHealBallReadyState(_Owner));
				stateMachine.AddState(Constants.ObjectState.CommonMove, new SoulSteelHealBallMoveState(_Owner));
				stateMachine.AddState(Constants.ObjectState.CommonEnd, new SoulSteelHealBallFinishState());				
				
				// 위치잡기 중요함
				Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile((int)AssetInfo.Passive_NecroMag_Proc1_Projectile_Effect, null, createPos, info, stateMachine, null, true);
										
				invokeCount++;

				if(invokeCount >= _onceInvokeCount)
				{
					break;
				}
			}
		}

		public class SoulSteelHealBallReadyState : ProjectileReadyState
		{
			Vector3 _destPos;	
			ObjectBase _target;	
			
            /// <summary>
            /// Counts down in Update. When it reaches zero the projectile switches to CommonMove.
            /// </summary>
            float _moveReadyTime = 1.0f;			

			public SoulSteelHealBallReadyState()
			{
			}

			public SoulSteelHealBallReadyState(Projectile owner)
				: base(owner)
			{
			}

			public SoulSteelHealBallReadyState(ObjectBase target)
			{
				_target = target;

				if (null != _target)
				{
					if (_target._IsDie)
					{						
						_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
						
						return;
					}
				}
				else
				{					
					_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
				}				
			}

			public override void Enter()
			{
				base.Enter();

				SingletonGameObjectBase<SoundManager>.Instance.Play((int)AssetInfo.Passive_NecroMagiProc1, 1.0f, false);
			}

			public override void Update()
			{
				if (null == _owner)
				{
					return;
				}
				
				_owner._PrevPosition = _owner.transform.position;				
				// Drifts upward at 0.02 units per second. _PrevPosition is stored first so the
				// distance moved can be added to the total move length.
				_owner.transform.position += (_owner.transform.up * 0.02f * Time.deltaTime);				
				_owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));

                _moveReadyTime -= Time.deltaTime;

                if (_moveReadyTime <= 0.0f)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonMove, true);
                }
			}
		}
		
		public class SoulSteelHealBallMoveState : ProjectileMoveState
		{
			ObjectBase _target;

			public SoulSteelHealBallMoveState()
			{
			}

			public SoulSteelHealBallMoveState(Projectile owner)
				: base(owner)
			{
			}

			public SoulSteelHealBallMoveState(ObjectBase target)
			{
				_target = target;

				if (null != _target)
				{
					if (_target._IsDie)
					{						
						_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
						
						return;
					}
				}
				else
				{					
					_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
				}				
			}

			public override void Enter()
			{
				base.Enter();
			}
			
			public override void Update()
			{
				if (null == _owner)
				{
					return;
				}
				
				_owner._PrevPosition = _owner.transform.position;
				// The direction is recomputed every frame from the target's current position, so
				// the projectile follows a moving target at _Velocity units per second.
				Vector3 dir = _target.transform.position - _owner.transform.position;						

				_owner.transform.position += (dir.normalized * _owner._Velocity * Time.deltaTime);
						
				// Only horizontal travel counts toward the total move length, because y is zeroed
				// on both points before measuring.
				Vector3 prev = _owner._PrevPosition;
				prev.y = 0.0f;

				Vector3 cur = _owner.transform.position;
				cur.y = 0.0f;
				
				_owner.AddTotalMoveLength(Vector3.Distance(prev, cur));

				if (0.0f < _owner._CurAttackTickTime)
				{
					_owner._CurAttackTickTime -= Time.deltaTime;
				}

				if(_owner._CurAttackTickTime <= 0.0f)
				{					
					// A true CrashProcess ends the projectile. Otherwise the state plays the
					// collision effect, rearms the tick timer and clears the recorded attacked
					// actors.
					if(CrashProcess())
					{
						_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
					}
					else
					{
						CollisionEffect(_owner._AttackEffectPathKey);
						
						_owner._CurAttackTickTime = _owner._AttackTickTime;
						_owner._AttackActorSeqs.Clear();
					}
				}
			}
						
			/// <summary>
			/// Returning true makes the first expired attack tick end the projectile.
			/// </summary>
			protected override bool CrashProcess()
			{
				return true;
			}
		}

		public class SoulSteelHealBallFinishState : ProjectileFinishState
		{
			public SoulSteelHealBallFinishState()
			{
			}

			public SoulSteelHealBallFinishState(Projectile owner)
				:base(owner)
			{
			}

			public SoulSteelHealBallFinishState(int attackIdx)
			{
			}
		}
	}
}
