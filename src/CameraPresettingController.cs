using UnityEngine;

/// <summary>
/// Keeps this object aimed at _LookAtTarget every frame when one is set.
/// </summary>
public class CameraPresettingController : MonoBehaviour
{
	public Transform _LookAtTarget;
	
	// Update is called once per frame
	void Update ()
	{
		if(_LookAtTarget != null)
		{
			transform.LookAt(_LookAtTarget.transform);
		}
		
	}
}
