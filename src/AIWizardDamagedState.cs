using UnityEngine;

public class AIWizardDamagedState : AIPlayerDamagedState
{
	//= Constructors ================================================================================================


	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardDamagedState(Player owner) : base(owner)
	{

	}
}
