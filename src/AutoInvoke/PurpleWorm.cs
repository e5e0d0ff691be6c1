/*
 * Spreads hits around the target nearest the owner. Every object found in a small circle around
 * that target is hit in order of distance, each with a stopped effect handed to a delayed effect
 * projectile. If every found object has been hit and the per-activation count is not used up, the
 * hit objects go back into the pool and hits repeat in the same order. The cooldown is reset and a
 * sound is played whenever the call gets past the nearest-object check, even if no projectile was
 * made.
 */
using OBTARIX;
using AutoInvoke;
using Proj;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class PurpleWorm : InvokePassive
    {
        public PurpleWorm(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(568085);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(568084);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(456000);
        }

        public override void Active(params object[] args)
        {
            List<ObjectBase> targetList = args[0] as List<ObjectBase>;
            if (null == targetList)
                return;

            if (targetList.Count == 0)
                return;

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, P2PAutoInvoke.Key.PurpleWorm, _Code, GameUtil.GetUniqueCodeList(targetList));
            #endregion


            ObjectBase nearObj = GameUtil.GetNearObject(targetList, _Owner.transform.position);
            if (nearObj == null)
                return;

            BuffEvent buffEvent = new BuffEvent();
            buffEvent._Owner = _Owner;
            buffEvent._BuffAreaType = BuffAreaType.Circle;
            buffEvent._BuffScope = 0.1f;
            buffEvent._BuffAngle = 360.0f;
            Vector3 nearObjPos = nearObj.transform.position;

            int debuffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_code");
            // The table's proj_spd value is passed to each ready state alongside the staggered
            // start delay.
            float delayPerCount = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "proj_spd");

            List<ObjectBase> buffTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, nearObjPos);

            // Holds targets already hit in the current pass, so each pass covers every found
            // object before any repeats.
            List<ObjectBase> duplicateTargets = new List<ObjectBase>();

            int count = 0;

            // One info object serves every projectile; only its _Effect is replaced for each
            // target.
            EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

            // Trace with two found objects, A nearer than B, and a limit of 5: A, B, refill, A, B,
            // refill, A. With nothing found, the first pass breaks immediately.
            while (count < _onceInvokeCount)
            {
                ObjectBase target = GameUtil.GetNearObject(buffTargets, nearObjPos);
                if (target == null)
                {
                    // Nothing left in the pool and nothing to recycle means the initial search
                    // found no objects.
                    if (duplicateTargets.Count == 0)
                        break;

                    buffTargets.AddRange(duplicateTargets);
                    duplicateTargets.Clear();
                    continue;
                }

                // Created on the target and stopped straight away; the ready state receives it
                // through projInfo.
                SimpleEffect powEffect = OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(568085, "AssetBundleCacheAutoDelete", target.transform);

                OBTARIX.SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(568085, powEffect.gameObject);
                powEffect.transform.position = target.transform.position;
                powEffect.Stop();
                OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(powEffect.GetHashCode());
                projInfo._Effect = powEffect;

                // 상태/목표 설정
                StateMachine<Constants.ObjectState, System.Object> sm = new StateMachine<Constants.ObjectState, System.Object>();
                sm.SetGlobalState(new EffectProjectileGlobalState());
                // The start delay grows by 0.05 seconds per hit; the fourth hit waits 0.15.
                sm.AddState(Constants.ObjectState.CommonStart, new PurpleRainReadyState(count * 0.05f, delayPerCount, target));
                sm.AddState(Constants.ObjectState.CommonEnd, new PurpleRainFinishState());

                Projectile proj = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile
                    (
                    0,
                    null,
                    target.transform.position,
                    projInfo,
                    sm,
                    target.transform
                    );

                proj.transform.parent = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

                duplicateTargets.Add(target);

                // Removing the hit target makes the next GetNearObject call pick the next closest
                // object.
                buffTargets.Remove(target);

                ++count;
            }



            _CurCoolTime = _coolTime;
            OBTARIX.SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(456000, 1.0f);
        }
    }
}
