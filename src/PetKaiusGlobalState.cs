/// <summary>
/// PetKaiusGlobalState.
/// </summary>
public class PetKaiusGlobalState : PetGlobalState
{	
	#region constructor
	/// <summary>
	/// Global state that forwards every message unchanged to PetGlobalState, giving the Kaius pet
	/// no extra handling.
	/// </summary>
	public PetKaiusGlobalState( PetBase owner ) : base( owner ) {}	
	#endregion
	
	#region MessageHandle
	public override bool OnMessage( object sender, BaseEvent evt )
	{
		return base.OnMessage(sender , evt );
	}
	#endregion
}
