using UnityEngine;

/// <summary>
/// Empty component with no behaviour of its own.
/// </summary>
public class AutoWizardState : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
