//-----------------------------------------------------------------------------------------------
public class AIKnightEndGameState : AIPlayerEndGameState
{
    //-----------------------------------------------------------------------------------------------
    public AIKnightEndGameState(Player owner)
        : base(owner)
    {
    }
}
