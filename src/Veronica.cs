/*
 * Prepares Veronica as a village NPC. Her global state and the idle, want-to-talk and talking
 * states are registered, and idle is forced. After the base mesh step, a shadow with a first
 * argument of 1.4 and an animation controller for her clips are attached.
 */
using UnityEngine;

public class Veronica : VillageNpcBase
{
	//////////////////////////////////////////////////////////////////////////
	//생성,해제
	//////////////////////////////////////////////////////////////////////////

	public override void InitStateMachine()
	{
		// The global state is held apart from the keyed states.
		VeronicaGlobalState new_global_state = new VeronicaGlobalState(this);
		_StateMachine.SetGlobalState(new_global_state);
		
		VeronicaIdleState new_idle_state = new VeronicaIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new_idle_state);
		
		VeronicaWantToTalkState new_want_to_talk_state = new VeronicaWantToTalkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorWantToTalk, new_want_to_talk_state);
		
		VeronicaTalkingState new_talking_state = new VeronicaTalkingState(this);
		// All keyed states are in place before the forced idle switch.
		_StateMachine.AddState(Constants.ObjectState.ActorTalking, new_talking_state);
		
		// 강제상태설정
		ChangeState(Constants.ObjectState.ActorIdle);
	}
	
	//////////////////////////////////////////////////////////////////
	
	public override void InitMeshObjectComponent()
	{
		// 부모클래스에서 첨부한 mesh 에 다른 컴포넌트 첨부
		base.InitMeshObjectComponent();
		// A missing mesh ends the method before the shadow or controller is created.
		if (null == _PartsController._MeshObject)
			return;
		
		// 그림자
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.4f, 0.0f);
		
		// 컴포넌트: 애니메이션제어클래스
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An existing controller is kept, and a new one is added only when the mesh has none.
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// 컴포넌트 초기화
		_AnimationController.Initialize(this, "veronica_", GameUtil.MakeString("Characters/", "Npc/veronica/Animation/"));
	}
}
