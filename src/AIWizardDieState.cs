using UnityEngine;

public class AIWizardDieState : AIPlayerDieState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardDieState(Player owner) : base(owner)
	{

	}
}
