/*
 * The shield pool is max HP times the buff value, with HP floored at 1; 5000 HP and 0.2 give 1000.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class WaterShieldBuff : ShieldBuff
{
    public WaterShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

    protected override void SetReduceDamage(Actor actor)
    {
        int _Hp = (int)actor._MaxHp;

        if( _Hp <= 0 )
        {
            _Hp = 1;
        }

        _reduceDamage = (int)(_Hp * _buffEvent._BuffValue);
    }
}
