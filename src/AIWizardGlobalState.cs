using UnityEngine;

/// <summary>
/// Global state of the AI wizard; all of its behaviour comes from AIPlayerGlobalState.
/// </summary>
public class AIWizardGlobalState : AIPlayerGlobalState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardGlobalState(Player owner) : base(owner)
	{

	}
}
