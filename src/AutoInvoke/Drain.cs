/*
 * Drains HP from targets into the passive's owner. For each target, up to the per-activation
 * limit, it spawns a slow heal ball at the target's mid-height and immediately adds a computed
 * amount of HP to the owner. CalcReduceHpDrain scales the amount per target with the owner's max
 * HP and caps the total. Each ball's states are given the passive's owner as their target. A ball
 * rises in place for one second, then flies toward the owner and ends on its first attack tick, or
 * ends at once if the owner is missing or dead. The HP gain does not wait for a ball to arrive.
 */
using OBTARIX;
using AutoInvoke;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using P2PAutoInvoke;
using Proj;

namespace AutoInvoke
{
    public class Drain : InvokePassive
    {
        public Drain(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            // Registers both assets this passive uses: the ball projectile created in Active and
            // the sound the ready state plays.
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567885);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(455501);
        }

        /// <summary>
        /// args[0] must be a List&lt;ObjectBase&gt;. A null or empty list returns before the
        /// activation message is sent.
        /// </summary>
        public override void Active(params object[] args)
        {
            List<ObjectBase> targetList = args[0] as List<ObjectBase>;
            if (null == targetList)
                return;

            if (targetList.Count == 0)
                return;

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, P2PAutoInvoke.Key.Drain, _Code, GameUtil.GetUniqueCodeList(targetList));
            #endregion

            int count = 0;
            // The heal amount is computed once, for the number of targets that will actually be
            // drained, min(count, _onceInvokeCount), so the cap is spread across exactly those.
            float effectHPValue = CalcReduceHpDrain(targetList.Count > _onceInvokeCount ? _onceInvokeCount : targetList.Count);

            for (int i = 0; i < targetList.Count; ++i)
            {
                // 발사체 정보 생성
                Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_Owner, _buffEvents);
                // Halves the default projectile speed, which the move state uses when homing.
                projInfo._Velocity = projInfo._Velocity * 0.5f;

                // The spawn point is the target's position raised by half its height along the
                // target's own up axis.
                Vector3 mapPos = targetList[i].transform.position + (targetList[i].transform.up * (targetList[i]._Height * 0.5f));

                // 상태/목표 설정
                StateMachine<Constants.ObjectState, System.Object> sm = new StateMachine<Constants.ObjectState, System.Object>();
                // _Owner is an ObjectBase, so these constructors bind to the ObjectBase overloads.
                // The ball's target is therefore the passive's owner, not the drained object.
                sm.AddState(Constants.ObjectState.CommonStart, new SoulSteelHealBallReadyState(_Owner));
                sm.AddState(Constants.ObjectState.CommonMove, new SoulSteelHealBallMoveState(_Owner));
                sm.AddState(Constants.ObjectState.CommonEnd, new SoulSteelHealBallFinishState());

                Projectile proj = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile
                    (
                    567885,
                    null,
                    mapPos,
                    projInfo,
                    sm
                    );

                // HP is added here, as each ball is spawned, not when the ball reaches the owner.
                DrainHP(effectHPValue);

