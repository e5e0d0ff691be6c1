using UnityEngine;
/// <summary>
/// Adds nothing to ObdeniaMonsterChaseState; it exists so Mandrake has its own chase state type.
/// </summary>
public class ObdeniaMandrakeChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaMandrakeChaseState(MonsterRootBase owner)
        : base(owner)
    {
        
    }
}
