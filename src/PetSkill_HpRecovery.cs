/*
 * Pet skill heal whose amount is computed once in Apply from the event values and the sender's
 * object code, then added immediately and again on each tick.
 */
using UnityEngine;
using System;

public class PetSkill_HpRecovery : StatChangeBuff
{
    public PetSkill_HpRecovery(BuffEvent buffEvent, ObjectBase receiver)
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
        // Reads the ninth character of the sender's code as a number; a shorter code or a
        // non-digit throws.
        int mathExponent = Convert.ToInt32(_Sender._ObjectCode.ToString().Substring(8, 1));

        // Example: value 100, value2 10, digit 3, value3 2, target max HP 1000 and formula 0.05
        // give 100 + 20^2 + 50 = 550.
        _tickValue = _BuffValue + Mathf.Pow(_BuffValue2 * (mathExponent - 1), _BuffValue3) + (_Target._MaxHp * _FomulaValue);
        _tickTime = _BuffTickTime;
        SetTick();
    }

    protected void AddHp(float delta, bool dontSendToNetwork)
    {
        if (_ReceiveActor)
        {
            _ReceiveActor.AddHp((int)delta, dontSendToNetwork);
        }
    }

    protected override void SetTick()
    {
        AddHp(_tickValue, false);
    }
}
