/*
 * None mode for the main camera, adding nothing to its base.
 */
using UnityEngine;

public class NoneMainCameraMode : NoneCameraModeBase
{
	public NoneMainCameraMode(CameraControllerBase owner) : base(owner)
	{
	}

}
