/*
 * Runs the party-play magma puddle. Enter starts a looping sound and the puddle effect. Update
 * fires an Attack event every 0.1 s for as long as the stage is not complete, whether or not
 * anyone is near. Each attack sends a fresh clone of the owner's whole buff list through
 * AutoDistributionBuffs. A hero hit in a Field scene is reported to the field mission manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObdeniaMagmaPuddlePlayState : State<object>
{
    protected MagmaPuddle_Region006 _owner;
    protected SimpleParticle _particle = null;

    protected float _curTime = 0f;
    protected float _atkTick = 0.1f;

    public ObdeniaMagmaPuddlePlayState(ObjectBase owner)
    {
        _owner = owner as MagmaPuddle_Region006;
    }

    public override void Enter()
    {
        // Looped playback; MagmaPuddle_Region006.Destroy stops all sounds on the controller.
        _owner._ObjectAudioController.PlaySound(454409, 1f, string.Empty, true);
        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1314, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    public override void Update()
    {
        if (_owner.IsStageComplete() == true) return;

        // The timer decreases only while positive and starts at 0, so the first Update attacks
        // immediately. At 60 fps, later attacks come roughly every 6 frames.
        if (_curTime > 0f)
        {
            _curTime -= Time.deltaTime;
        }

        if (_curTime <= 0f)
        {
            _curTime = _atkTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isSuccess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;

                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // A single tick carries damage and non-damage buffs alike, taken
                                // from a new clone of the owner's list.
                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);

                                _owner.SetSendBuffEvents(buffEvents);
                                List<ObjectBase> damagedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);

                                if (damagedObjects.Count > 0)
                                {
                                    if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                    {
                                        if (damagedObjects.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                            SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                    }
                                }

                                // Every Attack event is reported as handled, even with no hits;
                                // any other event returns false.
                                isSuccess = true;
                            }
                            break;
                    }
                }
                break;
        }

        return isSuccess;
    }
}
