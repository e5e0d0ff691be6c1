/*
 * Base of every camera mode state, keeping the controller it acts on.
 */
using UnityEngine;

public class CameraModeBase : State<Object>
{
	protected CameraControllerBase _owner;

	public CameraModeBase(CameraControllerBase owner)
	{
		_owner = owner;
	}
}
