//-----------------------------------------------------------------------------------------------
public class AIKnightKnockBackState : AIPlayerKnockBackState
{
    //-----------------------------------------------------------------------------------------------
    public AIKnightKnockBackState(Player owner)
        : base(owner)
    {
    }
}
