/*
 * Runs a pet's active skill. On entry it finds the right-hand weapon bone, plays the skill1 clip
 * once, and spawns a casting effect on the pet and a particle on the weapon bone. An Attack
 * animation event adds a particle at the pet's feet that depends on the pet's grade. Leave removes
 * all three visuals through their managers by hash code. Attack events are not consumed here, so
 * base.OnMessage still receives them after this state reacts.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class PetBugbearWizardActiveState : PetActiveState 
{
	protected SimpleEffect _castingEffect;
	protected SimpleParticle _particle_weapon;
	protected SimpleParticle _particle_bottom;
	protected Transform _weaponTrans;

	public PetBugbearWizardActiveState(PetBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();

		if (_weaponTrans == null)
		{
			// The bone lookup is cached across entries because the field is only filled while it
			// is null.
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
		}

		_owner._AnimationController.Play("skill1", WrapMode.Once, false);

		_castingEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("effect"), "AssetBundleCacheNoDelete", _owner.transform);
		_particle_weapon = ParticleManager.Instance.CreateParticle(_owner.GetEffectPathKey("weapon"), "AssetBundleCacheNoDelete", _weaponTrans);
	}

	public override void Leave()
	{
		base.Leave();

		if (_castingEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_castingEffect.GetHashCode());
			_castingEffect = null;
		}

		if (_particle_weapon != null)
		{
			ParticleManager.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}

		if (_particle_bottom != null)
		{
			ParticleManager.Instance.DeleteParticle(_particle_bottom.GetHashCode());
			_particle_bottom = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:		// 에니메이션 관련 이벤트.
				AnimationEvent aniEvt = evt as AnimationEvent;
				switch (aniEvt._AniEventType)
				{
					case AnimationEventType.Attack:
						// With no summoner, or a dead one, the method returns true at once and
						// base.OnMessage never sees the event.
						if(null == _owner._Summoner || _owner._Summoner._IsDie)
						{
							return true;
						}

						// The effect name is built from the grade; for example, grade 2 gives
						// "atk01_lv2".
						_particle_bottom = ParticleManager.Instance.CreateParticle(_owner.GetEffectPathKey("atk01_lv" + _owner._Grade), "AssetBundleCacheNoDelete", _owner.transform);

						ret = false; // 다른곳에서도 Attack 이벤트를 받아서 처리해야하기 때문에 false를 리턴해서 넘긴다.
					break;
				}
				break;
		}

		if (ret)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
