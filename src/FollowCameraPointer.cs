/*
 * Keeps a new, empty GameObject at a target transform plus a fixed offset. Create builds the
 * object and component, Init stores both values and places it at once, and LateUpdate repeats the
 * placement every frame.
 */
using UnityEngine;

public class FollowCameraPointer : MonoBehaviour
{
	private Transform _target;
	private Vector3 _offset;

    public static FollowCameraPointer Create(Transform target, Vector3 offset)
	{
		FollowCameraPointer followCameraPoint=null;

		GameObject gameObjectFollowCameraPointer = new GameObject("followCameraPoint");
		followCameraPoint = gameObjectFollowCameraPointer.AddComponent<FollowCameraPointer>();
		followCameraPoint.Init(target,offset);

		return followCameraPoint;
	}

	public void Init(Transform target,Vector3 offset)
	{
		_target = target;
		_offset = offset;

        // Calling LateUpdate here places the pointer immediately, before Unity's own first
        // LateUpdate for it runs.
        LateUpdate();
    }

	void LateUpdate()
    {
		if(_target==null)
		{
            return;
        }

        transform.position = _target.position + _offset;
    }
}
