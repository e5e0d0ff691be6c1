/*
 * Loads a prefab by its resource key and attaches it under the actor as that actor's mesh object,
 * then reports completion through the base class.
 */
using UnityEngine;

public class DummyPartsController : ObjectPartsControllerBase
{
	protected Actor _actor;
	
	protected int _prefabPathKey;
	
	public DummyPartsController(Actor actor, int prefabPathKey, System.Action CreatePartsAfterEvent, System.Action DestoryPartsPrecedEvent)
	:base(CreatePartsAfterEvent, DestoryPartsPrecedEvent)
	{
		_actor = actor;
		_prefabPathKey = prefabPathKey;
	}
	
	protected override void CreateMeshObject ()
	{
		// Non-positive keys log an error and leave no mesh, and CompleteCreateMesh is not called.
		if(_prefabPathKey <= 0)
		{
			Debug.LogError("_prefabPathKey <= 0");
			return;
		}
		
		_MeshObject = ( SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( _prefabPathKey, null, true ) ) as GameObject;
		// Local position and scale are captured before reparenting and reapplied after it, so they
		// become offsets from the actor; facing is captured and restored as a world-space
		// direction.
		Vector3 origLocalPosition = _MeshObject.transform.localPosition;
		Vector3 origForward = _MeshObject.transform.forward;
		Vector3 origLocalScale = _MeshObject.transform.localScale;
		
		_MeshObject.transform.parent = _actor.transform;
		
		_MeshObject.transform.localPosition = origLocalPosition;
		_MeshObject.transform.forward = origForward;
		_MeshObject.transform.localScale = origLocalScale;
		CompleteCreateMesh(true);
	}
}
