/*
 * Fires four shock waves outward from each hit target. Active takes up to _onceInvokeCount targets
 * from args[0] and, for each one, spawns an effect projectile along the target's forward, right,
 * back and left axes, then resets the cooldown. Each projectile starts in a ready state that
 * switches straight to the play state. The play state plays the effect, plays a sound on attack
 * keys 1 to 3, and ends in the finish state once the effect stops or the passive's owner is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 소울올레노 - 충격파동
	public class P2PShockWave : P2PInvokePassive
	{
		public P2PShockWave(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_SouloreCenturionSuperShockWaveProc1Effect);
		}
		
		public override void Active(params object[] args)
		{
		   	List<ObjectBase> targets = args[0] as List<ObjectBase>;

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
				// The directions are the target's own axes, so the cross turns with the target.
				// With a cap of 2 and three targets, 8 projectiles are created.
				Vector3[] directionList = new Vector3[] 
				{
					targets[i].transform.forward
					, targets[i].transform.right
					, -targets[i].transform.forward
					, -targets[i].transform.right
				};

				for (int idx = 0; idx < directionList.Length; idx++)
				{
					EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

					// Each direction gets its own effect. The effect is stopped and removed from
					// EffectManager's tracking, so it plays only when the play state starts it.
					SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_SouloreCenturionSuperShockWaveProc1Effect, "AssetBundleNoCache", targets[i].transform);
					SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo((int)AssetInfo.Passive_SouloreCenturionSuperShockWaveProc1Effect, effect.gameObject);

					effect.Stop();
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
					info._Effect = effect;

					StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
					stateMachine.AddState(Constants.ObjectState.CommonStart, new ShockWaveReadyState());														
					stateMachine.AddState(Constants.ObjectState.CommonMove, new ShockWavePlayState(_Owner));
					stateMachine.AddState(Constants.ObjectState.CommonEnd, new ShockWaveFinishState());					
										
					// Each projectile starts 0.01 units from the target's position along its
					// direction and is turned to face that direction.
					Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, targets[i].transform.position + directionList[idx] * 1.0f * 0.01f, info, stateMachine, targets[i].transform);					
                    projectile.transform.forward = directionList[idx];   
					projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				}
				
				invokeCount++;

				if(invokeCount >= _onceInvokeCount)
				{
					break;
				}
			}

			_CurCoolTime = _coolTime;
		}

		protected class ShockWaveReadyState : EffectProjectileReadyState
		{
			public ShockWaveReadyState()
            {
            }

            public ShockWaveReadyState(Projectile owner)
                        : base(owner)
            {
            }

			public override void Enter()
			{
				base.Enter();
				
				// There is no wait: entering the ready state moves to CommonMove immediately.
				_effectProjectile.ChangeState(Constants.ObjectState.CommonMove);
			}
		}

		protected class ShockWavePlayState : EffectProjectilePlayState
		{
			protected ObjectBase _passiveOwner;

			/// <summary>
			/// Keeps the passive's owner so the wave can end when that owner dies. The Projectile
			/// constructor leaves this field null, and Update ends the state whenever it is null.
			/// </summary>
			public ShockWavePlayState(ObjectBase passiveOwner)
            {
				_passiveOwner = passiveOwner;
            }

            public ShockWavePlayState(Projectile owner)
                        : base(owner)
            {
            }

			public override void Enter()
			{
				_effectProjectile._Effect.Play();
			}

			public override void Update()
			{					
				// The state ends on any of these: no effect, the animation no longer playing, a
				// particle controller that exists but is dead, or a passive owner that is missing
				// or dead.
				if(_effectProjectile._Effect == null || false == _effectProjectile._Effect._IsAnimationPlaying || (null != _effectProjectile._Effect._ParticleController && false == _effectProjectile._Effect._ParticleController.IsAlive) || null == _passiveOwner || _passiveOwner._IsDie)
				{
					_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
				}
			}

			public override bool OnMessage(object sender, BaseEvent evt)
			{
				bool result = false;	// 메세지를 처리 했는지?

				switch (evt._commonEventType)
				{
					case CommonEventType.AnimationEvent:
					{
						AnimationEvent ti = evt as AnimationEvent;

						switch (ti._AniEventType)
						{
							case AnimationEventType.Attack:
							{
								switch (ti._KeyIndex)
								{
									// Attack keys 1, 2 and 3 each play the skill sound and consume
									// the event. Other keys and other event types go to the base
									// state.
									case 1:
									case 2:
									case 3:
										SingletonGameObjectBase<SoundManager>.Instance.Play((int)AssetInfo.Passive_CenturionSuperShockWaveProcSkillSound, 1.0f, false);
										result = true;
										break;
								}
								break;
							}
						}
						break;
					}
				}

				if (result)
				{
					return true;
				}
				else
				{
					return base.OnMessage(sender, evt);
				}
			}
		}

		protected class ShockWaveFinishState : EffectProjectileFinishState
		{
			public ShockWaveFinishState()
            {
            }

            public ShockWaveFinishState(Projectile owner)
                        : base(owner)
            {
            }
		}
	}
}
