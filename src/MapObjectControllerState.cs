/*
 * State classes for MapObjectController. Each keeps its owner and re-activates the owner's
 * GameObject on Enter and Leave. Load and Destroy start their matching coroutine by name through
 * the owner and stop it on Leave. Ready adds nothing, and End's empty Enter replaces the base, so
 * entering End skips the re-activation.
 */
using UnityEngine;
public class MapObjectControllerStateBase : State<MapObjectController> 
{
	protected MapObjectController _owner;
	public MapObjectControllerStateBase(MapObjectController owner)
	{
		this._owner = owner;
	}

	public override void Enter()
	{
        // Unity's null checks skip the call once the owner or its GameObject has been destroyed.
        if(_owner != null && _owner.gameObject != null)
        {
            _owner.gameObject.SetActive(true);
        }
	}
	public override void Leave()
	{
        if (_owner != null && _owner.gameObject != null)
        {
            _owner.gameObject.SetActive(true);
        }
	}
}
// ready
public class MapObjectControllerReadyState : MapObjectControllerStateBase
{
	public MapObjectControllerReadyState(MapObjectController owner) : base(owner)	{}	
}
// load
public class MapObjectControllerLoadState : MapObjectControllerStateBase
{
	public MapObjectControllerLoadState(MapObjectController owner) : base(owner){}

	private bool asset;

	public override void Enter()
	{
		base.Enter ();
		// The name must match the private coroutine method; Leave stops it by the same name, so
		// leaving Load part-way halts the instantiation.
		_owner.SelfStartCoroutine ("LoadProcess");
	}
	public override void Leave()
	{
		base.Leave ();
		_owner.SelfStopCoroutine ("LoadProcess");
	}
}

// destroy 
public class MapObjectControllerDestroyState : MapObjectControllerStateBase
{
	public MapObjectControllerDestroyState(MapObjectController owner) : base(owner){}
	
	public override void Enter()
	{
		base.Enter ();
		_owner.SelfStartCoroutine ("DestroyProcess");
	}
	public override void Leave()
	{
		base.Leave ();
		_owner.SelfStopCoroutine ("DestroyProcess");
	}
}
// end
public class MapObjectControllerEndState : MapObjectControllerStateBase
{
	public MapObjectControllerEndState(MapObjectController owner) : base(owner){}
	
	public override void Enter()
	{
	

	}
}
