/*
 * Runs the party-play big magma puddle. Enter starts a looping sound and the puddle effect. Update
 * sends an Attack event every 0.1 s until the stage is complete, with no check for nearby actors.
 * Each attack distributes a fresh clone of all the owner's buffs. A hit on the hero in a Field
 * scene is reported as trap mission progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObdeniaMagmaPuddleBigPlayState : State<object>
{
    protected MagmaPuddleBig_Region006 _owner;
    protected SimpleParticle _particle = null;

    protected float _curTime = 0f;
    protected float _atkTick = 0.1f;

    public ObdeniaMagmaPuddleBigPlayState(ObjectBase owner)
    {
        _owner = owner as MagmaPuddleBig_Region006;
    }

    public override void Enter()
    {
        // The sound loops; MagmaPuddleBig_Region006.Destroy stops all sounds on this controller.
        _owner._ObjectAudioController.PlaySound(454409, 1f, string.Empty, true);
        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1315, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    public override void Update()
    {
        if (_owner.IsStageComplete() == true) return;

        // _curTime starts at 0, so the first Update attacks at once. After that there is at most
        // one attack per 0.1 s, about every 6 frames at 60 fps.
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
                                // Damage and other buffs go out together on the same tick, cloned
                                // anew each time.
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

                                // Returns true for each Attack event, hit or not; every other
                                // event returns false.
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
