//-----------------------------------------------------------------------------------------------
public class AIKnightDamagedState : AIPlayerDamagedState
{
    //-----------------------------------------------------------------------------------------------
    public AIKnightDamagedState(Player owner)
        : base(owner)
    {
    }
}
