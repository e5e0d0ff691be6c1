/*
 * Stat buff that keeps the receiver as a Player when it is the hero.
 */
using UnityEngine;

public class PlayerStatChangeBuff : StatChangeBuff
{
    protected Player _playerRoot = null;

    public PlayerStatChangeBuff(BuffEvent buffEvent, ObjectBase receiver,
                                        ObjectStatusType statType)
            : base(buffEvent, receiver, statType)
    {
    }

    public override void Apply()
    {
        if (_Receiver.IsHero())
        {
            _playerRoot = _Receiver as Player;
        }

        // A receiver that is not a hero Player is marked finished, yet base.Apply still runs and
        // applies the stat change.
        if (_playerRoot == null)
        {
            _IsFinished = true;
        }

        base.Apply();
    }
}
