/*
 * Direction camera mode whose behaviour comes entirely from DirectionCameraModeBase.
 */
using UnityEngine;

#region M DIRECTIONMODE 디미트리 인트로
public class DirectionMainCameraMode : DirectionCameraModeBase
{
    public DirectionMainCameraMode(CameraControllerBase owner) : base(owner)
    {
        return;
    }
}
#endregion
