/*
 * Spawns a three-way spread of effect projectiles when the passive fires. Active checks its
 * arguments and uses the first object of the target list as the spawn point. For each of three
 * shots it builds projectile info, detaches a newly created effect from EffectManager so the
 * projectile carries it, and wires a state machine with LichReadyState, LichPlayState and
 * LichFinishState. All three shots share that position but face the owner's forward turned by 0,
 * 120 and 240 degrees. The constructor registers the effect and sound codes that Active uses
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

using AutoInvoke;
using Proj;
using P2PAutoInvoke;
using Global;
using Constants;
using OBTARIX;
using Network;
using NetProxy;
using RenewalCommon;

//! @namespace AutoInvoke
namespace AutoInvoke
{
    //! @class AutoInvoke.Lich
    //! @brief 발사체 구현
    public class Lich : InvokePassive
    {
        /// <summary>
        /// Asset code used as the effect ID for each shot and registered as a shared combat asset
        /// in the constructor.
        /// </summary>
        public const int _EffectPahtKey = 568095;

        public Lich(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            // Registers both codes as shared combat assets up front; the second is the sound
            // Active plays at its end.
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(_EffectPahtKey);
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(457620);
        }

        public override void Active(params object[] args)
        {
            if (args == null)
            {
                Debug.LogError("args is null");
                return;
            }

            if (args.Length < 1)
            {
                Debug.LogError("args.Length < 1");
                return;
            }

            // A first argument that is not a list becomes null through the as-cast and ends the
            // call quietly, as does an empty list.
            List<ObjectBase> targets = args[0] as List<ObjectBase>;

            if (targets == null)
                return;

            if (targets.Count < 1)
                return;

            ObjectBase target = targets[0];
            if (target == null)
                return;

            // One pass per shot; the switch below picks the heading for i = 0, 1 and 2.
            for (int i = 0; i < 3; ++i)
            {
                //! @var proj
                //! @brief 최종적으로 생성할 프로젝트의 정보
                Proj.EffectProjectileInfo proj = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

                //! @var effect
                //! @brief 이펙트 아이디
                int effectID = _EffectPahtKey;
                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectID, "AssetBundleCacheAutoDelete", _Owner.transform, null);
                effect.Stop();
                // The effect is stopped and taken out of EffectManager before it is stored in the
                // info; EffectProjectile.Initialize then reparents it under the projectile.
                SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
                proj._Effect = effect;

                // The first buff's tick time becomes the projectile's attack interval and is then
                // zeroed on that buff, so the info needs at least one buff here.
                proj._AttackTickTime = proj._Buffs[0]._BuffTickTime;
                proj._Buffs[0]._BuffTickTime = 0.0f;

                for (int j = 0; j < proj._Buffs.Count; ++j)
                {
                    proj._Buffs[j]._BuffAreaType = BuffAreaType.Rectangle;
                }

                StateMachine<ObjectState, System.Object> stateMachine = new StateMachine<Constants.ObjectState, System.Object>();
                stateMachine.SetGlobalState(new EffectProjectileGlobalState());
                stateMachine.AddState(Constants.ObjectState.CommonStart, new LichReadyState());
                stateMachine.AddState(Constants.ObjectState.CommonMove, new LichPlayState());
                stateMachine.AddState(Constants.ObjectState.CommonEnd, new LichFinishState());

                Vector3 targetDirection = Vector3.zero;

                switch (i)
                {
                    case 0:
                        targetDirection = _Owner.transform.forward;
                        break;
                    case 1:
                        // Owner rotation times a 120-degree yaw turns local forward into a world
                        // heading; for an owner facing +Z this gives about (0.87, 0, -0.5).
                        targetDirection = _Owner.transform.rotation * Quaternion.Euler(new Vector3(0, 120f, 0)) * Vector3.forward;
                        break;
                    case 2:
                        targetDirection = _Owner.transform.rotation * Quaternion.Euler(new Vector3(0, 240f, 0)) * Vector3.forward;
                        break;
                }

                Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, target.transform.position, proj, stateMachine, _Owner.transform, true);
                // Reparented under the ObjectManager object, then turned to its heading;
                // LichPlayState moves the shot along this forward.
                projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                projectile.transform.forward = targetDirection;
            }

            // Restarts the cooldown once all three shots exist.
            _CurCoolTime = _coolTime;

            SingletonGameObjectBase<SoundManager>.Instance.Play(457620);
        }
    }
}
