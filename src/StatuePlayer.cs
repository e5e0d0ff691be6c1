using UnityEngine;

/// <summary>
/// The figure of a ranked player standing as a statue in the village. It does not move or
/// fight; the camera looks at it from these offsets when the player inspects it.
/// </summary>
public class StatuePlayer : Player
{
	public Vector3 _CameraLookPosition		= new Vector3(0.02f, 0.07f, 0.2f);
	public Vector3 _CameraLookAtPosition	= new Vector3(0.02f, 0f, 0f);
}
