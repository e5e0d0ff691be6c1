/*
 * Drops purple rain on targets clustered around the nearest hit target. Active picks the hit
 * target closest to the owner and searches a 10-unit full circle around it. It spawns up to
 * _onceInvokeCount effect projectiles on the targets nearest that centre, each starting slightly
 * later than the previous one. It then resets the cooldown and plays a sound. The two state
 * classes that follow are a delayed ready state that plays the rain animation and a finish state
 * that marks the projectile finished.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 뉴트왕 - 자취
	public class P2PPurpleWorm : P2PInvokePassive
	{
		public P2PPurpleWorm(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Purple_Rain_Effect);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Purple_Rain_Trail_Effect);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.PassivePurpleWormSound);
		}

		/// <summary>
		/// Finds the nearest object by horizontal distance, using only x and z, among monsters and
		/// players that are not traps. Ties keep the earlier object. It returns null when nothing
		/// qualifies, including for an empty list.
		/// </summary>
		ObjectBase GetNearObject(List<ObjectBase> objList, Vector3 position)
		{
			// objList안에서 가장 가까운 위치의 대상을 찾음.
			ObjectBase element = null;
			float calHeight;
			float nearDistance = 0.0f;
			
			Vector3 distatnce;
			for (int idx = 0; idx < objList.Count; idx++)
			{
				if (false == (objList[idx].IsMonster()
					|| objList[idx].IsPlayer()))
				{
					continue;
				}

				if(objList[idx].IsTrap())
				{
					continue;
				}
				
				distatnce = objList[idx].transform.position - position;
				calHeight = Mathf.Sqrt(distatnce.x * distatnce.x + distatnce.z * distatnce.z);

				if (null == element)
				{
					nearDistance = calHeight;
					element = objList[idx];
				}
				else if (calHeight < nearDistance)
				{
					nearDistance = calHeight;
					element = objList[idx];
				}
			}

			return element;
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

			// 가장 가까이 있는 타겟을 택한다.
			ObjectBase target = GetNearObject(targets, _Owner.transform.position);

			if(target == null)
			{
				return;
			}

			BuffEvent buffEvent = new BuffEvent();
			buffEvent._Owner = _Owner;
			buffEvent._BuffAreaType = BuffAreaType.Circle;
			// A circle of radius 10 with a full 360-degree angle around the chosen target, used
			// only to collect nearby targets.
			buffEvent._BuffScope = 10.0f;
			buffEvent._BuffAngle = 360.0f;

			Vector3 targetPosition = target.transform.position;
			float projectileSpeed = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "proj_spd");

			// buff 범위를 찾기 위해 한번 검색.
			List<ObjectBase> searchTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, targetPosition);			
			List<ObjectBase> bufferList = new List<ObjectBase>();

			int invokeCount = 0;
			EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);
			
			// 타겟 갯수가 많을 수 있으니 최대 발동 범위를 제한
			while (invokeCount < _onceInvokeCount)
			{
				ObjectBase nearTarget = GetNearObject(searchTargets, targetPosition);
				// When no candidate remains, the used targets are put back and the search repeats;
				// the loop stops only if none were used. Example: a cap of 5 with eligible A
				// nearest and B farther gives A, B, A, B, A.
				if (null == nearTarget)
				{
					if (0 == bufferList.Count)
					{
						break;
					}

					// 다 처리한 타겟들을 다시 검색 돌리는거
					searchTargets.AddRange(bufferList);
					bufferList.Clear();

					continue;
				}

				// The effect is created on the target, then positioned, stopped and removed from
				// EffectManager's tracking so that the projectile carries it through info._Effect.
				SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_Purple_Rain_Effect, "AssetBundleCacheAutoDelete", nearTarget.transform);
				SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo((int)AssetInfo.Passive_Purple_Rain_Effect, effect.gameObject);
				
				effect.transform.position = nearTarget.transform.position;
				effect.Stop();
				SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
				info._Effect = effect;

				StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
				stateMachine.SetGlobalState(new EffectProjectileGlobalState());
				// The start delay grows by 0.05 seconds per projectile (0, 0.05, 0.10 and so on),
				// which staggers the rain.
				stateMachine.AddState(Constants.ObjectState.CommonStart, new AutoInvoke.PurpleRainReadyState(invokeCount * 0.05f, projectileSpeed, nearTarget));														
				stateMachine.AddState(Constants.ObjectState.CommonEnd, new AutoInvoke.PurpleRainFinishState());
				Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, nearTarget.transform.position, info, stateMachine, nearTarget.transform);				
				projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

				// 검색에 사용한 타겟을 제외한다.
				bufferList.Add(nearTarget);
				// Used targets move to bufferList so that every eligible target is hit once before
				// any target is repeated.
				searchTargets.Remove(nearTarget);

				invokeCount++;
			}

			// The cooldown is reset even when no projectile was spawned, such as with a cap of
			// zero or no eligible target in the area.
			_CurCoolTime = _coolTime;

			SingletonGameObjectBase<SoundManager>.Instance.Play((int)AssetInfo.PassivePurpleWormSound, 1.0f, false);
		}
	}

	/// <summary>
	/// 보라 비 레디상태입니다.
	/// 준비가 끝난 뒤 정해진 시간이 흐르면 동작합니다.
	/// </summary>
	public class P2PPurpleRainReadyState : BaseProjectileState
	{	
		protected EffectProjectile _effectProjectile;

		protected SimpleEffect _effect;

		// 기다리는 시간
		protected float _StartDelay;

		protected float _CurrentTime;

		protected bool _isPlaying;

		protected ObjectBase _OwnersOwner;

		protected Transform _rainTranform;
		
		public P2PPurpleRainReadyState()
		{
		}

		public P2PPurpleRainReadyState(Projectile owner)
			: base(owner)
		{
		}

		/// <summary>
		/// startdelay is the wait in seconds before the rain plays. OwnersOwner is the object the
		/// projectile jumps to when playback starts.
		/// </summary>
		public P2PPurpleRainReadyState(float startdelay, ObjectBase OwnersOwner)
		{	
			_StartDelay = startdelay;
			_OwnersOwner = OwnersOwner;
		}

		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			_effectProjectile = _owner as EffectProjectile;
		}

		public void PlayEffect()
		{
			if(_isPlaying)
			{
				return;
			}

			// Position and scale are set only when playback starts, so during the delay the
			// projectile stays where it was spawned.
			_owner.transform.position = _OwnersOwner.transform.position;
			_owner.transform.localScale = Vector3.one;

			_effect = _effectProjectile._Effect;

			// The rain animation is on a named child of the effect. When that child is found, the
			// animation is set to play once so Update can detect when it ends.
			_rainTranform = GameUtil.FindTransformByName(_effect.transform, "purpleworm_set_effect_rain_scale");

			if(_rainTranform != null)
			{
				_rainTranform.gameObject.animation["purpleworm_set_effect_rain"].wrapMode = WrapMode.Once;
				_rainTranform.gameObject.animation.Play("purpleworm_set_effect_rain");
			}

			_effectProjectile._Effect.Play();
			_isPlaying = true;
		}

		public override void Enter()
		{
			base.Enter();       

			_CurrentTime = 0.0f;
			_isPlaying = false;

			// A zero delay plays on Enter instead of waiting for the first Update.
			if(_StartDelay == 0)
			{
				PlayEffect();
			}
		}

		/// <summary>
		/// purple rain 이펙트를 제거하는 처리를 처리합니다.
		/// </summary>
		protected void ClearEffect()
		{
			if(_effect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
				_effect = null;
			}
		}

		public override void Update()
		{
			base.Update ();
													
			if(_isPlaying)
			{
				if(_rainTranform != null && !_rainTranform.gameObject.animation.IsPlaying("purpleworm_set_effect_rain"))
				{
					_owner.ChangeState(Constants.ObjectState.CommonEnd);
					ClearEffect();
				}
			}
			else
			{
				_CurrentTime += Time.deltaTime;

				// Example: with a 0.1-second delay and 0.033-second frames, playback starts on the
				// fourth Update, when the sum first reaches 0.1.
				if(_CurrentTime >= _StartDelay)
				{
					PlayEffect();
				}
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
						// Attack animation events are consumed here and not passed to the base
						// state.
						case AnimationEventType.Attack:
						{
							result = true;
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

	// FinishState에선 구현해야될 일이 딱히 없음.

	/// <summary>
	/// 보라 비 최종 상태입니다.
	/// </summary>
	public class P2PPurpleRainFinishState : BaseProjectileState
	{
		public P2PPurpleRainFinishState()
		{
		}

		public P2PPurpleRainFinishState(Projectile owner)
			: base(owner)
		{
		}

		public override void Enter()
		{
			// Marks the projectile finished on entry. The state does no per-frame work.
			_owner.SetFinished(true);
		}
	}
}
