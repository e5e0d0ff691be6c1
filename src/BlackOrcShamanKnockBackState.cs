/*
 * A knock-back state that keeps MonsterKnockBackState's behaviour and just binds the owner.
 */
using UnityEngine;

public class BlackOrcShamanKnockBackState : MonsterKnockBackState
{
    public BlackOrcShamanKnockBackState(MonsterRootBase owner) :
        base(owner)
    {
    }
}
