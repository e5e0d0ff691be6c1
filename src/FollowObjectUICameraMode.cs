/*
 * UI follow-object camera mode; all behaviour comes from its base class.
 */
using UnityEngine;

public class FollowObjectUICameraMode : FollowObjectCameraModeBase 
{
    public FollowObjectUICameraMode(CameraControllerBase owner)
        : base(owner)
    {

    }
}
