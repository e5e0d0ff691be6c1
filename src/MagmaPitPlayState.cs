/*
 * Runs the magma pit as a single state. Entering it spawns a particle effect on the pit. While the
 * stage is not complete and any hostile actor is within the pit's notify sight, the pit sends
 * itself an Attack event at most once per second. Each Attack spawns a hit effect nudged toward
 * the camera, plays the pit's sound and applies the owner's cloned buffs. It also reports trap
 * mission progress when the hero is hit in a field scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;

public class MagmaPitPlayState : State<object>
{
    protected MagmaPit_Region006 _owner;
    protected SimpleParticle _particle;
    /// <summary>
    /// Seconds left before the next Attack may fire; it starts at 0, so the first actor found in
    /// range triggers an Attack at once.
    /// </summary>
    protected float _curTime = 0;
    protected float _atkTick = 1.0f;

    public MagmaPitPlayState(ObjectBase owner)
    {
        // The owner is cast with as, so any other object type leaves _owner null.
        _owner = owner as MagmaPit_Region006;
    }

    public override void Enter()
    { 
        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1312, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    public override void Update()
    {
        // Once the stage is complete, the timer stops and no more Attack events are sent.
        if (_owner.IsStageComplete())
            return;

        // The timer keeps running while no actor is present, so an actor who enters after a quiet
        // second is hit on that same frame.
        if (_curTime > 0f)
            _curTime -= Time.deltaTime;

        List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(_owner.transform.position, _owner._NotifySight, _owner._HostileForceGroup);

        // With _atkTick at 1.0 and an actor standing in range, Attack events go out about once per
        // second.
        if (actors.Count > 0 && _curTime <= 0f)
        {
            _curTime = _atkTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
        }
    }

    /// <summary>
    /// Handles only the Attack animation event and returns true after it; any other event returns
    /// false.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isClear = false;
        CommonEventType eventType = evt._commonEventType;

        switch (eventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvt = evt as AnimationEvent;

                    switch (animationEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {

                                SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(1313, "AssetBundleCacheAutoDelete", _owner.transform);
                                //카메라를 약간 이동 이펙트
                                if (simpleEffect != null)
                                {
                                    Vector3 dir = (SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.position - simpleEffect._RootObject.transform.position).normalized;
                                    // Shifts the effect 0.5 × 0.01 = 0.005 units along the
                                    // direction toward the main camera.
                                    simpleEffect._RootObject.transform.position += dir * 0.5f * 0.01f;
                                }

                                _owner._ObjectAudioController.PlaySound(454408);

                                System.Collections.Generic.List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
                                _owner.SetSendBuffEvents(buffEvents);

                                // AutoDistributionBuffs chooses and returns the targets, and that
                                // list drives the hero mission check below.
                                List<ObjectBase> objList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
                                if (objList.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                {
                                    if (objList.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                    {
                                        SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                    }
                                }

                                return true;
                            }
                    }
                }
                break;
        }
        return isClear;
    }
}
