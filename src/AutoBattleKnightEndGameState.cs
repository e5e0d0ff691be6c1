/// <summary>
/// End-of-stage state of the auto-battling knight: the shared auto-battle end state.
/// </summary>
public class AutoBattleKnightEndGameState : AutoBattlePlayerEndGameState
{
    public AutoBattleKnightEndGameState(Player owner) : base(owner)
    {
    }
}
