using UnityEngine;

/// <summary>
/// Shared AI player follow-move state for the archer. The held arrow is shown on Enter and hidden
/// on Leave, each after the base call.
/// </summary>
public class AIArcherFollowMoveState : AIPlayerFollowMoveState
{
    #region field declaration

    protected AIArcher _aiArcherRoot;

    #endregion

    #region initialize
    public AIArcherFollowMoveState(Player owner)
        : base(owner)
    {
        // GetComponent on the owner's object; null if there is no AIArcher there.
        _aiArcherRoot = _owner.GetComponent<AIArcher>();
    }
    #endregion

    #region virtual & override

    public override void Enter()
    {
        base.Enter();

        _aiArcherRoot._AttachedArrow.SetActive(true);
    }

    public override void Leave()
    {
        base.Leave();

        _aiArcherRoot._AttachedArrow.SetActive(false);
    }

    #endregion
}
