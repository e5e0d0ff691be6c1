using UnityEngine;

/// <summary>
/// 카메라 조작을 막거나  간단히 테스트할 용
/// </summary>
public class NoneCameraModeBase : CameraModeBase
{
	/// <summary>
	/// Adds no behaviour, so the camera stays where it is.
	/// </summary>
	public NoneCameraModeBase(CameraControllerBase owner) : base(owner)
	{
	}

}
