/// <summary>
/// PetLandSharkGlobalState.
/// </summary>
public class PetLandSharkGlobalState : PetGlobalState
{	
	#region constructor
	/// <summary>
	/// Global state for the land shark that hands every message to PetGlobalState without handling
	/// any itself.
	/// </summary>
	public PetLandSharkGlobalState( PetBase owner ) : base( owner ) {}	
	#endregion
	
	#region MessageHandle
	public override bool OnMessage( object sender, BaseEvent evt )
	{
		return base.OnMessage(sender , evt );
	}
	#endregion
}
