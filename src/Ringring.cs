/*
 * Builds Ringring as a village NPC. Four states are registered and idle is forced. Once the base
 * class has attached a mesh, a shadow is created and an animation controller is set up with the
 * "ringring_" prefix and its folder.
 */
using UnityEngine;




public class Ringring : VillageNpcBase
{
    //////////////////////////////////////////////////////////////////////////
    //생성,해제
    //////////////////////////////////////////////////////////////////////////

    public override void InitStateMachine()
    {
        // The global state is installed separately from the keyed states.
        RingringGlobalState new_global_state = new RingringGlobalState(this);
        _StateMachine.SetGlobalState(new_global_state);

        RingringIdleState new_idle_state = new RingringIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new_idle_state);

        RingringWantToTalkState new_want_to_talk_state = new RingringWantToTalkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorWantToTalk, new_want_to_talk_state);

        RingringTalkingState new_talking_state = new RingringTalkingState(this);
        // After the talking state, every key that the forced switch needs is registered.
        _StateMachine.AddState(Constants.ObjectState.ActorTalking, new_talking_state);

        // 강제상태설정
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    //////////////////////////////////////////////////////////////////

    public override void InitMeshObjectComponent()
    {
        // 부모클래스에서 첨부한 mesh 에 다른 컴포넌트 첨부
        base.InitMeshObjectComponent();

        // The method returns before the shadow and animation setup when the base produced no mesh
        // object.
        if (null == _PartsController._MeshObject)
            return;

        // 그림자
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.0f, 0.0f);

        // 컴포넌트: 애니메이션제어클래스
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // GetComponent runs first, so an existing controller is reused and a new one is added only
        // when none is found.
        if (null == _AnimationController)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // 컴포넌트 초기화
        _AnimationController.Initialize(this, "ringring_", GameUtil.MakeString("Characters/", "Npc/ringring/Animation/"));
    }
}
