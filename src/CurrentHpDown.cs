/*
 * One-shot buff: when its event is a DamageEvent, it points the event at the receiver, passes it
 * to TakeDamage and finishes in the same Apply call.
 */
using UnityEngine;

public class CurrentHpDown : Buff
{
    public CurrentHpDown(BuffEvent buffEvent, ObjectBase receiver) :
                    base(buffEvent, receiver)
    {

    }

    public override void Apply()
    {
        base.Apply();

        DamageEvent damageEvent = _buffEvent as DamageEvent;

        if (damageEvent != null)
        {
            damageEvent._Target = _Receiver;
            _Receiver.TakeDamage(damageEvent, true);
        }

        _IsFinished = true;
    }
}
