using UnityEngine;

/// <summary>
/// Keeps an effect's sprite facing the main camera each frame. When _TraceActor is set and an owner
/// is given (SimpleEffect.SetOwner, EffectProjectile), it also follows the owner's position, keeping
/// the offset it had from the owner when the owner was set.
/// </summary>
public class SelfBillBoard : MonoBehaviour
{
	public bool _TraceActor;

	protected Transform _ownerTransform;
	protected Vector3 _ownerOffset;

	public Transform _OwnerTransform
	{
		get { return _ownerTransform; }
		set
		{
			_ownerTransform = value;
			if (_ownerTransform != null)
				_ownerOffset = transform.position - _ownerTransform.position;
		}
	}

	void LateUpdate()
	{
		if (_TraceActor && _ownerTransform != null)
			transform.position = _ownerTransform.position + _ownerOffset;

		Camera camera = Camera.main;
		if (camera != null)
			transform.rotation = camera.transform.rotation;
	}
}
