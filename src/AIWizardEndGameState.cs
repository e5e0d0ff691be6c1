using UnityEngine;

public class AIWizardEndGameState : AIPlayerEndGameState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardEndGameState(Player owner) : base(owner)
	{

	}
}
