using UnityEngine;

/// <summary>
/// Move-to-target state for the AI wizard; the movement comes entirely from the base AI player
/// state.
/// </summary>
public class AIWizardMoveToTargetState : AIPlayerMoveToTargetState
{
	/// <summary> The ai wizard root. </summary>
	protected AIWizard _aiWizardRoot;
	
	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardMoveToTargetState(Player owner) : base(owner)
	{
		// Null when no AIWizard component is present on the owner.
		_aiWizardRoot = _owner.GetComponent<AIWizard>();
	}
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	public override void Enter()
	{
		// Call parent's method.
		base.Enter();
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Raises the leave event.
	/// </summary>
	public override void Leave()
	{
		// Call parent's method.
		base.Leave();
	}
}
