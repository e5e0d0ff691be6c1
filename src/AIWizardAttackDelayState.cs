using UnityEngine;

public class AIWizardAttackDelayState : AIPlayerAttackDelayState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardAttackDelayState(Player owner) : base(owner)
	{

	}
}
