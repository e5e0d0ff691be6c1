/*
 * A Player that can show either a placeholder mesh from DummyPartsController or the full hero mesh
 * from HeroActorPartsController. It switches which mesh is active and which controller
 * _PartsController points to. Awake builds the state handler and starts loading the placeholder,
 * and Spawn begins on the placeholder. SetRenderType swaps between the two and builds the hero
 * mesh on the first switch to Player. _LoadedRenderTypes records which meshes have finished
 * loading, through their completion callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DummyPlayer : Player
{
	public enum RenderType
	{
		Dummy,
		Player,
	}
	
	public Dictionary<RenderType, bool> _LoadedRenderTypes { get; protected set; } // False: 아직 생성중.
	
	public RenderType _CurrentRenderType { get; protected set; }
	public HeroActorPartsController _HeroPartsContoller { get; protected set; }
	public DummyPartsController _DummyPartsController { get; protected set; }
	
	public PuppetStateHandler _StateHandler { get; protected set; }
	
	public bool _IsOnlyDummy { get; protected set; }
	
	// 한개만 쓰는 형태. Player가 사용되지 않도록 한다.
	public void SetOnlyDummy(bool isOnlyDummy)
	{
		_IsOnlyDummy = isOnlyDummy;
	}
	
	public void SetRenderType(RenderType renderType)
	{
		// In only-dummy mode, requests for Player are ignored, so the hero mesh is never shown or
		// built through this method.
		if ( _IsOnlyDummy && renderType == RenderType.Player )
			return;

		_CurrentRenderType = renderType;
		_PartsController = ( renderType == RenderType.Dummy ) ? (ObjectPartsControllerBase)_DummyPartsController : _HeroPartsContoller;
		
		if ( _DummyPartsController != null && _DummyPartsController._MeshObject != null )
		{
			_DummyPartsController._MeshObject.SetActive( renderType == RenderType.Dummy );
		}
		
		// A finished hero mesh is only toggled. Otherwise, a switch to Player starts the build
		// once, because _IsCreatingMesh stops repeat calls during loading from starting a second
		// build.
		if ( _HeroPartsContoller._IsCompleteCreateMesh )
		{
			if ( _HeroPartsContoller != null && _HeroPartsContoller._MeshObject != null )
			{
				_HeroPartsContoller._MeshObject.SetActive( renderType == RenderType.Player );
			}
		}
		else if ( !_HeroPartsContoller._IsCreatingMesh && renderType == RenderType.Player )
		{
			 _HeroPartsContoller.SetMeshObject();
		}

		// Replays the current action so it plays on whichever mesh is now active.
		_StateHandler.Play( _StateHandler._CurAct );
	}
	
	public void CreateRenderType(RenderType renderType)
	{
		// Only records the type; unlike SetRenderType, no controller or mesh is switched.
		_CurrentRenderType = renderType;
	}
	
	protected override void Awake ()
	{
		// Both types start as false (still loading) and are set to true by their completion
		// callbacks.
		_LoadedRenderTypes = new Dictionary<RenderType, bool>();
		_LoadedRenderTypes.Add ( RenderType.Dummy , false );
		_LoadedRenderTypes.Add ( RenderType.Player , false );
		
		base.Awake();
		
		_StateHandler = new PuppetStateHandler();
		_StateHandler.Init(this);
		
		// The cast yields null if the controller made by base.Awake is not a
		// HeroActorPartsController.
		_HeroPartsContoller = _PartsController as HeroActorPartsController;
		// The placeholder starts loading at once, before any spawn, with
		// CompleteDummyPartsControllerProcess as its completion callback.
		_DummyPartsController = new DummyPartsController( this, 250000, CompleteDummyPartsControllerProcess, null);
		_DummyPartsController.SetMeshObject();
	}
	
	protected override void SetTypes()
	{
		_ExistType = Constants.ActorExistType.Puppet;
		_ExistType |= Constants.ActorExistType.Player;
		
		base.SetTypes();
	}
	
	public override void Spawn()
	{
		// The guard makes the spawn work run only once per object.
		if(_IsSpawned)
		{
			return;
		}
		_IsSpawned = true;
		
		if(collider != null)
		{
			collider.enabled = true;
		}
		
		InitStateMachine();
		InitObjectRootComponent();
		
		// Spawning always starts on the placeholder controller; _CurrentRenderType is not changed
		// here.
		_PartsController = _DummyPartsController;		                            
		
		_Spawn();
	}
	
	public override void InitStateMachine()
	{
		base.InitStateMachine();
		
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new PuppetPlayerIdleState(_StateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorRun, new PuppetPlayerRunState(_StateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorFish, new PuppetPlayerFishingState(_StateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorAutoMoveToObject, new PuppetPlayerAutomaticMove2PosState(_StateHandler));
		
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	
	protected override void CompletePartsControllerProcess()
	{
		// Marks the hero mesh as loaded before the base completion logic runs.
		_LoadedRenderTypes[RenderType.Player] = true;
		
		base.CompletePartsControllerProcess();
	}
	
	protected void CompleteDummyPartsControllerProcess()
	{
		_LoadedRenderTypes[RenderType.Dummy] = true;
	}
	
	public override void Destroy()
	{
		// The placeholder controller is kept apart from _PartsController's hero controller, so its
		// mesh is released here before the base teardown.
		_DummyPartsController.DestroyMeshObject();
		
		base.Destroy();
	}
}
