/*
 * Moves an Actor along its forward axis while an animation drives _position.z. Each ManualUpdate
 * applies only the growth of z since the previous call, scaled by a ratio.
 */
using UnityEngine;


public class AnimationMoving : MonoBehaviour
{
// Public ==================================================================
	public Actor _owner;
	public Vector3 _position;

// Protected ================================================
	protected float _prevTotalDelta;
	protected float _aniRatio = 1.0f;	//에니메이션 이동 거리 비율

// Function ============================================

	public void ManualUpdate()
	{
		if (_owner == null)
			return;

		// Example: previous z 0.5, current z 0.8, ratio 2 gives 0.6 units along forward.
		Vector3 diff = (_position.z - _prevTotalDelta) * _owner.transform.forward * _aniRatio;
		if (_owner._NavAgentController != null 
				&& _owner._NavAgentController.enabled)
		{
			// An enabled agent is moved through the move controller so the navmesh stays in
			// charge; otherwise the transform is shifted directly.
			_owner._MoveController.Move(diff);
		}
		else
		{
			_owner.transform.position += diff;
		}
		
		_prevTotalDelta = _position.z;
	}
	
	public void SetAnyRatio(float ratio)
	{
		_aniRatio = ratio;
	}

	public void AnimationMovingStart()
	{
		_prevTotalDelta = 0.0f;
		enabled = true;
	}	
	
	public void AnimationMovingEnd()
	{
		// Ending restores the ratio to 1, so a ratio set for one animation does not carry into the
		// next.
		_aniRatio = 1.0f;
		_prevTotalDelta = 0.0f;
		enabled = false;
	}

	public void Reset()
	{
		_owner = null;
		AnimationMovingEnd();
	}
}
