/*
 * Base class for passives triggered through Active. The InvokePassive constructor reads the
 * trigger rate, cooldown, per-trigger target limit and buff list for code from the data table, and
 * marks each buff as an invoke source. ManualUpdate counts the cooldown down each frame, and the
 * subclasses shown set _CurCoolTime back to _coolTime after a successful trigger.
 */
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class InvokePassive : Passive
    {
        protected List<BuffEvent> _buffEvents;
        protected int _onceInvokeCount;

        protected float _coolTime = 1.0f;

        /// <summary>
        /// Always reports active, regardless of the cooldown.
        /// </summary>
        public override bool _IsActive
        {
            get
            {
                return true;
            }
        }

        public float _ActiveProbability
        {
            get;
            protected set;
        }

        public float _CurCoolTime
        {
            get;
            protected set;
        }

        public ProcessType _ProcessType
        {
            get;
            protected set;
        }

        public ResultType _ResultType
        {
            get;
            protected set;
        }

        public InvokePassive(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id)
        {
            int buff_code = code;
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "buff1_code"))
                buff_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff1_code");

            // All four values come from the same data row as code, read once at construction.
            _ActiveProbability = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "option_rate");
            _CurCoolTime = 0.0f;
            _coolTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "cooltime_value");
            _onceInvokeCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "sametime");
            _buffEvents = GameUtil.GetBuffs(code, _Owner);
            _ProcessType = processType;

            for (int i = 0; i < _buffEvents.Count; i++)
                _buffEvents[i]._SourceType = BuffSourceType.Invoke;
        }

        public override void ManualUpdate()
        {
            // Counts down only while positive, so the value can end slightly below zero: 0.01 left
            // and a 0.016-second frame give -0.006.
            if (_CurCoolTime > 0.0f)
                _CurCoolTime -= Time.deltaTime;
        }

        public override void Active(params object[] args)
        {
        }

        /// <summary>
        /// Used on fresh clones before distribution, so every distributed copy carries the invoke
        /// source type.
        /// </summary>
        protected void SetBuffEvents(List<BuffEvent> buffEvts)
        {
            for (int i = 0; i < buffEvts.Count; i++)
                buffEvts[i]._SourceType = BuffSourceType.Invoke;
        }
    }
}
