/*
 * A sleep built on MonsterAbnormalState that marks Sleep and shows a sleep effect above the mesh.
 * Once a buff event passes IsLeaveSleep, the timer stops driving the state. The monster then stays
 * asleep until its HP falls below the value recorded at that moment, and only then moves to
 * ActorNextActionThink.
 */
using UnityEngine;

public class MonsterSleepState : MonsterAbnormalState
{
	protected bool _isChange = false;
	protected float _prevHp = 0f;

	public MonsterSleepState(MonsterRootBase owner) : base(owner)
	{
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Sleep, mark);
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.
			CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SleepEffect),
			"AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height, 0f);
	}

	public override void Update()
	{
		// After the wake trigger, the base timer no longer runs and only an HP drop ends the
		// state.
		if (_isChange)
		{
			if (_owner._CurrentHp < _prevHp)
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			}
		}
		else
		{
			base.Update();
		}
	}

	public override void Leave()
	{
		base.Leave();

		// Reset so the next sleep starts from timer mode again.
		_isChange = false;
		_prevHp = 0f;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool consumed = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.BuffEvent:
					// The trigger only records the HP; consumed stays false, so the event still
					// reaches the base handler.
					if (ActorValueDetector.IsLeaveSleep(evt as BuffEvent))
					{
						_isChange = true;
						_prevHp = _owner._CurrentHp;
					}
					break;
			}
		}

		if (consumed)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
