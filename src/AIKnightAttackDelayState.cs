//-----------------------------------------------------------------------------------------------
public class AIKnightAttackDelayState : AIPlayerAttackDelayState
{
    //-----------------------------------------------------------------------------------------------
    public AIKnightAttackDelayState(Player owner)
        : base(owner)
    {
    }
}
