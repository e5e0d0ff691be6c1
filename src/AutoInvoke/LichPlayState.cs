/*
 * Drives a Lich shot while it flies. It moves the projectile along its forward at _Velocity and
 * ends it once it has travelled _LifeValue from where this state began, or when the shooting owner
 * is dead. Every _AttackTickTime it sends itself an Attack animation event. Handling that event
 * applies the buffs along the line between the child transforms named "from" and "to": first as
 * one zero-damage pass, then as a series of full passes stepped back along the path covered since
 * the last hit. _prevPosition links consecutive hits so fast movement leaves no gaps.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using System;
using Global;
using Mecro;
using AutoInvoke;

namespace AutoInvoke
{
    //! @class AutoInvoke.LichPlayState
    //! @brief 화살 실행 상태
    public class LichPlayState : BaseProjectileState
    {
        /// <summary>
        /// Seconds since the last Attack tick; reset in Enter and after each tick.
        /// </summary>
        protected float _atkElapsedTime = 0.0f;
        protected EffectProjectile _effectProjectile = null;
        /// <summary>
        /// Child transforms named "from" and "to", looked up on the first Attack and cached
        /// afterwards; they set the buff reach and the hit line.
        /// </summary>
        protected Transform _from = null;
        protected Transform _to = null;
        /// <summary>
        /// Position at the previous handled Attack; the sweep covers the gap between it and the
        /// current position.
        /// </summary>
        protected Vector3 _prevPosition = Vector3.zero;
        /// <summary>
        /// Where this state began, used to measure the distance flown against _LifeValue.
        /// </summary>
        protected Vector3 _startPosition = Vector3.zero;

        //! @fn LichPlayState()
        //! @brief 생성자
        public LichPlayState() : base()
        {
        }

        //! @fn LichPlayState(Projectile owner)
        //! @brief 생성자
        //! @param[in] owner. 이 상태의 실행 주체인 프로젝트
        public LichPlayState(Projectile owner) : base(owner)
        {
            // Null when the owner is not an EffectProjectile; Enter and Update depend on this
            // being set here or in SetOwner.
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);

            _effectProjectile = _owner as EffectProjectile;
        }

        //! @fn override void Enter()
        //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 한번 실행된다.
        public override void Enter()
        {
            base.Enter();

            _effectProjectile.transform.localScale = Vector3.one;
            _effectProjectile._Effect.Play();
            _atkElapsedTime = 0.0f;
            // Both positions start at the spawn point, so the first Attack sweeps only what was
            // covered since Enter.
            _startPosition = _effectProjectile.transform.position;
            _prevPosition = _effectProjectile.transform.position;
        }

        //! @fn override void Update()
        //! @brief 상태 머신의 상태가 갱신될 때 매번 실행된다.
        public override void Update()
        {
            if (_owner._ShootingOwner != null && _owner._ShootingOwner._IsDie)
            {
                // The rest of Update still runs in this frame after the state change is requested.
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
            }
            
            _atkElapsedTime += Time.deltaTime;

            // Example: with _AttackTickTime 0.2 at 60 frames per second a tick fires about every
            // 12 frames; with 0 it fires every frame.
            if (_atkElapsedTime >= _effectProjectile._AttackTickTime)
            {
                _atkElapsedTime = 0.0f;

                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
            }

            _effectProjectile.transform.position += _effectProjectile.transform.forward * _effectProjectile._Velocity * Time.deltaTime;

            // Straight-line distance from the start; with _Velocity 10 and _LifeValue 15 the shot
            // ends after about 1.5 seconds.
            float curMoveDistance = Vector3.Distance(_startPosition, _effectProjectile.transform.position);
            if (_effectProjectile._LifeValue <= curMoveDistance)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
            }
        }

        public override bool OnMessage(System.Object sender, BaseEvent evt)
        {
            bool isMessageProcess = false;
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animEvt = evt as AnimationEvent;
                        switch (animEvt._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    // The lookup runs again on later Attacks while a transform is
                                    // still missing; until both are found the event is left
                                    // unhandled.
                                    if (_from == null)
                                    {
                                        _from = GameUtil.FindTransformByName(_owner.transform, "from");
                                    }

                                    if (_to == null)
                                    {
                                        _to = GameUtil.FindTransformByName(_owner.transform, "to");
                                    }

                                    if (_from != null && _to != null)
                                    {
                                        for (int i = 0; i < _owner._Buffs.Count; ++i)
                                        {
                                            // Reach is written on the owner's buffs before they
                                            // are cloned below.
                                            _owner._Buffs[i]._BuffReach = Vector3.Distance(_from.position, _to.position);
                                        }

                                        List<BuffEvent> clonedBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                                        for (int i = 0; i < clonedBuffs.Count; ++i)
                                        {
                                            if(clonedBuffs[i] is DamageEvent){
                                                DamageEvent damageEvent = clonedBuffs[i] as DamageEvent;
                                                // This first pass distributes along the hit line
                                                // with every DamageEvent value set to zero.
                                                damageEvent._BuffValue = 0;
                                            }
                                        }

                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffs, _from.position, (_to.position - _from.position).normalized);

                                        // Sweeps only when the shot moved at least 0.01 since the
                                        // last handled Attack. Each step shifts the "from" point
                                        // back along forward by another 0.003; for a gap of 0.03
                                        // the loop runs about ten times, each time with a fresh
                                        // clone of the full buffs.
                                        if (Vector3.Distance(_effectProjectile.transform.position, _prevPosition) >= 0.01f)
                                        {
                                            float distance = Vector3.Distance(_effectProjectile.transform.position, _prevPosition);
                                            float moveValue = 0.0f;
                                            float moveDistance = 0.003f;
                                            while (moveValue < distance)
                                            {
                                                moveValue += moveDistance;

                                                List<BuffEvent> effectiveBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(effectiveBuffs, _from.position - (_effectProjectile.transform.forward * moveValue), (_to.position - _from.position).normalized);
                                            }
                                        }

                                        // Updated only on a handled Attack, so unhandled ticks
                                        // widen the next sweep.
                                        _prevPosition = _effectProjectile.transform.position;
                                        isMessageProcess = true;
                                    }
                                    break;
                                }

                            default:
                                break;
                        }
                        break;
                    }

                default:
                    break;
            }

            // True only when the Attack was applied; nothing is forwarded to a base handler.
            return isMessageProcess;
        }
    }
}
