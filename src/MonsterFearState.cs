/*
 * A timed fear on top of MonsterAbnormalState. It loops the run clip, marks Fear on the owner and
 * attaches a fear effect raised by the owner's height. After the base timer logic each frame, it
 * turns the monster away from a source point and moves it through the nav agent at half its run
 * speed. SetActionValue accepts the source position as an optional second argument.
 */
using UnityEngine;

public class MonsterFearState : MonsterAbnormalState
{
	protected Vector3? _startPos				= null;

	public MonsterFearState(MonsterRootBase owner) : base(owner)
	{
	}

	protected override string GetClipName()
	{
		return Constants.ActorCommonAniName.run_001.FastToString();
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Fear, mark);
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.
			CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FearEffect),
			"AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height, 0f);
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			float time = (float)args[0];

			_abnormalTime = time;
			_elapsedTime = 0f;
		}

		// A second argument that is not a Vector3 leaves any earlier source position in place.
		if (args.Length >= 2)
		{
			if (args[1] is Vector3)
			{
				_startPos = (Vector3)args[1];
			}
		}
	}

	public override void Update()
	{
		base.Update();

		Vector3 fearDir = Vector3.zero;

		if (_startPos != null)
		{
			// Flees along the line from the fear source. With no source it backs away from its
			// initial facing.
			fearDir = (_owner.transform.position - _startPos.Value).normalized;
		}
		else
		{
			fearDir = -_owner.transform.forward;
			// The point one unit ahead of the current facing becomes the source, so later frames
			// keep fleeing away from it.
			_startPos = _owner.transform.position - fearDir;
		}
		
		// The Y component is dropped so the monster stays level while facing the flee direction.
		_owner.transform.LookAt(_owner.transform.position + new Vector3(fearDir.x, 0f, fearDir.z));
		_owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(fearDir * _owner._RunSpeed * 0.5f * Time.deltaTime, 0.5f));	// 수치는 임의 판단.
	}

	public override void Leave()
	{
		base.Leave();

		// Cleared so the next fear without a source derives its own point again.
		_startPos = null;
	}
}
