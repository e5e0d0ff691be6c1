/*
 * Runs the party-play magma pit. While any hostile actor is near, it sends an Attack event to the
 * owner at most once per _atkTick. Each attack spawns an effect, plays a sound and distributes a
 * fresh clone of the owner's buffs. Hits on the hero in a Field scene are reported to the field
 * mission manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObdeniaMagmaPitPlayState : State<object>
{
    protected MagmaPit_Region006 _owner;
    protected SimpleParticle _particle = null;

    protected float _curTime = 0f;
    protected float _atkTick = 1f;

    public ObdeniaMagmaPitPlayState(ObjectBase owner)
    {
        _owner = owner as MagmaPit_Region006;
    }

    public override void Enter()
    {
        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1312, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    public override void Update()
    {
        if (_owner.IsStageComplete() == true) return;

        // The cooldown counts down only while it is positive, so it rests at or below 0 until
        // someone comes near. The first attack then fires on that same frame.
        if (_curTime > 0f)
        {
            _curTime -= Time.deltaTime;
        }

        // Searches a full 360-degree circle of radius _NotifySight around the owner for actors in
        // its hostile force group. If an actor steps in at t = 0 and stays, attacks fire at about
        // 0, 1 and 2 seconds.
        if (SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(_owner.transform.position, _owner._NotifySight, _owner._HostileForceGroup, 360f, null, 0.049999997f, 0f).Count > 0 &&
            _curTime <= 0f)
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
                                SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1313, "AssetBundleCacheAutoDelete", _owner.transform);
                                _owner._ObjectAudioController.PlaySound(454408, 1f, string.Empty, false);

                                // Each attack distributes a new clone of the owner's list.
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

                                // Handled for every Attack event, whether or not anything was hit.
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
