/*
 * A Player that always uses a fixed placeholder prefab and an idle/run state machine driven by its
 * own PuppetStateHandler. It turns off NavMesh obstacle avoidance and its capsule collider. Its
 * update runs only the state machine, and only once the object is created and active.
 */
using UnityEngine;

public class PuppetDummy : Player
{
	private PuppetStateHandler _stateHandler = new PuppetStateHandler();
	
	public PuppetStateHandler _StateHandler
	{
		get
		{
			return _stateHandler;
		}
	}
	
	protected override void SetTypes()
	{
		// Adds the Player and Puppet flags to whatever _ExistType already holds before the base
		// logic runs.
		_ExistType |= Constants.ActorExistType.Player;
		_ExistType |= Constants.ActorExistType.Puppet;
		
		base.SetTypes();
	}
	
	public override void InitStateMachine()
	{
		// base.InitStateMachine is not called, so _StateMachine must already exist; only the idle
		// and run states are registered.
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new PuppetPlayerIdleState(_stateHandler));
		_StateMachine.AddState(Constants.ObjectState.ActorRun, new PuppetPlayerRunState(_stateHandler));
		
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		_NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		// int.MaxValue sets every area bit except the top one.
		_NavAgentController.walkableMask = int.MaxValue;
		
		GetComponent<CapsuleCollider>().enabled = false;
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}
	
	public override void InitMeshObjectComponent()
	{
		// Only the parent is assigned, so the loaded prefab keeps its world pose.
		GameObject meshObject = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250000, null, true);
		meshObject.transform.parent = transform;
	}
	
	protected override void Update()
	{
		// This replaces the base Update entirely; nothing runs until the object is created and
		// active.
		if(! _IsCompleteCreate || ! _IsActive)
			return;
		
		if(_StateMachine != null)
			_StateMachine.Update();
	}
	
	public override PuppetStateHandler GetStateHandler()
	{
		return _stateHandler;
	}
}
