/*
 * UI counterpart of NoneCameraModeBase, adding nothing to its inherited behaviour.
 */
using UnityEngine;

public class NoneUICameraMode : NoneCameraModeBase 
{
    public NoneUICameraMode(CameraControllerBase owner)
        : base(owner)
    {

    }
}
