/*
 * Sets up a monster gate that waits, opens to summon monsters, closes and can be destroyed.
 * InitMeshObjectComponent looks up the registered destroy state and hands it the door object and
 * its death clip. If that state has not been registered yet, the door is never passed on.
 */
using UnityEngine;

public class MonsterGate : StageObjectBase
{
	#region StateMachine Override

	public override void InitStateMachine()
	{
		MonsterGateOpenState openState = new MonsterGateOpenState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectOpen, openState);

		MonsterGateIdleState idleState = new MonsterGateIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idleState);

		MonsterGateOpenWaitState openWaitState = new MonsterGateOpenWaitState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectOpenWait, openWaitState);

		MonsterGateCloseState closeState = new MonsterGateCloseState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectClose, closeState);

		MonsterGateDestroyState destroyState = new MonsterGateDestroyState(this);
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, destroyState);

		// Starts idle only after all five states are registered.
		ChangeState(Constants.ObjectState.StageObjectIdle);
	}

	/// <summary>
	/// The override has an empty body, so the base root setup does not run for gates.
	/// </summary>
	protected override void InitObjectRootComponent()
	{
	}
	
	public override void InitMeshObjectComponent()
	{
		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();

		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
		}

		_AnimationController.Initialize(this, "monster_gate_", Constants.Path.Effect_PATH + "Background/monseter_gate/");

		// Searches every child Animation for a name containing the door name, compared in lower
		// case. If several match, the last one found is used.
		Animation[] anims = this.transform.GetComponentsInChildren<Animation>();
		Transform doorTransform = null;
		for (int i = 0; i < anims.Length; i++)
		{
			if (anims[i].gameObject.name.ToLower().Contains("region001_boss_gatezone_gate"))
			{
				doorTransform = anims[i].transform;
			}
		}

		if (doorTransform != null)
		{
			GameObject doorObj = doorTransform.gameObject;
			if (doorObj != null)
			{
				// The door starts in its idle clip. Its die clip goes to the destroy state, which
				// plays it on entry.
				doorObj.animation.Play("region001_boss_gatezone_gate001_idle");

				State<object> destroyState = _StateMachine.GetState(Constants.ObjectState.StageObjectDestroy);
				MonsterGateDestroyState monsterGateDestroyState = destroyState as MonsterGateDestroyState;
				if (monsterGateDestroyState != null)
				{
					monsterGateDestroyState.SetDoor(doorObj, "region001_boss_gatezone_gate001_die");
				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	#endregion
}
