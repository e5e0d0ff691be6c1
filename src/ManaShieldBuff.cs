/*
 * The shield pool is the buff value truncated to int, a flat amount regardless of the receiver's
 * HP.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class ManaShieldBuff : ShieldBuff
{
    public ManaShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

    protected override void SetReduceDamage(Actor actor)
    {
        int _Hp = (int)actor._MaxHp;

        if (_Hp <= 0)
        {
            _Hp = 1;
        }

        _reduceDamage = (int)_buffEvent._BuffValue;
    }
}
