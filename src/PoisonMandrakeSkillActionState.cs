/*
 * Skill 1 state that pushes the owner forward at one and a half times walk speed on every frame
 * after the start delay. It spawns a tooth particle on the mesh when the animation asks for one.
 * Leave stops both movement controllers, and other messages go to the base skill state.
 */
using System;
using Constants;
using UnityEngine;
using OBTARIX;

public class PoisonMandrakeSkillActionState : MonsterSkillStateBase
{
    public PoisonMandrakeSkillActionState(MonsterRootBase owner) 
        : base(owner) {}
    
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void Update()
    {
        base.Update();

        // While the base start delay runs the owner stays put; after it, the push continues until
        // the state is left.
        if(_checkStartDelay)
            return;

        _owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 1.5f * Time.deltaTime);
    }

    public override void Leave()
    {
        base.Leave();
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var wasMsg = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                        {
                            string animationKey = aniEvt._KeyName;
                            if (animationKey != null)
                            {
                                switch (animationKey)
                                {
                                    case "tooth":
                                        {
                                            // Attached to the mesh object. The local z is forced
                                            // to 0.005, while x and y keep the values the particle
                                            // spawned with.
                                            var particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
                                            particle.transform.localPosition = new Vector3(particle.transform.localPosition.x, particle.transform.localPosition.y, 0.005f);
                                            wasMsg = true;
                                        }
                                        break;
                                }
                            }

                            break;
                        }

                    }
                    break;
                }
        }

        if (wasMsg)
            return true;

        // Only the tooth key is marked handled; every other event reaches the base skill state.
        return base.OnMessage(senderObj, evt);
    }
}
