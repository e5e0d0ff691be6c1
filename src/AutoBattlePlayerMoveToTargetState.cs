/*
 * Keeps a companion following the hero. Every frame the destination is the hero's root transformed
 * by the owner's _Offset, snapped to the navmesh. The owner idles, facing the hero's forward, once
 * within 0.008 of its path's end or after standing still for more than a second. It also idles as
 * soon as it has no target object.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class AutoBattlePlayerMoveToTargetState  : AutoBattlePlayerStateBase
{

    protected float _detectDistance;
	protected float							_stayTime				= 0.0f;
	protected Vector3						_stayPos				= new Vector3(0,0,0);


	public AutoBattlePlayerMoveToTargetState(Player owner) : base(owner)
	{
		// Arrival threshold compared against remainingDistance.
		_detectDistance = 0.008f;
	} 

	public override void Enter()
    {
        base.Enter();

		// The zero vector marks the stay position as unset; CheckStay fills it on its first call.
		_stayPos	= new Vector3(0, 0, 0);
		_stayTime	= 0.0f;

		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString());

        _owner._NavAgentController.speed = _owner._RunSpeed;
        SetDest();
    }

    public override void Update()
    {
		if(CheckInput())
		{
			return;
		}

        SetDest();

        // Arrival and being stuck both end the follow in the same way.
        if (_owner._NavAgentController.remainingDistance < _detectDistance || CheckStay())
        {
			_owner.transform.LookAt(_owner.transform.position + SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.forward);

            _owner.ChangeState(ObjectState.AutoPlayerIdle);
			return;
        }

    }

    public override void Leave()
    {
		base.Leave();

		_owner._NavAgentController.speed = _owner._RunSpeed;
		_owner._NavAgentController.Stop();
    }

    protected bool CheckStay()
    {
		if (_stayPos == new Vector3(0,0,0))
		{
			_stayPos = _owner.transform.position;
			return false;
		}

		// Still means under 0.001 on the flat plane; e.g. at 60 fps, about 61 still frames push
		// _stayTime past 1.0.
		if (GameUtil.FlatDistace(_owner.transform.position, _stayPos) < 0.001f)
		{
			_stayTime += Time.deltaTime;
		}
		else
		{
			_stayPos = _owner.transform.position;
			_stayTime = 0.0f;
		}

		if (_stayTime > 1.0f)
		{
			return true;
		}
		return false;
    }

    protected void SetDest()
    {

		// _Offset is in the hero root's local space, so the follow spot turns with the hero.
		Vector3 dest = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.TransformPoint(_owner._Offset);

		UnityEngine.NavMeshHit hit;
		// Snaps only within 0.03; a farther point is used as is.
		if(UnityEngine.NavMesh.SamplePosition(dest, out hit, 0.03f , NavMesh.AllAreas))
		{
			dest = hit.position;
		}
		// Following continues only while the owner has a target object.
		if ( _owner._TargetObject != null)
		{
			_owner._NavAgentController.UpdatePath(dest);

			Vector3 dir = (_owner._NavAgentController._Agent.pathEndPosition - _owner.transform.position).normalized;
			_owner.transform.LookAt(_owner._NavAgentController._Agent.pathEndPosition + dir * _owner._NavAgentController._Agent.angularSpeed);	
		}
		else
		{
			_owner.ChangeState(ObjectState.AutoPlayerIdle);
		}
	}
}
