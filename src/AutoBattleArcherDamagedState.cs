/// <summary>
/// Archer auto-battle damaged state; the player base behaviour applies unchanged.
/// </summary>
public class AutoBattleArcherDamagedState : AutoBattlePlayerDamagedState
{
    public AutoBattleArcherDamagedState(Player owner) : base(owner)
    {
    }
}
