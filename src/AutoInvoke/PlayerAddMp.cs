/*
 * Restores mana to the owning player when a buff made from this passive's own code hits targets.
 * The amount per target is fixed at construction: a flat value for recovery type 1, or for type 2
 * a percentage of the player's max MP at that moment, so 5 of 200 MP gives 10. Active adds that
 * amount once per target up to _onceInvokeCount and truncates the sum to an int.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class PlayerAddMp : InvokePassive
    {
        private Player _player;
        private float _addMpValue;

        public PlayerAddMp(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            if (owner == null)
            {
                Debug.LogError("owner is null");
                return;
            }

            _player = owner as Player;
            if (_player == null)
            {
                Debug.LogError("player is null");
                return;
            }

            int recoveryType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "recovery_type");
            float recoveryValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "recovery_value");
            // Any other recovery type leaves _addMpValue at 0. Later changes to max MP are not
            // reflected.
            if (recoveryType == 1)
                _addMpValue = recoveryValue;
            else if (recoveryType == 2)
                _addMpValue = _player._MaxMp * (recoveryValue * 0.01f);
        }

        public override void Active(params object[] args)
        {
            if (_player == null)
                return;

            BuffEvent evt = args[1] as BuffEvent;
            if (evt == null)
            {
                Debug.LogError("evt is null");
                return;
            }

            // Only events produced from this passive's code count. Other buffs return without
            // touching the cooldown.
            if (evt._MakeBaseCode != _Code)
                return;

            List<ObjectBase> objs = args[0] as List<ObjectBase>;
            if (objs == null)
            {
                Debug.LogError("objs is null");
                return;
            }

            if (objs.Count <= 0)
                return;

            float totalAddMp = 0.0f;
            // With 7.5 per target, three targets and a limit of 2, the sum is 15. One target gives
            // 7.5, which truncates to 7.
            for (int i = 0; i < objs.Count && i < _onceInvokeCount; i++)
                totalAddMp += _addMpValue;

            _player.AddMp((int)totalAddMp, true);
            _CurCoolTime = _coolTime;
        }
    }
}
