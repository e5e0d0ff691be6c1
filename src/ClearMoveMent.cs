/*
 * Stat buff on two speed stats whose change starts at the full _BuffValue and shrinks by an equal
 * step each tick, reaching zero when the total time is used up.
 */
using UnityEngine;

public class ClearMoveMent : StatChangeBuff
{
    public ClearMoveMent(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
        : base(buffEvent, receiver, firstStatType, secondStatType)
    {

    }

    public override void Apply()
    {
        // Skips base.Apply, so _ReceiveActor is never cached. The empty SignSet leaves _tickValue
        // to be computed below.
        if (IsDie())
        {
            return;
        }

        SignSet();

        _tickTime = _BuffTickTime;
        if(_BuffTickTime > 0)
        {
            _timeType = TimeType.Tick;
        }
        if (_BuffTotalTime == -10f)
        {
            _timeType = TimeType.NonTime;
        }
        _totalDeltaValue = _BuffValue;

        // The step spreads the value over the duration: value 10, total 5 s and tick 1 s give 2
        // per tick, so the applied change goes 10, 8, 6, 4, 2, 0.
        _tickValue = (_BuffTickTime * _BuffValue) / _BuffTotalTime;

        ApplyStat();
    }

    protected override void SignSet()
    {
    }

    protected override void SetTick()
    {
        UnapplyStat();
        _totalDeltaValue -= _tickValue;
        ApplyStat();
    }
}
