using UnityEngine;

/// <summary>
/// Skill action state for the AI wizard; all skill handling comes from AIPlayerSkillActionState.
/// </summary>
public class AIWizardSkillActionState : AIPlayerSkillActionState
{
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardSkillActionState(Player owner) : base(owner)
	{

	}
}
