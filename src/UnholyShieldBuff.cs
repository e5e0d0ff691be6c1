/*
 * The shield pool is max normal attack, truncated to int, times the buff value; 300 and 0.5 give
 * 150.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class UnholyShieldBuff : ShieldBuff
{
    public UnholyShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

    protected override void SetReduceDamage(Actor actor)
    {
        int _Atk = (int)actor._MaxNormalAtk;
        _reduceDamage = (int)(_Atk * _buffEvent._BuffValue);
    }
}
