/*
 * Scripts a two-state quest cutscene for an actor. InitState registers two ment codes and adds
 * Direction_1 and Direction_2 to the owner's state machine, and ClearState removes both states
 * again. Direction_1 turns the actor toward one scene object and moves it there while a looped run
 * animation plays. On a move cancel or completion it switches the owner to the state named by
 * GetStateName(2). Direction_2 then faces a second object and keeps replaying a one-shot idle
 * animation.
 */
using UnityEngine;
public class DirectionObject_Quest_8_HeavyHammer : DirectionObject_Base {

    public DirectionObject_Quest_8_HeavyHammer() { }
    protected override void InitState()
    {
        _owner._ObjectMentController.AddMent(350101018);
        _owner._ObjectMentController.AddMent(350101019);

        Direction_1 direction_1  = new Direction_1(this);
        _owner._StateMachine.AddState(Constants.ObjectState.Direction1, direction_1);

        Direction_2 direction_2 = new Direction_2(this);
        _owner._StateMachine.AddState(Constants.ObjectState.Direction2, direction_2);        
    }

    protected override void ClearState()
    {
        _owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);
        _owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);     
    }


    public class Direction_1 : DirectionBase
    {
        /// <summary>
        /// Set from the owner cast to Actor, so it is null when the owner is some other object
        /// type.
        /// </summary>
        protected Actor _HeavyHammer;

        public Direction_1(DirectionObject_Base questDirection) : base(questDirection)
        {
            _HeavyHammer = _owner as Actor;
           
        }

        public override void Enter()
        {
            // When the object is not found, no move is started, but the run animation below still
            // plays.
            ObjectBase end = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(630007001);
            if (end != null)
            {
                _HeavyHammer.transform.LookAt(end.transform);
                Vector3 pos = end.transform.position;
                _HeavyHammer._MoveController.MoveToTargetPosition(pos, 0.03f);
            }

            _HeavyHammer._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), WrapMode.Loop);
        }

        public override void Update() { }

        public override bool OnMessage( object senderObj, BaseEvent evt )
        {
            // Stays false for events this state does not handle, including move events other than
            // Cancel and Complete.
            bool result = false;

            if (evt._commonEventType == CommonEventType.MoveEvent)
            {
                MoveEvent moveEvent = evt as MoveEvent;
                // A cancelled move ends this state just as a completed one does, so an interrupted
                // walk still advances the cutscene.
                if (moveEvent._moveEventType == MoveEventType.Cancel || moveEvent._moveEventType == MoveEventType.Complete)
                {
                    _owner.ChangeState(_questDirection.GetStateName(2));
                    result = true;
                }
            }

            return result;
        }

        public override void Leave() { }


    }


    public class Direction_2 : DirectionBase
    {
        protected Actor _HeavyHammer;

        public Direction_2(DirectionObject_Base questDirection) : base(questDirection)
        {
            _HeavyHammer = _owner as Actor;

        }

        public override void Enter()
        {
            ObjectBase end = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(630206001);
            if (end != null)
            {
                _HeavyHammer.transform.LookAt(end.transform);
                _owner.transform.LookAt(end.transform);
            }

            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once);
        }

        public override void Update() {
            // The idle clip plays with WrapMode.Once, so it is restarted on each frame it has
            // stopped, and it repeats for as long as this state is active.
            if (_owner._AnimationController._IsPlaying == false)
            {
                _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once);
            }            
        }

        public override void Leave() { }

    }
}
