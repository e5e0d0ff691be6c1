/*
 * Party-play state for a poison pit. Enter spawns a looping particle and passes it to
 * RemoveParticle. Until the stage completes, Update counts down a 1 s cooldown and raises Attack
 * when a hostile actor is within _NotifySight. OnMessage plays the hit particle and sound, then
 * spreads cloned buffs, reporting a Trap mission event when the hero is hit in a Field scene.
 */
using UnityEngine;

/// <summary>
/// Playing state class.
/// </summary>
public class ObdeniaPoisonPitPlayState : State<object>
{
#region variables

	// Belong.
	protected PoisonPit _owner;

	protected SimpleParticle _particle;
	protected float _curTime = 0;
	/// <summary>
	/// Cooldown between hits. _curTime starts at 0, so the first detection hits at once.
	/// </summary>
	protected float _atkTick = 1.0f;

#endregion variables

#region Constructor

	public ObdeniaPoisonPitPlayState(ObjectBase owner) { _owner = owner as PoisonPit; }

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

		// Both conditions must hold. With an actor in range, hits repeat every _atkTick (1 s).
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
							// Unlike PoisonPitPlayState, the hit visual comes from ParticleManager
							// and is not moved toward the camera.
							SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(563501, "AssetBundleCacheAutoDelete", _owner.transform);
							_owner._ObjectAudioController.PlaySound(454408);

							var buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
							_owner.SetSendBuffEvents(buffEvents);

							// No position is passed here, unlike the hand monster's zone-based
							// distribution.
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
