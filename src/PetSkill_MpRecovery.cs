/*
 * Pet skill MP restore, computed once in Apply from the event values and the sender's object code,
 * then added immediately and again on each tick.
 */
using UnityEngine;
using System;

public class PetSkill_MpRecovery : StatChangeBuff
{
    public PetSkill_MpRecovery(BuffEvent buffEvent, ObjectBase receivere) :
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
        // Takes the ninth character of the sender's code as a number; a shorter code or a
        // non-digit throws.
        int mathExponent = Convert.ToInt32(_Sender._ObjectCode.ToString().Substring(8, 1));

        // Example: value 50, value2 5, digit 3, value3 2, target max MP 400 and formula 0.1 give
        // 50 + 10^2 + 40 = 190.
        _tickValue = _BuffValue + Mathf.Pow(_BuffValue2 * (mathExponent - 1), _BuffValue3) + (_Target._MaxMp * _FomulaValue);

        _tickTime = _BuffTickTime;
        SetTick();
    }

    protected void AddMp(float delta)
    {
        if (_ReceiveActor)
        {
            _ReceiveActor.AddMp((int)delta, true);
        }
    }

    protected override void SetTick()
    {
        AddMp(_tickValue);
    }
}
