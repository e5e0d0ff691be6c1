/*
 * Plays the archer's knockback attack on a networked puppet. Enter records the start position
 * before the base state runs and caches the right-hand bone. A spawn cue creates the attack
 * effect, and the attack cue throws bombs from the right hand to points the archer computes from
 * how far it has moved since Enter. Events not handled here go to the base state, and Leave
 * removes the attack effect after the base leave.
 */
using System.Collections.Generic;
using UnityEngine;

public class P2PPuppetArcherKnockBackAttackState : P2PPuppetPlayerKnockBackAttackState
{
    protected SimpleEffect _attackEffect;
    protected Transform _rightHandTrans;

    public P2PPuppetArcherKnockBackAttackState(P2PPuppetStateHandler handler) : base(handler)
    {

    }

    public override void Enter()
    {
        // Recorded first so the distance covered during the attack can be measured from here.
        _startPos = _handler._Owner.transform.position;

        base.Enter();

        if (null == _rightHandTrans)
            _rightHandTrans = GameUtil.FindTransformByName(_handler._Owner.transform, "weapon_r");
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt == null)
            return false;

        bool isDelegatedHandle = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:

                AnimationEvent aniEvt = evt as AnimationEvent;

                switch (aniEvt._AniEventType)
                {
                    case AnimationEventType.SpawnEffect:
                        switch (aniEvt._KeyName.ToLower())
                        {
                            // Only this lower-cased key creates the effect and counts as handled.
                            case "knockbackatkeffect":
                                _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                                    _handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()),
                                    "AssetBundleCacheAutoDelete",
                                    _handler._Owner.transform);
                                isDelegatedHandle = true;
                                break;
                        }
                        break;

                    case AnimationEventType.Attack:
                        if (null == _rightHandTrans)
                            _rightHandTrans = GameUtil.FindTransformByName(_handler._Owner.transform, "weapon_r");

                        // The distance moved since Enter is clamped to 0.02 through 0.049999997,
                        // e.g. 0.01 becomes 0.02 and 0.1 becomes 0.049999997, and SetKnockBackPos
                        // fills matching position and speed lists.
                        List<Vector3> bombPosList = new List<Vector3>();
                        List<float> bombSpeedList = new List<float>();
                        (_handler._Owner as ArcherBase).SetKnockBackPos(Mathf.Clamp(Vector3.Distance(_startPos, _handler._Owner.transform.position), 0.02f, 0.049999997f), bombPosList, bombSpeedList);

                        // One bomb per position, each flying from the right hand to its point at
                        // the speed with the same index.
                        for (int i = 0; i < bombPosList.Count; ++i)
                        {
                            Vector3[] paths = new Vector3[2];
                            paths[0] = _rightHandTrans.position;
                            paths[1] = bombPosList[i];

                            MakeBomb(paths, bombSpeedList[i]);
                        }
                        break;
                }
                break;
        }

        // The attack cue is never marked handled, so it also reaches the base handler.
        if (false == isDelegatedHandle)
            return base.OnMessage(senderObj, evt);

        return isDelegatedHandle;
    }

    protected void MakeBomb(Vector3[] paths, float speed)
    {
        // Projectile info is built from the owner's knockback attack buffs.
        Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_handler._Owner, _handler._Owner._KnockBackAttackBuffs);
        
        StateMachine<Constants.ObjectState, System.Object> thunderFSM = new StateMachine<Constants.ObjectState, System.Object>();
        ProjectileReadyState initState = new ProjectileReadyState();
        initState.SetActionValue(0.0f);
        thunderFSM.AddState(Constants.ObjectState.CommonStart, initState);

        ArcherKnockBackAttackProjectileMoveState moveState = new ArcherKnockBackAttackProjectileMoveState();
        int attackEffectPathKey = _handler._Owner.GetEffectPathKey("bomb_effect_lv2");
        int bombEffectPathKey = _handler._Owner.GetEffectPathKey("knockbackatkeffectpoison");
        // The move state gets the two-point path, both effect keys, the owner's scale and attack
        // speed, and this bomb's speed.
        moveState.SetActionValue(paths, attackEffectPathKey, _handler._Owner._Scale, _handler._Owner._AtkSpeed, speed, bombEffectPathKey);
        thunderFSM.AddState(Constants.ObjectState.CommonMove, moveState);

        thunderFSM.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

        SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_handler._Owner.GetEffectPathKey("knockbackattack"), "AssetBundleCacheAutoDelete", _rightHandTrans.position, projInfo, thunderFSM);
    }

    public override void Leave()
    {
        base.Leave();

        // The attack effect is deleted on leave whether or not the attack cue fired.
        if (null != _attackEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}