                // The counter is checked after the work is done, so exactly _onceInvokeCount balls
                // are spawned when enough targets exist.
                ++count;
                if (count >= _onceInvokeCount)
                    break;

            }

            _CurCoolTime = _coolTime;
        }

        /// <summary>
        /// buff2_value is the per-target percentage of the owner's max HP and buff2_formula the
        /// percentage cap on the total. With MaxHp 1000, value 5, formula 12 and 3 targets, each is
        /// worth 50 for 150 in total; that exceeds the 120 cap, so each gets Ceil(120 / 3) = 40.
        /// With 2 targets the 100 total fits and each gets 50.
        /// </summary>
        protected float CalcReduceHpDrain(int targetCount)
        {
            int buff1_code = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_code");
            // Read through float and then cast to int, so a fractional percentage is truncated;
            // 5.7 becomes 5.
            int buff2_value = (int)(float)OBTARIX.SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff2_value");
            float buff2_formula = (float)OBTARIX.SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff2_formula");


            float drainLimitTotalValue = _Owner._MaxHp * buff2_formula * 0.01f;
            float effectHpValue = _Owner._MaxHp * buff2_value * 0.01f;
            float effectDrainTotalValue = effectHpValue * targetCount;

            if (effectDrainTotalValue > drainLimitTotalValue)
            {
                return Mathf.Ceil(drainLimitTotalValue / targetCount);
            }

            return Mathf.Ceil(effectDrainTotalValue / targetCount);
        }

        protected void DrainHP(float drainValue)
        {
            // Values from CalcReduceHpDrain are already rounded up to whole numbers before this
            // cast.
            _Owner.AddHp((int)drainValue);
        }

        #region Soul Steel Heal Ball State
        /// <summary>
        /// Rise phase. Ends the ball at once when its target is null or dead; otherwise plays the
        /// launch sound and drifts the ball upward for _moveReadyTime seconds before switching to
        /// the move state.
        /// </summary>
        public class SoulSteelHealBallReadyState : ProjectileReadyState
        {
            private Vector3 _destPos;
            private ObjectBase _target;
            private float _moveReadyTime = 1.0f;

            public SoulSteelHealBallReadyState()
            {

            }

            public SoulSteelHealBallReadyState(Projectile owner)
                : base(owner)
            {
            }

            public SoulSteelHealBallReadyState(ObjectBase target)
            {
                _target = target;
            }

            public override void Enter()
            {
                // 타겟이 유효한지 체크
                if (_target != null)
                {
                    if (_target._IsDie)
                    {
                        _owner.ChangeState(Constants.ObjectState.CommonEnd);
                        return;
                    }
                }    // 타겟이 없으면(Invalid) 종료
                else
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    return;
                }

                base.Enter();

                OBTARIX.SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(455501, 1.0f);
            }

            public override void Update()
            {
                _owner._PrevPosition = _owner.transform.position;
                // Moves along the ball's own up axis at 0.02 units per second and adds each step
                // to its travelled length.
                _owner.transform.position += _owner.transform.up * 0.02f * Time.deltaTime;
                _owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));

                _moveReadyTime -= Time.deltaTime;
                if (_moveReadyTime <= 0.0f)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonMove);
                }
            }
        }

        /// <summary>
        /// Homing phase: each frame steers straight at the target's current position at the ball's
        /// _Velocity. Enter ends the ball if the target is null or dead, which guards Update's use
        /// of _target.
        /// </summary>
        public class SoulSteelHealBallMoveState : ProjectileMoveState
        {
            private ObjectBase _target;

            public SoulSteelHealBallMoveState()
            {
            }

            public SoulSteelHealBallMoveState(Projectile owner)
                : base(owner)
            {

            }

            public SoulSteelHealBallMoveState(ObjectBase target)
            {
                _target = target;
            }

            public override void Enter()
            {
                // 타겟이 유효한지 체크
                if (_target != null)
                {
                    if (_target._IsDie)
                    {
                        _owner.ChangeState(Constants.ObjectState.CommonEnd);
                        return;
                    }
                }    // 타겟이 없으면(Invalid) 종료
                else
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    return;
                }

                base.Enter();
            }

            public override void Update()
            {
                _owner._PrevPosition = _owner.transform.position;
                Vector3 DestPos = _target.transform.position - _owner.transform.position;
                _owner.transform.position += DestPos.normalized * _owner._Velocity * Time.deltaTime;

                Vector3 prevPos = _owner._PrevPosition;
                // Travelled length is measured on the horizontal plane, so the vertical part of
                // each step is ignored.
                prevPos.y = 0.0f;

                Vector3 curPos = _owner.transform.position;
                curPos.y = 0.0f;

                _owner.AddTotalMoveLength(Vector3.Distance(prevPos, curPos));

                // 틱이 0보다 크면 틱 감소
                if (_owner._CurAttackTickTime > 0.0f)
                {
                    // The tick timer counts down while positive. Once it is at or below zero
                    // CrashProcess runs, and because it always returns true here, that first tick
                    // ends the flight.
                    _owner._CurAttackTickTime -= Time.deltaTime;
                }

                // 공격(틱)이 가능하면
                if (_owner._CurAttackTickTime <= 0.0f)
                {
                    // 실행이 끝나면 종료 상태로 전이
                    if (CrashProcess())
                    {
                        _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    }
                    else
                    {
                        CollisionEffect(_owner._AttackEffectPathKey);

                        // 캐릭터 입장에서는 여러번 맞는 타격으로 보일수 있게 틱간격을 셋팅후 캐릭터를 다시 타격할 수 있게 데이터 클리어
                        _owner._CurAttackTickTime = _owner._AttackTickTime;
                        _owner._AttackActorSeqs.Clear();
                    }
                }
            }

            /// <summary>
            /// Returning true makes Update switch to CommonEnd at the first tick.
            /// </summary>
            protected override bool CrashProcess()
            {
                // 항상 완료 처리
                return true;
            }
        }

        public class SoulSteelHealBallFinishState : ProjectileFinishState
        {
            public SoulSteelHealBallFinishState()
            {
            }

            public SoulSteelHealBallFinishState(Projectile owner)
                : base(owner)
            {
            }

            public SoulSteelHealBallFinishState(int attackIdx)
            {

            }
        }
        #endregion
    }
}
