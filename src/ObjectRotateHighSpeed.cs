/*
 * Spins its GameObject every frame about a settable local axis, by default up, at a settable rate
 * of 10 degrees per second by default.
 */
using UnityEngine;

public class ObjectRotateHighSpeed : MonoBehaviour
{
	private float speed = 10.0f;
	private Vector3 rotateAxis = Vector3.up;

	void Update ()
	{
		if(gameObject != null)
			gameObject.transform.Rotate(rotateAxis, speed * Time.deltaTime);
	}

	public void SetAxis(Vector3 axis)
	{
		rotateAxis = axis;
	}

	public void SetSpeed(float spd)
	{
		speed = spd;
	}
}
