/*
 * A damaged state that keeps MonsterDamagedState's behaviour and just binds the owner.
 */
using UnityEngine;

public class BlackOrcShamanDamagedState : MonsterDamagedState
{
    public BlackOrcShamanDamagedState(MonsterRootBase owner) :
        base(owner)
    {
    }
}
