/*
 * Archer subclass of the actor animation-event player that adds no behavior of its own.
 */
using UnityEngine;

public class ArcherAniEventPlayer : ActorAniEventPlayerBase
{
    public ArcherAniEventPlayer()
    {
    }
}
