/*
 * Defines the knight player class. It builds the six-step default attack from buff table codes and
 * registers the combat assets for the current scene. It also maps effect names to asset keys for
 * the knight and its skills, and manages the weapon attack effect attached to the character. Awake
 * sets the codes that SetDefaultAttack later reads, and GetAttackDamage returns clones of those
 * prepared lists. SetAttackEffect records the local pose of each transform under a new effect, so
 * DeleteAttackEffect can restore that pose after releasing the effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using OBTARIX;

public class KnightBase : Player
{
	/// <summary>
	/// The weapon effect currently attached to the knight; it becomes non-null only after its
	/// snapshot has been stored in _datas.
	/// </summary>
	public SimpleEffect _AttackEffect
	{
		get;
		protected set;
	}
	
	/// <summary>
	/// Snapshot of one transform's local position, rotation and scale, taken when an attack effect
	/// is attached.
	/// </summary>
	protected class TransformData
	{
		public Transform _Trans;
		public Vector3 _Pos = Vector3.zero;
		public Quaternion _Rot = Quaternion.identity;
		public Vector3 _Scale = Vector3.zero;
	}
	
	/// <summary>
	/// One entry per transform under the current attack effect, its root included; it stays null
	/// until SetAttackEffect receives a non-null effect.
	/// </summary>
	protected TransformData[] _datas;
	
	protected override void Awake()
	{
		base.Awake();
		// The six damage codes run on from _AttackStartCode, so SetDefaultAttack, which reads
		// _AttackStartCode + i for i below _AttackEvtCount, resolves exactly these codes.
		_AttackStartCode = 321999001;
		_MaxAttackCount = 4;
		_AttackEvtCount = 6;
		_AttackDamageCodes = new int[] {
			321999001, 321999002, 321999003, 321999004, 321999005, 321999006
		};
		_RollSkillCode = 321100001;
	}
	
	protected override void SetClassPassive()
	{
		base.SetClassPassive();
		
		// Puppet and non-puppet knights get different shield passive types built from the same
		// code and value; only the non-puppet one names the TakeBuff_Before stage.
		if(IsPuppet() == false)
			_MyPassives.Add(new AutoInvoke.KnightShield(this, 321401001, -10, AutoInvoke.ProcessType.TakeBuff_Before));
		else
			_MyPassives.Add(new P2PAutoInvoke.P2PKnightShield(this, 321401001, -10));
	}

	public override void SetDefaultAttack()
	{
		// Builds _DefaultAttacks in code order: step i holds the buffs of _AttackStartCode + i, so
		// step 5 is the list for 321999006.
		for(int i = 0; i < _AttackEvtCount; ++i)
		{
			List<BuffEvent> defaultAttack = GameUtil.GetBuffs(_AttackStartCode + i, this);
			for(int j = 0; j < defaultAttack.Count; ++j)
			{
				// Steps 0 to 4 are tagged as normal attacks and step 5 as the power attack.
				switch(i)
				{
				case 0:
				case 1: 
				case 2: 
				case 3:
				case 4:
					defaultAttack[j]._SourceType = BuffSourceType.NormalAttack;
					break;
				case 5:
					defaultAttack[j]._SourceType = BuffSourceType.PowerAttack;
					break;
				}
				
				if(defaultAttack[j]._BuffEventType == BuffEventType.Damage)
				{
					DamageEvent evt = defaultAttack[j] as DamageEvent;

					// Steps 0 and 3 hit right to left; every other step hits left to right.
					switch(i)
					{
					case 0:
					case 3:
						evt._Direction = ProgressDirection.RightToLeft;
						break;
					case 1:
					case 2:
						evt._Direction = ProgressDirection.LeftToRight;
						break;
					default:
						evt._Direction = ProgressDirection.LeftToRight;
						break;
					}
					
					evt._HitTypeName = "sword_001";
				}
			}
			
			// Inserting at Count appends, keeping list index equal to step index; a second call
			// would append another six lists behind the first.
			_DefaultAttacks.Insert(_DefaultAttacks.Count, defaultAttack);
		}
		
		_RunAttackBuffs = GameUtil.GetBuffs(321991001, this);
		_KnockBackAttackBuffs = GameUtil.GetBuffs(321992001, this);
	}
	
	/// <summary>
	/// count is one-based: count 1 reads _DefaultAttacks[0]. The clone lets SetDamageEvent change
	/// only this copy, so the prepared templates stay the same from hit to hit.
	/// </summary>
	public override List<BuffEvent> GetAttackDamage(int count)
	{
		List<BuffEvent> evts = null;

		evts = GameUtil.CloneBuffList(_DefaultAttacks[count - 1]);

		// Only damage events get their values filled in; other buff types are returned as cloned.
		for(int i = 0; i < evts.Count; ++i)
		{
			DamageEvent evt = evts[i] as DamageEvent;
			if(evt != null)
			{
				SetDamageEvent(evt);
			}
		}

		return evts;
	}
	
	public override void PrepareAssets()
	{
		// Character select registers four assets, the village none, and every other scene the full
		// combat set.
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.CharacterSelect:
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453925);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453928);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453926);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453927);
			break;
		case SceneType.MyVillage:
			break;
		default:
			// This set includes the keys GetEffectPathKey returns for default, runattack,
			// runattackhit, knockbackattack, feverattack, knockback_hit and fever.
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565500	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565502	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565503	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565504	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565517	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	565713	);

			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	550120	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	550126	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	550130	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	550142	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	550143	);

			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453910	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453911	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453912	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453909	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453908	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453900	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453901	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453902	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453903	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453907	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453904	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453906	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(	453905	);
			break;
		}

		// The "default" attack effect key is kept across scene loads for every knight; the keys
		// below are kept only when this knight is the hero's actor root.
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	565500	);
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
		{
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	550114	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	550127	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	351097	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	567725	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	567748	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	351176	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	453913	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	453914	);
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(	567709	);
		}
	}
	
	/// <summary>
	/// Maps an effect name to an asset key regardless of case: "Tornado3" becomes "tornado3" and
	/// yields 565712. Skills append their effect level, so levels 1 to 4 are covered. A name with
	/// no match leaves 0 and goes to the base Player lookup; a null name throws at ToLower.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int returnVal = 0;
		switch(effectName.ToLower())
		{
		case "fever": returnVal = 550126; break;

		case "feverattack": returnVal = 565517; break;

		case "default": returnVal = 565500; break;
		case "runattack": returnVal = 565502; break;
		case "runattackhit": returnVal = 565503; break;
		case "knockbackattack": returnVal = 565504; break;
		case "knockback_hit": returnVal = 565713; break;

		case "quake_particle1": returnVal = 565505; break;
		case "quake_particle2": returnVal = 565602; break;
		case "quake_particle3": returnVal = 565702; break;
		case "quake_particle4": returnVal = 565714; break;

		case "tornado1": returnVal = 565515; break;
		case "tornado2": returnVal = 565611; break;
		case "tornado3": returnVal = 565712; break;
		case "tornado4": returnVal = 565715; break;

		case "shieldattack1": returnVal = 565514; break;
		case "shieldattack2": returnVal = 565610; break;
		case "shieldattack3": returnVal = 565711; break;
		case "shieldattack4": returnVal = 565716; break;

		case "linedrive1": returnVal = 565506; break;
		case "linedrive2": returnVal = 565604; break;
		case "linedrive3": returnVal = 565704; break;
		case "linedrive4": returnVal = 565717; break;

		case "pullinghaul1": returnVal = 565507; break;
		case "pullinghaul2": returnVal = 565605; break;
		case "pullinghaul3": returnVal = 565705; break;
		case "pullinghaul4": returnVal = 565718; break;
		
		case "yoke_big" : returnVal = 550400; break;
		case "yoke_middle" : returnVal = 550401; break;
		case "yoke_small" : returnVal = 550402; break;
		case "tornado_cell": returnVal = 565508; break;
		case "wind_blade1": returnVal = 565511; break;
		case "tornado_start1": returnVal = 565510; break;
		case "tornado_loop1": returnVal = 565509; break;
		case "wind_blade2": returnVal = 565608; break;
		case "tornado_start2": returnVal = 565607; break;
		case "tornado_loop2": returnVal = 565606; break;
		case "wind_blade3": returnVal = 565708; break;
		case "tornado_start3": returnVal = 565707; break;
		case "tornado_loop3": returnVal = 565706; break;
		case "wind_blade4": returnVal = 565724; break;
		case "tornado_start4": returnVal = 565720; break;
		case "tornado_loop4": returnVal = 565719; break;
		case "skill7_1": returnVal = 565513; break;
		case "skill7_2": returnVal = 565609; break;
		case "skill7_3": returnVal = 565710; break;
		case "skill7_4": returnVal = 565721; break;
		case "beam": returnVal = 565709; break;
		}
		
		if(returnVal == 0)
			return base.GetEffectPathKey(effectName);
		else
			return returnVal;
	}
	
	/// <summary>
	/// The old effect is removed first, so passing null leaves the knight with no attack effect.
	/// </summary>
	public void SetAttackEffect(SimpleEffect effect)
	{
		if(_AttackEffect != null)
		{
			DeleteAttackEffect();
		}
		
		if(effect == null)
			return;
		
		// Shadow casting and receiving are turned off on every renderer under the effect.
		var renderers = effect.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renderers.Length; i ++)
		{
			renderers[i].castShadows = false;
			renderers[i].receiveShadows = false;
		}
		
		// The local poses are recorded before the effect plays, so they can be written back when
		// it is released.
		var trans = effect.GetComponentsInChildren<Transform>();
		_datas = new TransformData[trans.Length];
		for(int i = 0; i < trans.Length; i ++)
		{
			TransformData info = new TransformData();
			info._Trans = trans[i];
			info._Pos = trans[i].localPosition;
			info._Rot = trans[i].localRotation;
			info._Scale = trans[i].localScale;
			_datas[i] = info;
		}
		
		_AttackEffect = effect;
		
		// "knight_idle_effect" plays only if the effect has a legacy Animation component.
		if(_AttackEffect != null && _AttackEffect.animation != null)
		{
			_AttackEffect.animation.Play("knight_idle_effect");
		}
	}
	
	/// <summary>
	/// Writes the recorded poses back onto each transform; this needs _datas from an earlier
	/// SetAttackEffect call.
	/// </summary>
	public void ResetAttackEffect()
	{
		for(int i = 0; i < _datas.Length; i++)
		{
			_datas[i]._Trans.localPosition = _datas[i]._Pos;
			_datas[i]._Trans.localRotation = _datas[i]._Rot;
			_datas[i]._Trans.localScale = _datas[i]._Scale;
		}
	}
	
	/// <summary>
	/// The effect goes back to EffectManager by hash code, then its transforms are restored from
	/// the snapshot; the null guard keeps ResetAttackEffect from running before any snapshot
	/// exists.
	/// </summary>
	public void DeleteAttackEffect()
	{
		if(_AttackEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_AttackEffect.GetHashCode());
			_AttackEffect = null;
			
			ResetAttackEffect();
		}
	}
	
	/// <summary>
	/// Fever picks "feverattack", otherwise "default". The new effect is parented to the knight and
	/// replaces the current one. If creation returns null, no attack effect is left.
	/// </summary>
	public void CheckFeverAttackEffect()
	{
		string attackEffect = (_Isfever == true)? "feverattack" : "default";
		
		SetAttackEffect(EffectManager.Instance.CreateEffect(GetEffectPathKey(attackEffect), "AssetBundleCacheAutoDelete", transform));
	}
}
