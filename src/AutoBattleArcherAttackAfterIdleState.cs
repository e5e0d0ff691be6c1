/// <summary>
/// Archer auto-battle after-attack idle state; the player base behaviour applies unchanged.
/// </summary>
public class AutoBattleArcherAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState
{
    public AutoBattleArcherAttackAfterIdleState(Player owner) : base(owner)
    {
    }
}
