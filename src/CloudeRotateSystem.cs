using UnityEngine;
/// <summary>
/// Spins the object around its local Z axis.
/// </summary>
public class CloudeRotateSystem : MonoBehaviour
{
    public float _rotateSpeed = 0.05f;

    void Start () {

	}

	// Update is called once per frame
	void Update () {
        // Turns by _rotateSpeed degrees each frame, so the speed follows frame rate: at 60 fps
        // that is 3 degrees per second.
        transform.Rotate(new Vector3(0, 0, 1), _rotateSpeed);
    }
}
