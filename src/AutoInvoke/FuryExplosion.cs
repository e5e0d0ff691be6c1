/*
 * While the owning player is in fever, bursts an effect and a fresh copy of the invoke buffs at
 * each passed object's position, up to _onceInvokeCount objects. Owners that are not players, and
 * players not in fever, skip everything, including the network message and the cooldown reset.
 */
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class FuryExplosion : InvokePassive
    {
        private Player _player;

        public FuryExplosion(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            // Null when the owner is not a Player, which turns Active into a no-op.
            _player = owner as Player;
        }

        public override void Active(params object[] args)
        {
            if (_player == null)
                return;

            if (!_player._Isfever)
                return;

            List<ObjectBase> objs = args[0] as List<ObjectBase>;
            if (objs == null)
                return;

            if (objs.Count == 0)
                return;

            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, Key.FuryExplosion, _Code, GameUtil.GetUniqueCodeList(objs));

            int count = 0;
            int feverEffectKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FeverHit);
                
            // Each object gets its own buff clone, distributed at that object's position. With
            // _onceInvokeCount 2 and five objects, only the first two are hit. The count is
            // checked after the work, so a non-empty list always gets at least one burst, even
            // when the limit is 0.
            for (int i = 0; i < objs.Count; i++)
            {
                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(feverEffectKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, objs[i].transform.position);
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.2f);

                List<BuffEvent> buffList = GameUtil.CloneBuffList(_buffEvents);
                _Owner.SetSendBuffEvents(buffList);
                SetBuffEvents(buffList);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList, objs[i].transform.position, null);

                count += 1;
                if (count >= _onceInvokeCount)
                    break;
            }

            _CurCoolTime = _coolTime;
        }
    }
}
