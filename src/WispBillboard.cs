/*
 * Turns this object every LateUpdate to face the main camera's position.
 */
using UnityEngine;

public class WispBillboard : MonoBehaviour
{
	public Transform transform;
	
	void Awake()
	{
		this.transform = gameObject.GetComponent<Transform>();
	}
	
	void LateUpdate ()
	{
		if (transform != null)
		{
			transform.LookAt(Camera.main.transform.position);
		}
	}
}
