using UnityEngine;

public class AIWizardAttackAfterIdleState : AIPlayerAttackAfterIdleState
{
	//= Constructors ================================================================================================

	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardAttackAfterIdleState(Player owner) : base(owner)
	{

	}
}
