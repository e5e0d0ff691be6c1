/*
 * Movement controller for Actor owners. Movement goes through the actor's navigation agent, and
 * outside pushes become ActorOutsideForce objects bound to the same actor.
 */
using UnityEngine;

#region ActorMoveController
/// <summary>
/// <para> 설        명 : 액터의 이동 제어 클래스 </para>
/// </summary>
public class ActorMoveController : ObjectMoveController
{
	// Protectd ================================================================
	protected Actor _actor;

	// Override Function =======================================================
	public override void Init(ObjectBase owner)
	{
		_owner = owner;

		// The cast gives null when the owner is not an Actor, and every later member reads _actor,
		// so Init must receive an Actor.
		_actor = _owner as Actor;
		_selfMove = new ActorSelfMove(_actor);
		_IsStiff = false;
	}

	public override void MoveOwner(Vector3 moveDelta)
	{
		// With no agent, or a disabled one, the delta is dropped and the owner does not move.
		if (_actor._NavAgentController != null && _actor._NavAgentController.enabled == true)
			_actor._NavAgentController.Move(moveDelta);
	}

	protected override OutsideForce MakeForce(ObjectBase owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, OutsideForce.MoveType moveType, int id)
	{
		// The force is built for the cached _actor rather than the owner argument.
		return new ActorOutsideForce(_actor, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
	}
	
	//fixedUpdate에서 calc_step 마다 계산할 이동량.
	protected override void ExecuteMoveDelta()
	{
	}
}
#endregion
