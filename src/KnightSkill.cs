/*
 * Implements the knight's skill states. A shared base turns on super armor and lowers the
 * navigation avoidance priority while a skill runs, and two skills, quake and tornado, react to
 * animation events. Each skill loads a main buff list from its own code and a second list from its
 * code plus 100, then applies a clone of one list when an Attack animation event names it. Effects
 * are resolved through KnightBase.GetEffectPathKey with the skill's effect level, preloaded once
 * and spawned on SpawnEffect events.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class KnightSkillBase : Skill
{
	/// <summary>
	/// The owner's KnightBase component, cached in Init.
	/// </summary>
	protected KnightBase _knightRoot;
	
	/// <summary>
	/// -1 means no original priority is saved; Enter saves one only in that state, and Leave
	/// restores it and sets -1 again.
	/// </summary>
	protected int _orgAvoidancePriority = -1;
	protected int _DefaultAvoidancePriority = 5;
	protected int _SkillCodeCount = 1;
	
	override public void Init(GameObject owner, int skillCode)
	{
		base.Init(owner, skillCode);
		_knightRoot = _owner.GetComponent<KnightBase>();
	}
	
	override public void Enter()
	{
		base.Enter();
		
		_ownerRoot.SetSuperArmor(true);
		
		// Example: an agent priority of 50 is saved and replaced by 5; a second Enter without
		// Leave keeps 50 rather than saving 5, and Leave puts 50 back.
		if(_orgAvoidancePriority == -1)
		{
			_orgAvoidancePriority = _ownerRoot._NavAgentController._Agent.avoidancePriority;
			_ownerRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
		}

		ResetAttackCount();
	}
	
	protected void ResetAttackCount()
	{
		_ownerRoot.ResetAttackCount();
	}

	override public void Leave()
	{
		GameUtil.ResetPlayerSkillCritical(_ownerRoot);
		
		base.Leave();
		
		_ownerRoot.SetSuperArmor(false);

		if(_orgAvoidancePriority != -1)
		{
			_ownerRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}
	}
}

// 퀘이크 스킬
public class QuakeSkill : KnightSkillBase
{
	/// <summary>
	/// Local rotations of the weapon_r bone; the reverse one is the original turned 180 degrees
	/// about the bone's local X axis.
	/// </summary>
	protected Quaternion? _oriQuaternion = null;
	protected Quaternion? _reverseQuaternion = null;
	
	protected SimpleParticle _quakeParticle;
	
	/// <summary>
	/// Buffs of table code _MyCode + 100, applied by Attack with index 1.
	/// </summary>
	protected List<BuffEvent> _subBuffEvents;
	
	public QuakeSkill()
	{
		_AnimationFileName = "skill01_001";
		// _SkillCodeCount is passed to CheckUserSKillCritical in Enter.
		_SkillCodeCount = 2;
	}
	
	public override void SetTableData()
	{
		base.SetTableData();

		// Quake hits carry no progress direction, in both the main list and the +100 list.
		for(int j = 0, count = _BuffEvents.Count; j < count; ++j)
		{
			DamageEvent evt = _BuffEvents[j] as DamageEvent;
			
			if(evt != null)
			{
				evt._Direction = ProgressDirection.None;
			}
		}

		_subBuffEvents = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
		
		for(int j = 0; j < _subBuffEvents.Count; ++j)
		{
			DamageEvent evt = _subBuffEvents[j] as DamageEvent;
			
			if(evt != null)
			{
				evt._Direction = ProgressDirection.None;
			}
		}
	}
	
	public override void PrepareAssets()
	{
		// Registers only the particle for the current level, the same key GetEffectPathKey gives
		// "quake_particle" plus that level; other levels register nothing.
		switch(_effectLevel)
		{
		case 1: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565505); break;
		case 2: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565602); break;
		case 3: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565702); break;
		case 4: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565714); break;
		}
	}

	public override void PreLoadEffects()
	{
		// ParticleManager 를 통해서 생성하면 꺼지면서 Pool에 들어가버리니까.. 꺼지면 강제로 날려버리자.
		SimpleParticle baseParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("quake_particle" + _effectLevel), "AssetBundleCacheNoDelete", _owner.transform.position, null);
		// The particle is created only to load it and is deleted at once.
		if(baseParticle != null)
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(baseParticle.GetHashCode());
	}

	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
		// Invincibility shrinks with attack speeds above 1 but never grows: 0.6 s at speed 1.5
		// becomes 0.4 s, while at speed 0.8 it stays 0.6 s.
		float unbeatableTime = (float)DataTable.Instance.GetData(_MyCode, "unbeatable");
		if(unbeatableTime > 0.0f)
		{
			float atkSpeed = _ownerRoot._AtkSpeed;
			if(atkSpeed > 1.0f)
				unbeatableTime /= atkSpeed;
			_ownerRoot.SetInvincible(unbeatableTime);
		}
		
		base.Enter();
		
		// The rotations are captured once and reused; if the bone is missing they stay null and
		// the lookup is tried again on the next Enter.
		if(_oriQuaternion == null || _reverseQuaternion == null)
		{
			Transform weaponR = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
			if(weaponR != null)
			{
				_oriQuaternion = weaponR.localRotation;
				
				_reverseQuaternion = weaponR.localRotation * Quaternion.Euler(180.0f, 0, 0);
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// The reference is cleared so the next use spawns a new particle.
		if(_quakeParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_quakeParticle.GetHashCode(), 3.0f);
			_quakeParticle = null;
		}
	}
	
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent aniEvt = evt as AnimationEvent;
					switch(aniEvt._AniEventType)
					{
					// MovingStart is consumed without moving; MovingEnd stops movement.
					case AnimationEventType.MovingStart:
						isProcessed = true;
						break;
					case AnimationEventType.MovingEnd:
						_ownerRoot._MoveController.Stop();
						isProcessed = true;
						break;
					case AnimationEventType.Other:
						switch(aniEvt._KeyName.ToLower())
						{
						// "reverse" and "original" switch the weapon bone between the two
						// rotations cached in Enter.
						case "reverse":
							{
								Transform weaponR = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
								if(weaponR != null)
								{
									weaponR.localRotation = _reverseQuaternion.Value;
								}
								
								isProcessed = true;
							}
							break;
						case "original":
							{
								Transform weaponR = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
								if(weaponR != null)
								{
									weaponR.localRotation = _oriQuaternion.Value;
								}
								isProcessed = true;
							}
							break;
						}
						break;
					case AnimationEventType.SpawnEffect:
						switch(aniEvt._KeyName.ToLower())
						{
						case "quake":
							// The particle spawns at the knight's position and is moved under the
							// ParticleManager object, so it does not follow the knight. It plays
							// at the knight's attack speed.
							_quakeParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("quake_particle" + _effectLevel), "AssetBundleCacheNoDelete", _owner.transform.position);
							_quakeParticle.transform.parent = ParticleManager.Instance.gameObject.transform;
							_quakeParticle.SetPlaySpeed(_ownerRoot._AtkSpeed);
							isProcessed = true;
							break;
						}
						break;
					case AnimationEventType.Attack:
						// In PVP only the hero's own instance applies damage; otherwise every
						// instance does. The event counts as handled either way.
						if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
						{
							if(_ownerRoot.IsHero() == true)
							{
								List<ObjectBase> subjects = Attack(aniEvt._KeyIndex);
								if(subjects.Count > 0)
								{
									PlayHittingSense(true, false);
								}
							}
						}
						else
						{
							Attack(aniEvt._KeyIndex);
						}

						isProcessed = true;
						break;
					}
				}
				break;
			}
		}
		
		// Events not handled here fall through to the Skill base handler.
		if(isProcessed == false)
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return isProcessed;
	}
	
	/// <summary>
	/// Index 0 applies the main buffs and 1 the +100 buffs. The cloned list lets damage values be
	/// set without changing the table lists. PlayHittingSense runs when the hero hits at least one
	/// target.
	/// </summary>
	protected List<ObjectBase> Attack(int idx)
	{
		List<BuffEvent> evts = null;
		
		switch(idx)
		{
		case 0:
			evts = GameUtil.CloneBuffList(_BuffEvents);
			break;
		case 1:
			evts = GameUtil.CloneBuffList(_subBuffEvents);
			break;
		}
		
		SetDamageValue(evts, 1.0f);
		List<ObjectBase> subjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts);
		if(_ownerRoot.IsHero() == true && subjects.Count > 0)
		{
			PlayHittingSense(true, false);
		}

		return subjects;
	}
}

//-------------------------------------------------------------------------------

public class TornadoSkill : KnightSkillBase
{
	protected SimpleEffect _tornadoEffect;
	
	/// <summary>
	/// Second buff list from _MyCode + 100, applied on Attack events with key index 2.
	/// </summary>
	protected List<BuffEvent> _SubBuffEvents = new List<BuffEvent>();
	
	public TornadoSkill()
	{
		_AnimationFileName = "skill02_00";
		_SkillCodeCount = 2;
	}
	
	public override void SetTableData()
	{
		base.SetTableData();
		
		_SubBuffEvents = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);

		// Both lists get the left-to-right direction.
		SetDir(_BuffEvents);
		SetDir(_SubBuffEvents);
	}
	
	private void SetDir(List<BuffEvent> evts)
	{
		for(int j = 0; j < evts.Count; ++j)
		{
			DamageEvent evt = evts[j] as DamageEvent;
			
			if(evt != null)
			{
				evt._Direction = ProgressDirection.LeftToRight;
			}
		}
	}
	
	protected override void SetBuffInfo()
	{
		base.SetBuffInfo();
		
		// The +100 list also gets its source type set after the base step.
		SetSourceType(_SubBuffEvents);
	}

	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
		case 1: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565515); break;
		case 2: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565611); break;
		case 3: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565712); break;
		case 4: SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565715); break;
		}
		
		// 453917 is also the sound played on the "skill2" event, so it is registered at every
		// level.
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453917);
	}
	
	public override void PreLoadEffects()
	{
		// Loads the tornado effect for the current level and deletes the instance at once.
		SimpleEffect baseEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("tornado" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
		if(baseEffect != null)
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(baseEffect.GetHashCode());
	}

	/// <summary>
	/// Replaces KnightSkillBase.Enter instead of chaining to it, so it sets the avoidance priority
	/// itself, to 35. It saves the current value on every call, and the base Leave restores that
	/// value.
	/// </summary>
	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
		float unbeatableTime = (float)DataTable.Instance.GetData(_MyCode, "unbeatable");
		if(unbeatableTime > 0.0f)
		{
			float atkSpeed = _ownerRoot._AtkSpeed;
			if(atkSpeed > 1.0f)
				unbeatableTime /= atkSpeed;
			_ownerRoot.SetInvincible(unbeatableTime);
		}
		_DefaultAvoidancePriority = 35;
		_orgAvoidancePriority = _ownerRoot._NavAgentController._Agent.avoidancePriority;
		_ownerRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
		
		CleanEffect();
		
		_ownerRoot.MoveInputProcess(null);
		
		AddMp(-_NeedMp);
		
		_ownerRoot._MoveController.Stop();
		
		// The clip name is the base name plus the level: level 2 plays "skill02_002".
		_ownerRoot._AnimationController.Play(_AnimationFileName + _effectLevel, _ownerRoot._AtkSpeed);
		
		SetCoolTime(1.0f);
		
		// Example: a 2.0 s clip at attack speed 1.25 lasts 1.6 s, so input for the next state is
		// accepted from 1.6 s minus _skillInputAllowTime until 1.6 s.
		float totalTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName + _effectLevel) * (1.0f / _ownerRoot._AtkSpeed);
		StartInputCheckForNextState(totalTime - _skillInputAllowTime, totalTime);
		
		// A tornado effect left from an earlier use is removed here.
		if(_tornadoEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_tornadoEffect.GetHashCode());
			_tornadoEffect = null;
		}
	}
	
	public override void Leave()
	{
		base.Leave();
	}
	
	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent aniEvt = evt as AnimationEvent;
					switch(aniEvt._AniEventType)
					{
					case AnimationEventType.PlaySound:
						switch(aniEvt._KeyName.ToLower())
						{
						case "skill2": SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453917, 1.0f); isProcessed = true; break;
						}
						break;
					case AnimationEventType.MovingStart:
						switch(aniEvt._KeyIndex)
						{
						// Key index 1 moves the knight forward at 0.06 and key index 2 at 0.01
						// through the constant-velocity move.
						case 1: _ownerRoot._MoveController.MoveToDirectionConstVel(_owner.transform.forward.normalized, 0.06f); isProcessed = true; break;
						case 2: _ownerRoot._MoveController.MoveToDirectionConstVel(_owner.transform.forward.normalized, 0.01f); isProcessed = true; break;
						}
						break;
					case AnimationEventType.MovingEnd:
						_ownerRoot._MoveController.Stop();
						isProcessed = true;
						break;
					case AnimationEventType.SpawnEffect:
						switch(aniEvt._KeyName.ToLower())
						{
						case "tornado":
							{
								// "tornado" plus the level, e.g. "tornado2", resolves to that
								// level's effect key. Parenting to the knight makes the effect
								// follow it.
								SimpleEffect tornado = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(aniEvt._KeyName.ToLower() + _effectLevel), "AssetBundleCacheNoDelete", _owner.transform);
								if(tornado != null)
								{
									tornado.SetAnimationSpeed(_ownerRoot._AtkSpeed);
									_tornadoEffect = tornado;
								}
								isProcessed = true;
							}
							break;
						}
						break;
					case AnimationEventType.Attack:
						{
							List<BuffEvent> evts = null;
							
							// Key index 1 applies the main buffs and 2 the +100 buffs, each cloned
							// before damage values are set.
							switch(aniEvt._KeyIndex)
							{
							case 1:
								evts = GameUtil.CloneBuffList(_BuffEvents);
								break;
							case 2:
								evts = GameUtil.CloneBuffList(_SubBuffEvents);
								break;
							}

							SetDamageValue(evts, 1.0f);
							List<ObjectBase> subjects = null;
							// In PVP only the hero's instance distributes the buffs, so subjects
							// stays null elsewhere; PlayHittingSense runs only when the second hit
							// lands.
							if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
							{
								if(_ownerRoot.IsHero() == true)
								{
									subjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts);
								}
							}
							else
							{
								subjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts);
							}
							if(subjects != null && subjects.Count > 0 && aniEvt._KeyIndex == 2)
							{
								PlayHittingSense(true, false);
							}
							isProcessed = true;
						}
						break;
					}
				}
				break;
			}
		}
		
		if(isProcessed == false)
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return isProcessed;
	}
}
