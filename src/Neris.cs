/*
 * Sets up Neris as a village NPC. Her global and keyed states are registered and idle is forced.
 * After the base mesh step, a shadow with a first argument of 1.3 and an animation controller for
 * "neris_" clips are attached.
 */
using UnityEngine;

public class Neris : VillageNpcBase
{
	//////////////////////////////////////////////////////////////////////////
	//생성,해제
	//////////////////////////////////////////////////////////////////////////

	public override void InitStateMachine()
	{
		// The global state is stored separately from the keyed states.
		NerisGlobalState new_global_state = new NerisGlobalState(this);
		_StateMachine.SetGlobalState(new_global_state);
		
		NerisIdleState new_idle_state = new NerisIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new_idle_state);
		
		NerisWantToTalkState new_want_to_talk_state = new NerisWantToTalkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorWantToTalk, new_want_to_talk_state);
		
		NerisTalkingState new_talking_state = new NerisTalkingState(this);
		// All keyed states exist before the forced switch to ActorIdle.
		_StateMachine.AddState(Constants.ObjectState.ActorTalking, new_talking_state);
		
		// 강제상태설정
		ChangeState(Constants.ObjectState.ActorIdle);
	}
	
	//////////////////////////////////////////////////////////////////
	
	public override void InitMeshObjectComponent()
	{
		// 부모클래스에서 첨부한 mesh 에 다른 컴포넌트 첨부
		base.InitMeshObjectComponent();
		// No mesh means no shadow or controller setup.
		if (null == _PartsController._MeshObject)
			return;
		
		// 그림자
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.3f, 0.0f);
		
		// 컴포넌트: 애니메이션제어클래스
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// The existing controller is kept if the mesh already has one, so only a missing
		// controller is added.
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// 컴포넌트 초기화
		_AnimationController.Initialize(this, "neris_", GameUtil.MakeString("Characters/", "Npc/neris/Animation/"));
	}
}
