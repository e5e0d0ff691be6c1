/*
 * The state for skill 1. It plays that skill's animation, spawns start and smoke particles on
 * animation events, and on the Attack event fires a projectile from the neck_05 transform. Each
 * projectile gets its own small state machine and a ground shadow. Particles spawned here are kept
 * until Leave deletes them.
 */
using Proj;
using UnityEngine;

public class GreatSeedShooterSkillActionState : MonsterSkillStateBase {
	protected Transform _neck05Trans;

	protected SimpleParticle _startParticle;
	protected SimpleParticle _smokeParticle;

	protected bool _isLookAt;

	public GreatSeedShooterSkillActionState(MonsterRootBase owner) : base(owner) { }

	public override string GetSkillAnimationName() {
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter() {
		// The neck transform is looked up once and cached; the smoke particle is parented to it.
		if (_neck05Trans == null)
			_neck05Trans = GameUtil.FindTransformByName(_owner.transform, "neck_05");

		_isLookAt = true;

		base.Enter();
	}

	public override void Update() {
		base.Update();
	}

	/// <summary>
	/// Both particles are deleted and cleared on Leave, so a skill that is cut short does not leave
	/// effects behind.
	/// </summary>
	public override void Leave() {
		base.Leave();

		if (_startParticle != null) {
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
			_startParticle = null;
		}

		if (_smokeParticle != null) {
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_smokeParticle.GetHashCode());
			_smokeParticle = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool doIt = false;

		if (evt._commonEventType == CommonEventType.AnimationEvent) {
			AnimationEvent ani_event = evt as AnimationEvent;
			switch (ani_event._AniEventType) {
				case AnimationEventType.MovingEnd:
					_isLookAt = false; break;
				case AnimationEventType.SpawnParticle:
					switch (ani_event._KeyName) {
						// "bobble_start" is parented to the owner, while "1_smoke" follows the
						// cached neck transform.
						case "bobble_start": _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(ani_event._KeyName.ToLower()),  "AssetBundleCacheAutoDelete", _owner.transform); doIt = true; break;
						case "1_smoke": _smokeParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(ani_event._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _neck05Trans); doIt = true; break;
					}
					break;
				case AnimationEventType.Attack: {
						// A new state machine is built for every shot, with the ready, move and
						// finish states keyed by the common states.
						StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
						stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
						stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
						stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

						// The neck is looked up again here rather than read from _neck05Trans.
						Transform spawnTrans = GameUtil.FindTransformByName(_owner.transform, "neck_05");

						ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
						projectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("bobble_hit");
						// The life value is reduced by the distance from the owner to the spawn
						// point; for example, 10 with the neck 2 units away leaves 8.
						projectileInfo._LifeValue -= Vector3.Distance(_owner.transform.position, spawnTrans.position);

						Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("bobble"),  "AssetBundleCacheAutoDelete", spawnTrans.position, projectileInfo, stateMachine, null, true);

						// This check uses ActorExistType.Boss, and a boss gets a shadow size of
						// 1.5 instead of 1.1.
						bool isBossMonster = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Boss);
						float sizeMagni = 1.1f;
						if (isBossMonster == true) {
							//보스몬스터일 경우
							sizeMagni = 1.5f;
						}
						GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(projectile.gameObject, 1.0f * sizeMagni, 0.0f, Constants.ShadowType.Projectile);
						shadow.transform.localRotation = Quaternion.identity;
						//x축넘버를 고정해서 회전값이 바뀌지 않게해준다.
						Vector3 localP = shadow.transform.localPosition;
						// The y offset is (owner y − neck y) × 0.9 × 100; for example, a neck 1.2
						// above the owner gives −108.
						localP.y = (_owner.transform.position.y - (spawnTrans.position.y)) * 0.9f * 100;
						shadow.transform.localPosition = localP;
						// The scale is reset to one after CreateShadow, leaving size to the value
						// passed to CreateShadow.
						shadow.transform.localScale = Vector3.one;
						doIt = true;
					}
					break;
			}
		}

		if (doIt == true)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
