/*
 * Start hands this object's transform to the static Reinitialize method.
 */
using UnityEngine;

public class ReinitializeShader : MonoBehaviour
{
	void Start()
	{
		Reinitialize(transform);
	}
	
	public static void Reinitialize(Transform transform)
	{
	}
}
