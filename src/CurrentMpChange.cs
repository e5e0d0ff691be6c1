/*
 * Changes MP: Apply adds the amount once right away, and each later tick from
 * StatChangeBuff.ManualUpdate adds it again through the overridden SetTick. Both stat types are
 * None, so the inherited stat bookkeeping changes no stat.
 */
using UnityEngine;

public class CurrentMpChange : StatChangeBuff
{
    public CurrentMpChange(BuffEvent buffEvent, ObjectBase receivere) :
                   base(buffEvent, receivere, ObjectStatusType.None, ObjectStatusType.None)
    {

    }

    public override void Apply()
    {
        base.Apply();

        if (IsDie())
        {
            return;
        }

        switch (_BuffVauleType)
        {
            case BuffValueType.None:
            case BuffValueType.Constant:
                _TargetStatValueType = Constants.ObjectStatValueType.Constant;
                break;
            case BuffValueType.Percent:
                _TargetStatValueType = Constants.ObjectStatValueType.Percent;
                break;
        }

        // Replaces the signed value from SignSet with the raw value, so a negative _BuffValue is
        // what lowers MP.
        _tickValue = _BuffValue;
        _tickTime = _BuffTickTime;
        SetTick();
    }

    protected void AddMp(float delta)
    {
        if (_ReceiveActor == null)
        {
            return;
        }

        // Percent values are fractions of max MP: 0.2 with a max of 500 gives 100. Other value
        // types count as flat amounts, and the int cast truncates.
        if (_TargetStatValueType == Constants.ObjectStatValueType.Percent)
        {
            delta = _ReceiveActor._MaxMp * delta;
        }

        _ReceiveActor.AddMp((int)delta, true);
    }

    protected override void SetTick()
    {
        AddMp(_tickValue);
    }
}
