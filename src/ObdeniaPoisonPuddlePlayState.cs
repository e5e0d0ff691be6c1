/*
 * Party-play state for a poison puddle. It starts a repeating sound and a looping particle on
 * Enter, then pulses its buffs on a fixed timer whether or not any actor is near, stopping once
 * the stage completes.
 */
using UnityEngine;

/// <summary>
/// Playing state class.
/// </summary>
public class ObdeniaPoisonPuddlePlayState : State<object>
{
#region variables

	// Belong.
	protected PoisonPuddle _owner;
	protected SimpleParticle _particle;
	protected float _curTime;
	/// <summary>
	/// 0.4 s between pulses, about 2.5 per second.
	/// </summary>
	protected float _atkTick = 0.4f;

#endregion variables

#region Constructor

	public ObdeniaPoisonPuddlePlayState(ObjectBase owner) { _owner = owner as PoisonPuddle; }

#endregion Constructor

#region State Method

	public override void Enter()
	{
		_owner._ObjectAudioController.PlaySound(454409, isRepeat: true);
		_particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(563600, "AssetBundleCacheAutoDelete", _owner.transform);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
	}

	public override void Update()
	{
		if (_owner.IsStageComplete())
		{
			return;
		}
			
		if (_curTime > 0)
		{
			_curTime -= Time.deltaTime;
		}

		// No range check is made, so a pulse fires whenever the timer runs out.
		if (_curTime <= 0)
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
								// Each pulse sends its own copy of the owner's buff list, and any
								// hero hit in a Field scene is reported as a Trap mission event.
								var buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
								_owner.SetSendBuffEvents(buffEvents);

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
