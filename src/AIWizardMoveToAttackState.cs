using UnityEngine;

/// <summary>
/// Move-to-attack state for the AI wizard; movement and range checks come from the base class.
/// </summary>
public class AIWizardMoveToAttackState : AIPlayerMoveToAttackState
{
	#region VARIABLE_MEMBERS

	protected		GameObject				_magicBallObj;
	/// <summary> The ai wizard root. </summary>
	protected		AIWizard				_aiWizardRoot;

	#endregion //VARIABLE_MEMBERS

	#region BASE_METHODS

	//= Constructors ================================================================================================
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public AIWizardMoveToAttackState(Player owner) : base(owner)
	{
		// Found through GetComponent rather than a cast, so it is null if the owner has no
		// AIWizard component.
		_aiWizardRoot = _owner.GetComponent<AIWizard>();
	}

	#endregion //BASE_METHODS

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
