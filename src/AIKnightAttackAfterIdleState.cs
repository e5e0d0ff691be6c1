//-----------------------------------------------------------------------------------------------
public class AIKnightAttackAfterIdleState : AIPlayerAttackAfterIdleState
{
    /// <summary>
    /// Passes the owner straight to the base state and adds no behaviour of its own.
    /// </summary>
    public AIKnightAttackAfterIdleState(Player owner)
        : base(owner)
    {
    }
}
