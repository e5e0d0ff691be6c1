/*
 * Adds two ment ids to the owner and registers a looping "idle_003" state under Direction1 and a
 * one-pass "idle_003" state under Direction2. ClearState removes both keys. In each state, Update
 * replays the clip whenever the animation controller reports that nothing is playing.
 */
using UnityEngine;


public class DirectionObject_Quest_502113013_Veronica : DirectionObject_Base
{
    public DirectionObject_Quest_502113013_Veronica() : base()
    {
        
    }

	protected override void InitState()
	{
        _owner._ObjectMentController.AddMent(350101038);
        _owner._ObjectMentController.AddMent(350101039);
		
        var direction_1 = new Direction_1(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction1, direction_1);       

        var direction_2 = new Direction_2(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction2, direction_2);
    }

	protected override void ClearState()
	{		
		// Undoes InitState's two registrations; a key that is changed must be changed in both
		// places.
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);		
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionBase{
        public Direction_1(DirectionObject_Base questDirection) : base(questDirection)
        {

        }

		public override void Enter ()
		{
            _owner._AnimationController.Play(@"idle_003", WrapMode.Loop);
		}

        public override void Update()
        {

            // If the loop was stopped elsewhere, this restarts it.
            if (!_owner._AnimationController._IsPlaying)
            {
                _owner._AnimationController.Play(@"idle_003", WrapMode.Loop);
				
            }
        }

		/// <summary>
		/// Leaving this state does not stop the clip.
		/// </summary>
		public override void Leave ()
		{
		}
	}

    public class Direction_2 : DirectionBase
    {
        public Direction_2(DirectionObject_Base questDirection) : base(questDirection)
        {

        }

        public override void Enter()
        {
            _owner._AnimationController.Play(@"idle_003", WrapMode.Once);
        }

        public override void Update()
        {

            // Each finished single pass leaves the controller idle, and this call then plays the
            // clip again.
            if (!_owner._AnimationController._IsPlaying)
            {
                _owner._AnimationController.Play(@"idle_003", WrapMode.Once);
            }
        }

        public override void Leave()
        {
        }
    }
}
