/*
 * Prepares Mic as a village NPC. Four states are registered and idle is forced. A shadow is added
 * once the base has attached a mesh, with 1.5 as its first argument where Karen uses 1.0. An
 * animation controller reads Mic's clips.
 */
using UnityEngine;

public class Mic : VillageNpcBase
{
	//////////////////////////////////////////////////////////////////////////
	//생성,해제
	//////////////////////////////////////////////////////////////////////////
	
	public override void InitStateMachine()
	{
		// The global state is set apart from the keyed states.
		MicGlobalState new_global_state = new MicGlobalState(this);
		_StateMachine.SetGlobalState(new_global_state);
		
		MicIdleState new_idle_state = new MicIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new_idle_state);
		
		MicWantToTalkState new_want_to_talk_state = new MicWantToTalkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorWantToTalk, new_want_to_talk_state);
		
		MicTalkingState new_talking_state = new MicTalkingState(this);
		// Registration finishes before the forced idle switch below.
		_StateMachine.AddState(Constants.ObjectState.ActorTalking, new_talking_state);
		
		// 강제상태설정
		ChangeState(Constants.ObjectState.ActorIdle);
	}
	
	//////////////////////////////////////////////////////////////////
	
	public override void InitMeshObjectComponent()
	{
		// 부모클래스에서 첨부한 mesh 에 다른 컴포넌트 첨부
		base.InitMeshObjectComponent();
		// Without a mesh object the remaining setup is skipped.
		if (null == _PartsController._MeshObject)
			return;
		
		// 그림자
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.5f, 0.0f);
		
		// 컴포넌트: 애니메이션제어클래스
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// A new controller is added only when the mesh lacks one.
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// 컴포넌트 초기화
		_AnimationController.Initialize(this, "mic_", GameUtil.MakeString("Characters/", "Npc/mic/Animation/"));
	}
}
