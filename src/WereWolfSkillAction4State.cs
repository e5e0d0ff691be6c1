/*
 * Runs the werewolf skill numbered 4, a two-part attack that shows extra effects only for bosses.
 * StartSkillAnimation caches the hand bones, records the start position and spawns the first
 * effect set. An "atk04b" SpawnEffect event adds the second set, and Leave removes both. A "look"
 * event turns the owner toward its target and restarts the distance measurement. Each Attack event
 * sends one buff batch along the travelled path and one around the body.
 */
using UnityEngine;
using System.Collections.Generic;

public class WereWolfSkillAction4State : MonsterSkillStateBase
{
	protected Transform _leftHand = null;
	protected Transform _rightHand = null;
	protected SimpleEffect _atk1Effect = null;
	protected SimpleEffect _atk1Effect_LHand = null;
	protected SimpleEffect _atk1Effect_RHand = null;
	protected SimpleEffect _atk2Effect  = null;
	protected SimpleEffect _atk2Effect_LHand  = null;
	/// <summary>
	/// This is set at animation start and reset by each "look" event. It is null after Leave, and
	/// attacks then use a distance of 0.
	/// </summary>
	protected Vector3? _startPos = null;


	public WereWolfSkillAction4State (MonsterRootBase owner) : base(owner)
	{

	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter ()
	{
		base.Enter();
	}


	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		if(_leftHand == null)
		{
			_leftHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
		}
		if(_rightHand == null)
		{
			_rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Hand");
		}
		// The start position is recorded before the effects spawn. Attack reach is measured from
		// here unless a look event resets it.
		_startPos = _owner.transform.position;
		SpawnFirstAttackEffect();
	}

	private void SpawnFirstAttackEffect()
	{
		bool isBoss = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Boss);
		// Non-boss owners get no effects from this state. The fields stay null and Leave's
		// deletions skip them.
		if(isBoss == false){ return; }

		// The body effect is parented to the owner, and the hand effects to the cached bones.
		_atk1Effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk04a"), "AssetBundleCacheAutoDelete", _owner.transform);
		_atk1Effect_LHand = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk04a_lhand"), "AssetBundleCacheAutoDelete", _leftHand);
		_atk1Effect_RHand = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk04a_rhand"), "AssetBundleCacheAutoDelete", _rightHand);
	}

	private void DeleteFirstAttackEffect()
	{
		if(_atk1Effect != null)
		{
			EffectManager.Instance.DeleteEffect(_atk1Effect.GetHashCode(), 0);
			_atk1Effect = null;
		}
		if(_atk1Effect_LHand != null)
		{
			EffectManager.Instance.DeleteEffect(_atk1Effect_LHand.GetHashCode(), 0);
			_atk1Effect_LHand = null;
		}
		if(_atk1Effect_RHand != null)
		{
			EffectManager.Instance.DeleteEffect(_atk1Effect_RHand.GetHashCode(), 0);
			_atk1Effect_RHand = null;
		}
	}

	private void SpawnSecondAttackEffect()
	{
		bool isBoss = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Boss);
		// This uses the same boss check. The second set has only a body effect and a left-hand
		// effect.
		if(isBoss == false){ return; }

		_atk2Effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk04b"), "AssetBundleCacheAutoDelete", _owner.transform);
		_atk2Effect_LHand = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk04b_lhand"), "AssetBundleCacheAutoDelete", _leftHand);
	}

	private void DeleteSecondAttackEffect()
	{
		if(_atk2Effect != null)
		{
			EffectManager.Instance.DeleteEffect(_atk2Effect.GetHashCode(), 0);
			_atk2Effect = null;
		}
		if(_atk2Effect_LHand != null)
		{
			EffectManager.Instance.DeleteEffect(_atk2Effect_LHand.GetHashCode(), 0);
			_atk2Effect_LHand = null;
		}
	}

	public override void Leave()
	{
		base.Leave();

		_startPos = null;

		// Both sets are cleared on every Leave whether they were spawned or not, because null
		// fields are skipped.
		DeleteFirstAttackEffect();
		DeleteSecondAttackEffect();
	}

	public override void Update ()
	{
		base.Update();
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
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
					// Index 0 and any other index run the same steps. First comes a batch reaching
					// the distance travelled since _startPos, aimed that far behind the owner
					// along its facing. Then comes a batch reaching 1.5 × the owner's radius.
					if(_evt._KeyIndex == 0)
					{
						List<BuffEvent> lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						float dist = 0f;
						if(_startPos != null)
						{
							dist = Vector3.Distance(_startPos.Value, _owner.transform.position );
						}
						// Example: a look at (2,0,0) followed by a lunge to (2,0,5) facing +z
						// gives dist 5 and effPos (2,0,0).
						Vector3 effPos = _owner.transform.position-_owner.transform.forward*dist;
						foreach(var elem in lst)
						{
							elem._BuffReach = dist;
							elem._TargetPos = effPos;
						}
						ObjectManager.Instance.AutoDistributionBuffs(lst);


						// A fresh list is taken from _BuffEvents for the body-radius batch. A
						// radius of 2 gives a reach of 3.
						lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						foreach(var elem in lst)
						{
							elem._BuffReach = _owner._Radius*1.5f;
						}
						ObjectManager.Instance.AutoDistributionBuffs(lst);
					}
					else
					{
						List<BuffEvent> lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						float dist = 0f;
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


						lst = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents (lst);
						foreach(var elem in lst)
						{
							elem._BuffReach = _owner._Radius*1.5f;
						}
						ObjectManager.Instance.AutoDistributionBuffs(lst);
					}
					ret = true;
				}
				break;
				case AnimationEventType.Other:
				{
					// Names are compared in lower case. "lookend" does nothing, but the event is
					// still consumed because ret is set after this switch.
					switch(_evt._KeyName.ToLower())
					{
					case "lookend":
						{

						}
					break;
					case "look":
						{
							// Without a target the owner keeps its facing, but the start position
							// is still reset.
							if(_owner._TargetObject != null)
							{
								_owner.transform.LookAt(_owner._TargetObject.transform);
							}

							// Because of this reset, the next Attack measures distance from the
							// re-aim point and not from the animation start.
							_startPos = _owner.transform.position;
						}
					break;
					}
					ret = true;
				}
				break;
				case AnimationEventType.SpawnEffect:
					{
						// SpawnEffect leaves ret false, so these events also reach base.OnMessage
						// afterwards.
						if(_evt._KeyName.ToLower() == "atk04b")
						{
							SpawnSecondAttackEffect();
						}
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

		// Attack and Other events stop here. SpawnEffect and all other events go on to the base
		// handler.
		if(ret)
		{
			return true;
		}
		return base.OnMessage (senderObj, evt);
	}
}
