/*
 * Stat buff that uses the same code digit as StatChangeBuff but with the sign rule inverted.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ReverseStatChangeBuff : StatChangeBuff
{
    public ReverseStatChangeBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
            : base(buffEvent, receiver, firstStatType, secondStatType)
    {

    }

    protected override void SignSet()
    {
        // Same digit as the base class: 2 now gives a positive change and any other digit a
        // negative one.
        int sign = int.Parse((_BuffCode * 0.0001f).ToString("0.0000", CultureInfo.InvariantCulture).Split('.')[0], CultureInfo.InvariantCulture) % 10;
        if (sign == 2)
        {
            _tickValue = _BuffValue;
        }
        else
        {
            _tickValue = -_BuffValue;
        }
    }
}
