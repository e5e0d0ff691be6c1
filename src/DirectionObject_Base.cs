/*
 * Runs a numbered, scripted sequence of states on an ObjectBase. Init stores the owner and lets a
 * subclass register its Direction states. PlayDirection maps a step number onto the owner's state,
 * and if the owner has not finished creation, HandleUpdate retries that step each frame.
 * EndDirection returns the owner to ActorIdle, has the subclass remove its states and unregisters
 * from the owner's direction controller.
 */
using UnityEngine;
using Constants;

public class DirectionObject_Base
{
    public class DirectionBase : State<object>
    {
        protected ObjectBase _owner = null;
        protected DirectionObject_Base _questDirection = null;

        public DirectionBase(DirectionObject_Base questDirection)
        {
            _questDirection = questDirection;
            _owner = _questDirection._owner;
        }
    }

	public ObjectBase _owner { get; protected set; }

	protected bool _isWaitPlayDirection = false;
	protected int _directionStep = 0;

	public void Init(ObjectBase owner)
	{
		_owner = owner;

		InitState();
	}

	protected virtual void InitState() { }

	public void HandleUpdate()
	{
		if (_isWaitPlayDirection)
		{
			TryPlayStep(_directionStep);
		}
	}

	public ObjectState GetStateName(int step)
	{
		// Step 1 maps to Direction1, and step n maps to the value n - 1 above it, so steps rely on
		// the Direction states being consecutive in ObjectState.
		return (ObjectState)((int)ObjectState.Direction1 + (step - 1));
	}

	public void PlayDirection(int step)
	{
		// Asking for the step already playing does nothing, so repeated calls do not restart the
		// state.
		if (_directionStep == step)
		{
			return;
		}

		_directionStep = step;
		TryPlayStep(_directionStep);
	}

	protected void TryPlayStep(int step)
	{
		// The wait flag is set first and cleared only when the state change goes through, so
		// HandleUpdate keeps retrying until the owner is created.
		_isWaitPlayDirection = true;

		if (_owner._IsCompleteCreate)
		{
			_isWaitPlayDirection = false;
			_owner.ChangeState(GetStateName(step));
		}
	}

	public void EndDirection()
	{
		_owner.ChangeState(ObjectState.ActorIdle);
		ClearState();

		_owner._DirectionController.RemoveDirection(this);
	}
	protected virtual void ClearState() { }
}
