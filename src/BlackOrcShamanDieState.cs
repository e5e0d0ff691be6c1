/*
 * A die state that keeps MonsterDieState's behaviour and just binds the owner.
 */
using UnityEngine;

public class BlackOrcShamanDieState : MonsterDieState
{
    public BlackOrcShamanDieState(MonsterRootBase owner) :
        base(owner)
    {
    }
}
