/*
 * Runs the werewolf skill numbered 2, whose hits land both along the path the owner travelled and
 * around its body. StartSkillAnimation records the start position and spawns one body effect and
 * two hand effects. Each Attack animation event then sends two buff batches. Leave deletes the
 * effects and clears the start position.
 */
using UnityEngine;
using System.Collections.Generic;

public class WereWolfSkillAction2State : MonsterSkillStateBase
{
	protected Transform _leftHand = null;
	protected Transform _rightHand = null;
	protected SimpleEffect _effect = null;
	protected SimpleEffect _leftEffect  = null;
	protected SimpleEffect _rightEffect  = null;
	/// <summary>
	/// Holds the position at the start of the skill animation. It is null outside the skill, and
	/// attacks then measure a travel distance of 0.
	/// </summary>
	protected Vector3? _startPos = null;


	public WereWolfSkillAction2State (MonsterRootBase owner) : base(owner)
	{

	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter ()
	{
		base.Enter();
	}


	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// Hand bones are looked up by name once and cached on the state for later casts.
		if(_leftHand == null)
		{
			_leftHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
		}
		if(_rightHand == null)
		{
			_rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Hand");
		}

		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("2"), "AssetBundleCacheAutoDelete", _owner.transform);
		_leftEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("2_lhand"), "AssetBundleCacheAutoDelete", _leftHand);
		_rightEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("2_rhand"), "AssetBundleCacheAutoDelete", _rightHand);

		_startPos = _owner.transform.position;
	}

	public override void Leave()
	{
		base.Leave();

		// Each effect is deleted by its hash code and then nulled, so a repeated Leave deletes
		// nothing.
		_startPos = null;

		if(_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0);
			_effect = null;
		}
		if(_leftEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_leftEffect.GetHashCode(), 0);
			_leftEffect = null;
		}
		if(_rightEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_rightEffect.GetHashCode(), 0);
			_rightEffect = null;
		}
	}

	public override void Update ()
	{
		base.Update();
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		// Only Attack animation events are handled, and they return true. Every other event
		// returns false without reaching base.OnMessage.
		bool ret = false;

		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent _evt = evt as AnimationEvent;
				switch(_evt._AniEventType)
				{
				case AnimationEventType.Attack:
					{
						List<BuffEvent> lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						float dist = 0f;
						// dist is the distance moved since the animation began, and effPos steps
						// back that far along the current facing. Example: start (0,0,0), now
						// (0,0,4) facing +z gives dist 4 and effPos (0,0,0).
						if(_startPos != null)
						{
							dist = Vector3.Distance(_startPos.Value, _owner.transform.position );
						}
						Vector3 effPos = _owner.transform.position-_owner.transform.forward*dist;
						foreach(var elem in lst)
						{
							elem._BuffReach = dist;
							elem._TargetPos = effPos;
						}
						ObjectManager.Instance.AutoDistributionBuffs(lst);


						// A second list is taken from _BuffEvents instead of reusing lst. Its
						// reach is 1.5 × the owner's radius, so a radius of 2 gives 3.
						lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						foreach(var elem in lst)
						{
							elem._BuffReach = _owner._Radius*1.5f;
						}
						ObjectManager.Instance.AutoDistributionBuffs(lst);

						ret = true;
					}
				break;
				default:
				break;
				}
			}
		break;
		default:
		break;
		}

		return ret;
	}
}
