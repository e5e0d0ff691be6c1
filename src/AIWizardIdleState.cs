using UnityEngine;

/// <summary>
/// Idle state of the AI wizard; it keeps a typed wizard reference but otherwise runs the base
/// behaviour.
/// </summary>
public class AIWizardIdleState : AIPlayerIdleState
{
	/// <summary> The ai wizard root. </summary>
	protected AIWizard _aiWizardRoot;

	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardIdleState(Player owner) : base(owner)
	{
		// GetComponent returns null if the owner has no AIWizard component, so this field is not
		// always set.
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
