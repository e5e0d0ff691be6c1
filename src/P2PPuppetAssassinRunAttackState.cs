/*
 * Adds assassin hit visuals to the puppet run attack. A StartAni key passes the owner's run-attack
 * buffs, taken through GameUtil.CloneBuffList, to SetSendBuffEvents and stores the targets they
 * reach. Update then spawns one effect per frame, turned from the owner toward the next queued
 * target. A SpawnEffect key named runattack creates the attack effect attached to the owner. Leave
 * flushes the rest of the queue at once and deletes every effect this state created.
 */
using System.Collections.Generic;
using UnityEngine;

public class P2PPuppetAssassinRunAttackState : P2PPuppetPlayerRunAttackState {
	protected SimpleEffect _attackEffect;
	protected List<SimpleEffect> _hitEffects01 = new List<SimpleEffect>();

	static Dictionary<string, int> bip = null;

	/// <summary>
	/// A queue consumed from the front, one target per Update. A new StartAni replaces it, so
	/// targets still waiting from an earlier key get no effect.
	/// </summary>
	protected List<ObjectBase> _targets = new List<ObjectBase>();

	public P2PPuppetAssassinRunAttackState(P2PPuppetStateHandler handler) : base(handler) { }

	public override void Update() {
		base.Update();

		if(_targets.Count > 0) {
			MakeEffect(_targets[0]);
			_targets.RemoveAt(0);
		}
	}
	/// <summary>
	/// Null targets are skipped. The effect is placed at the owner, faced along the normalized
	/// owner-to-target direction, and kept in _hitEffects01 so Leave can delete it.
	/// </summary>
	protected void MakeEffect(ObjectBase obj) {
		if(obj == null) {
			return;
		}

		Vector3 dir = (obj.transform.position - _handler._Owner.transform.position).normalized;
		SimpleEffect attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565503, "AssetBundleCacheAutoDelete", _handler._Owner.transform.position, default(Quaternion?), null, null);
		attackEffect._RootObject.transform.forward = dir;
		_hitEffects01.Add(attackEffect);

	}
	public override bool OnMessage(object senderObj, BaseEvent evt) {
		if(evt == null) {
			return false;
		}
		bool result = false;
		switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvt = evt as AnimationEvent;
				switch (aniEvt._AniEventType) {
					case AnimationEventType.SpawnEffect:
						// Key names are compared in lower case, so any casing of runattack
						// matches. Other spawn keys leave result false and fall through to the
						// base class.
						switch (aniEvt._KeyName.ToLower()) {
							case "runattack":
								_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
								result = true;
								break;
						}
						break;
					case AnimationEventType.StartAni:
							{
								// The same list is both handed to SetSendBuffEvents and used for
								// the target search.
								List<BuffEvent> attackBuffList = GameUtil.CloneBuffList(_handler._Owner._RunAttackBuffs);
								_handler._Owner.SetSendBuffEvents(attackBuffList);

								_targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(attackBuffList);
							}
							result = true;
						break;
				}

				break;
		}
		// Anything not handled here, such as other animation keys or non-animation events, goes to
		// the base run-attack state.
		if (!result) {
			return base.OnMessage(senderObj, evt);
		}
		return result;
	}
	public override void Leave() {
		base.Leave();

		for(int i = 0; i < _targets.Count; ++i) {
			MakeEffect(_targets[i]);
		}
		_targets.Clear();

		// Each effect is deleted by its hash code with no delay, walking the list backwards before
		// clearing it.
		for(int i = _hitEffects01.Count - 1; i >= 0; --i) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffects01[i].GetHashCode(), 0.0f);
		}
		_hitEffects01.Clear();

		if(_attackEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode(), 0.0f);
			_attackEffect = null;
		}
	}
}
