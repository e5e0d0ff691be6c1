/*
 * Runs a two-phase assassin skill: Enter plays the start clip, saves the mesh scale and reads the
 * hide time and search range from a ProjDamageEvent buff. The start clip's EndAni event then
 * begins a timed hidden phase with invincibility. Once that time has passed, Update searches for
 * an enemy in range, falling back to _AssassinRoot. It then moves the owner onto the target,
 * restores the mesh scale and plays the attack clip once. Later frames go to base.Update.
 * Animation events spawn particles and apply damage buffs, and Leave restores the saved scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowStepSkill : AssassinSkillBase
{
	/// <summary>
	/// _IsHide is set by the EndAni event and gates all of Update; _IsAttack makes the teleport and
	/// attack happen a single time per Enter.
	/// </summary>
	private bool _IsHide = false;
	private bool _IsAttack = false;

	/// <summary>
	/// Time.time recorded at the EndAni event; Update measures the hidden phase from it.
	/// </summary>
	private float _HideStart = 0;

	/// <summary>
	/// Captured in Enter and written back both when the attack starts and in Leave.
	/// </summary>
	private Vector3	_prevScale = Vector3.one;

	private string _startAnimName = "skill02_001";
	private string _atkAnimName = "skill02_002";
	private string _atkBoomEffectName = "skill02_002_boom";

	/// <summary>
	/// These defaults are overwritten by buff data in Enter and are not reset there, so a later
	/// Enter with no ProjDamageEvent keeps the previous values.
	/// </summary>
	private float _HideEnd = 1.0f;
	/// <summary>
	/// Used as a search radius only after scaling by 0.01, so the default 8.0 becomes 0.08.
	/// </summary>
	private float _findlength = 8.0f;

	public ShadowStepSkill() : base()
	{
	}

	public override void Enter()
	{
		// Reset on every entry because Update switches _AnimationFileName to the attack clip; it
		// must be set before base.Enter runs.
		_AnimationFileName = _startAnimName;

		base.Enter();
		
		if ((_ownerRoot._PartsController != null) && (_ownerRoot._PartsController._MeshObject != null))
		{
			_prevScale = _ownerRoot._PartsController._MeshObject.transform.localScale;
		}
		else
		{
			_prevScale = Vector3.one;
		}
		
		// Cleared so Update does nothing until the start clip's EndAni event arrives.
		_IsHide = false;
		_IsAttack = false;
		
		// get hide, search length
		var buffs_packet = GameUtil.GetBuffs(_MyCode, _AssassinRoot);
		// If several ProjDamageEvent buffs are present, the last one wins; _ProjLifeValue becomes
		// the hide seconds and _ProjLifeCount the search length.
		for (int i = 0; i < buffs_packet.Count; i++)
		{
			var pDmg = buffs_packet[i] as ProjDamageEvent;
			if (pDmg != null)
			{
				_HideEnd = pDmg._ProjLifeValue;
				_findlength = pDmg._ProjLifeCount;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		// Like Enter, this checks _PartsController for null.
		if (_ownerRoot._PartsController != null && _ownerRoot._PartsController._MeshObject)
		{
			_ownerRoot._PartsController._MeshObject.transform.localScale = _prevScale;
		}
	}

	public override void PrepareAssets()
	{
		// Each effect level from 1 to 4 registers three asset codes; any other level registers
		// nothing.
		switch (_effectLevel)
		{
			case 1:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570108);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570109);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570110);
				break;
			case 2:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570108);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570128);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570129);
				break;
			case 3:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570108);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570128);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570139);
				break;
			case 4:
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570108);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570149);
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570150);
				break;
		}
	}

	public override void PreLoadEffects()
	{
		SimpleParticle particle = null;

		// Each of the three particles is created and deleted at once, so no instance stays alive;
		// a null result is just skipped.
		particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName(_startAnimName)), "AssetBundleCacheNoDelete");

		if (particle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode());
		}

		particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName(_atkAnimName)), "AssetBundleCacheNoDelete");

		if (particle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode());
		}

		particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			_AssassinRoot.GetEffectPathKey(GetEffectKeyName(_atkBoomEffectName)), "AssetBundleCacheNoDelete");

		if (particle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode());
		}
	}

	public override void Update()
	{
		if (!_IsHide)
		{
			return;
		}

		// if not, attack
		if (Time.time - _HideStart < _HideEnd)
		{
			return;
		}

		// only one time?
		if (!_IsAttack)
		{
			_IsAttack = true;

			// Fast attackers get a shorter invincibility: 0.6 with _AtkSpeed 1.5 becomes 0.4,
			// while speeds of 1.0 or less leave it unchanged.
			float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
			if (0 < unbeatable)
			{
				float atkSpeed = _ownerRoot._AtkSpeed;
				if (1.0f < atkSpeed) unbeatable /= atkSpeed;
				_ownerRoot.SetInvincible(unbeatable);
			}

			// get target Object
			ObjectBase target = GameUtil.SearchEnemy(_ownerRoot, _findlength * 0.01f, 360);

			// With no live target, the owner moves onto _AssassinRoot and the critical check is
			// skipped.
			if (target == null || target._IsDie)
			{
				target = _AssassinRoot;
			}
			else
			{
				// critical check
				GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);
			}

			// change my props
			_ownerRoot.LookTarget(target.transform);
			// Position and rotation are copied after LookTarget, so the final facing is the
			// target's own rotation.
			_ownerRoot.transform.position = target.transform.position;
			_ownerRoot.transform.rotation = target.transform.rotation;
			NetProxy.ObjectProxy.Direction(_AssassinRoot);

			_AnimationFileName = _atkAnimName;

			if (_ownerRoot._PartsController != null && _ownerRoot._PartsController._MeshObject)
			{
				_ownerRoot._PartsController._MeshObject.transform.localScale = _prevScale;
			}

			// Plays once at the assassin's attack speed; every later frame takes the else branch
			// to base.Update.
			_ownerRoot._AnimationController.Play(_AnimationFileName, _AssassinRoot._AtkSpeed, WrapMode.Once);
		}
		else
		{
			base.Update();
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
					AnimationEvent ae = evt as AnimationEvent;
					switch (ae._AniEventType)
					{
						case AnimationEventType.SpawnParticle:
							{
								// The key is lowercased so it can match _atkBoomEffectName. The
								// boom particle is spawned under the assassin and then moved under
								// ParticleManager's transform.
								string pName = ae._KeyName.ToLower();
								SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
									_AssassinRoot.GetEffectPathKey(GetEffectKeyName(pName)), "AssetBundleCacheNoDelete", _AssassinRoot.transform);

								if (particle != null)
								{
									if (pName == _atkBoomEffectName)
									{
										particle.SetParent(ParticleManager.Instance.transform);
									}
									particle.SetPlaySpeed(_ownerRoot._AtkSpeed);
								}

								result = true;
							}
							break;

						// result stays false here, so base.OnMessage also receives the EndAni
						// event.
						case AnimationEventType.EndAni:
							_IsHide = true;
							_HideStart = Time.time;
							_ownerRoot.SetInvincible(_HideEnd);
							break;

						case AnimationEventType.Attack:
							{
								// get buffs(already check it's myBuff)
								List<BuffEvent> buffs_packet = GameUtil.GetBuffs(_MyCode, _AssassinRoot);

								SetDamageValue(buffs_packet, 1.0f);

								List<ObjectBase> buffs_target = new List<ObjectBase>();
								List<ObjectBase> distribution = new List<ObjectBase>();

								// search targets
								buffs_target = ObjectManager.Instance.SearchBuffsTargets(buffs_packet);

								// check die
								for (int i = buffs_target.Count - 1; 0 <= i; i--)
								{
									// Iterates backwards so RemoveAt does not shift entries not
									// yet visited; only non-null targets with _IsDie set are kept.
									if (buffs_target[i] == null || !buffs_target[i]._IsDie)
									{
										buffs_target.RemoveAt(i);
									}
								}

								distribution = ObjectManager.Instance.AutoDistributionBuffs(buffs_packet);

								// remove already end buffs
								for (int i = distribution.Count - 1; 0 <= i; i--)
								{
									// Drops null entries and anything still in buffs_target; hit
									// feedback plays only if something remains.
									if (distribution[i] == null || buffs_target.Contains(distribution[i]))
									{
										distribution.RemoveAt(i);
									}
								}

								if (0 < distribution.Count)
								{
									PlayHittingSense();
								}

								_AssassinRoot.isAttackInputUpdate = false;

								result = true;
							}
							break;
					}
					break;
			}
		}

		// Events this skill did not mark as handled fall through to the base class.
		if (result == false)
		{
			return base.OnMessage(senderObj, evt);
		}

		return result;
	}
}
