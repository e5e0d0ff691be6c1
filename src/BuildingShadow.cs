/*
 * Shows or hides a building's shadow object.
 */
using UnityEngine;

public class BuildingShadow : MonoBehaviour {

	public BuildingShadow() { }

	public void Visible(bool isVisible)
	{
		gameObject.SetActive(isVisible);
	}
}
