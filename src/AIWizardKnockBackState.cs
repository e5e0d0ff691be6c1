using UnityEngine;

public class AIWizardKnockBackState : AIPlayerKnockBackState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardKnockBackState(Player owner) : base(owner)
	{

	}
}
