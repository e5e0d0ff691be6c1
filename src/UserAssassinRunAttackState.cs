/*
 * Runs the Assassin's running attack. When the animation starts, it clones and sends the owner's
 * run-attack buffs and stores the targets they reach. Update then spawns one hit effect per frame,
 * aimed from the owner toward a stored target. Leave spawns the rest at once, then deletes every
 * hit effect and the attack effect.
 */
using UnityEngine;
using OBTARIX;
using System;
using Define;
using System.Collections.Generic;

public class UserAssassinRunAttackState : UserPlayerRunAttackState
{
	protected SimpleEffect _attackEffect;
	protected List<SimpleEffect> _hitEffects01 = new List<SimpleEffect>();
	/// <summary>
	/// Replaced by the search result on StartAni and drained one entry per Update.
	/// </summary>
	protected List<ObjectBase> _targets = new List<ObjectBase>();
	public UserAssassinRunAttackState(Player owner) : base(owner) { }

	public override void Update()
	{
		base.Update();
		if(0 < _targets.Count)
		{
			MakeEffect(_targets[0]);
			_targets.RemoveAt(0);
		}
	}

	protected void MakeEffect(ObjectBase obj)
	{
		if(obj == null) return;

		// The effect is placed at the owner's position without a parent and turned to face the
		// target.
		Vector3 dirv = (obj.transform.position - _owner.transform.position).normalized;
		var eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565503,
																				"AssetBundleCacheAutoDelete",
																				_owner.transform.position);
		eff._RootObject.transform.forward = dirv;
		_hitEffects01.Add(eff);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if(evt == null) return false;

		bool isFlag = false;

		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animEvent = evt as AnimationEvent;
					switch(animEvent._AniEventType)
					{
						case AnimationEventType.SpawnEffect: {
							switch(animEvent._KeyName.ToLower() )
							{
								case "runattack":
									_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
																													"AssetBundleCacheAutoDelete",
																													_owner.transform);
									isFlag = true;
									break;
							}

						} break;

						case AnimationEventType.StartAni:
              {
                  List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_owner._RunAttackBuffs);
                  _owner.SetSendBuffEvents(cloneBuffs);
                  _targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(cloneBuffs);
                  isFlag = true;
              } break;

						default:
							break;
					}

				} break;


			default:
				break;
		}

		if(!isFlag) return base.OnMessage(senderObj , evt);
		return isFlag;
	}

	public override void Leave()
	{
		base.Leave();
		// Targets not yet reached get their effect now, and the deletion loop below removes it
		// with the others.
		for(int i = 0 , max = _targets.Count; i < max; i++)
			MakeEffect(_targets[i]);
		_targets.Clear();

		for(int i = _hitEffects01.Count -1; 0 <= i; i--)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffects01[i].GetHashCode());
		}
		_hitEffects01.Clear();

		if(_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEffect.GetHashCode() );
			_attackEffect = null;
		}
	}
}
