/*
 * Solo poison pit state. It spawns a looping particle on Enter and, until the stage completes,
 * hits at most once per second while a hostile actor is within _NotifySight. Each hit shows an
 * effect nudged toward the main camera, plays a sound, spreads cloned buffs, and reports a Trap
 * mission event when the hero is hit in a Field scene.
 */
using UnityEngine;

/// <summary>
/// Poison pit play state.
/// </summary>
public class PoisonPitPlayState : State<object>
{
#region variables

	// Belong.
	protected PoisonPit _owner;

	protected SimpleParticle _particle;
	/// <summary>
	/// Starts at 0, so the first actor detected is hit at once, and each later hit waits the full 1
	/// s tick.
	/// </summary>
	protected float _curTime = 0;
	protected float _atkTick = 1.0f;

#endregion variables

#region Constructor

	public PoisonPitPlayState(ObjectBase owner) { _owner = owner as PoisonPit; }

#endregion Constructor

#region State Method

	public override void Enter()
	{
		_particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(563500, "AssetBundleCacheAutoDelete", _owner.transform);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
	}

	public override void Update()
	{
		//스테이지가 끝난상태면 리턴
		if (_owner.IsStageComplete())
		{
			return;
		}

		if (_curTime > 0)
		{
			_curTime -= Time.deltaTime;
		}

		// Both a hostile actor in sight range and an expired cooldown are needed before a hit.
		if (SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(_owner.transform.position,
				_owner._NotifySight, _owner._HostileForceGroup).Count > 0 &&
		   _curTime <= 0)
		{
			_curTime = _atkTick;

            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
		}
	}
	#endregion // State Method

#region Utility

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isReceiveMessage = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var aniEvent = evt as AnimationEvent;

					switch (aniEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								var particle = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(563501, "AssetBundleCacheAutoDelete", _owner.transform);

								// The nudge is skipped when CreateEffect returns null.
								if (particle != null)
								{
									var dir = (SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.position - particle._RootObject.transform.position).normalized;
									// Moves the effect 0.5 * 0.01 = 0.005 units along the
									// normalised direction toward the main camera.
									particle._RootObject.transform.position += dir * 0.5f * 0.01f;
								}

								_owner._ObjectAudioController.PlaySound(454408);

								var buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
								_owner.SetSendBuffEvents(buffEvents);

								// No position is passed, and the returned hit list is used only
								// for the hero mission check.
								var getObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
								if (getObjects.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
								{
									if (getObjects.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
									{
										SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
									}
								}

								isReceiveMessage = true;
							}
							break;

						default:
							break;
					}
				}
				break;

			default:
				break;
		}

		return isReceiveMessage;
	}
#endregion // Utility


}
