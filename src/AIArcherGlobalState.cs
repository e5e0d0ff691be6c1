using UnityEngine;

/// <summary>
/// Archer name for the shared AI player global state; adds nothing.
/// </summary>
public class AIArcherGlobalState : AIPlayerGlobalState
{
    #region initialize
	public AIArcherGlobalState(Player owner)
		: base(owner)
	{
    }
	#endregion
}
