/*
 * Restores HP: Apply adds the amount once right away, and each later tick from
 * StatChangeBuff.ManualUpdate adds it again through the overridden SetTick. Both stat types are
 * None, so the inherited stat bookkeeping changes no stat.
 */
using UnityEngine;

public class CurrentHpUp : StatChangeBuff
{
    public CurrentHpUp(BuffEvent buffEvent, ObjectBase receiver)
        : base(buffEvent, receiver, ObjectStatusType.None, ObjectStatusType.None)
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

        // Replaces the signed value that SignSet produced in base.Apply with the raw value.
        _tickValue = _BuffValue;
        _tickTime = _BuffTickTime;
        SetTick();
    }

    protected void AddHp(float delta)
    {
        if (_ReceiveActor == null)
        {
            return;
        }

        // Percent values are fractions of max HP: 0.1 with a max of 2000 adds 200. Any other value
        // type is used as a flat amount, and the int cast truncates.
        if (_TargetStatValueType == Constants.ObjectStatValueType.Percent)
        {
            delta = _ReceiveActor._MaxHp * delta;
        }
        _ReceiveActor.AddHp((int)delta, false);
    }

    protected override void SetTick()
    {
        AddHp(_tickValue);
    }
}
