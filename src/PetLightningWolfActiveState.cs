/*
 * Runs the lightning wolf's active skill. Enter places a skill effect in world space and plays the
 * one-shot skill animation, and Leave removes the effect. Each Attack animation event sends the
 * skill's buffs, minus one buff code, while the summoner lives.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;

public class PetLightningWolfActiveState : PetActiveState {
	protected SimpleEffect _skillEffect;
	
	public PetLightningWolfActiveState(PetBase owner) : base(owner) {
	}
	
	public override void Enter() {
		base.Enter();
		
		_skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk01"), 
			"AssetBundleCacheNoDelete",
			_owner.transform, 
			null);

		_skillEffect.SetOwner(_owner);
		// Parenting under EffectManager leaves the effect where it was created instead of letting
		// it follow the wolf.
		_skillEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		_owner._AnimationController.Play("skill1", WrapMode.Once, false);
	}
	
	public override void Leave() {
		base.Leave();

		if (_skillEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect.GetHashCode(), 0f);
			_skillEffect = null;
		}
	}

	public override void Update ()
	{
		base.Update ();
	}

	private void OustBuff() {
		List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
		// Walks backward so RemoveAt never shifts unvisited items; only buffs with code 330130010
		// remain.
		for (int i = buffs.Count - 1; i >= 0; i--) {
			if (buffs[i]._BuffCode != 330130010) {
				buffs.RemoveAt(i);
			}
		}

		_owner.SetSendBuffEvents(buffs);
		SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffs );
	}

	public override bool OnMessage(object senderObj, BaseEvent evt) {
		bool ret = false;

		switch (evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvt = evt as AnimationEvent;
			switch (animationEvt._AniEventType) {
			case AnimationEventType.Attack:
				#region bug fix
				// With no living summoner, the event is consumed and nothing is sent.
				if (_owner._Summoner == null || _owner._Summoner._IsDie) {
					return true;
				}
				#endregion

				List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
				// Removes every buff with code 330130010. Going from the end means two adjacent
				// matches are both removed.
				for (int i = buffs.Count - 1; i >= 0; i--) {
					if (buffs[i]._BuffCode == 330130010) {
						buffs.RemoveAt(i);
					}
				}
				_owner.SetSendBuffEvents(buffs);

				List<ObjectBase> hitObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffs );

				if (hitObjs.Count > 0) {
					ShakeCamera();
				}

				ret = true;
				break;
			}
			break;
		}
		
		if (ret) {
			return ret;
		} else {
			return base.OnMessage (senderObj, evt);
		}
	}
}
