/*
 * Classifies buff events and actor states for combat code, and computes the share of damage that
 * defense removes. ActorValueDetector holds two stateless checks that map an enum code or abnormal
 * type to true or false. ActorDamageCalculateValue is a singleton that reads its constants from
 * GameDefines once into three tables: players, everyone else, and players inside a boss raid. It
 * then routes each call to one table by the player flag and the current scene type.
 */
using UnityEngine;

public class ActorValueDetector
{
	/// <summary>
	/// Returns true only for the listed direct damage and damage-over-time codes, and false for a
	/// null event or any other code.
	/// </summary>
	public static bool IsLeaveSleep(BuffEvent evt)
	{
		if (evt != null)
		{
			switch ((BuffCodes)evt._BuffCode)
			{
				case BuffCodes.Damage_NormalAttack:
				case BuffCodes.Damage_SkillAttack:
				case BuffCodes.Damage_MaxHpPer:
				case BuffCodes.Damage_PetSkill:
				case BuffCodes.Damage_MonsterNormalAttack:
				case BuffCodes.Damage_RaidBossAttack:
				case BuffCodes.Poison:
				case BuffCodes.Bleeding:
				case BuffCodes.FireDot:
				case BuffCodes.Poison2:
					{
						return true;
					}
			}
		}
		return false;
	}

	/// <summary>
	/// True when the actor's current abnormal type is Stun, Frozen, Sleep, Fear or Stone; false for
	/// a null actor or any other type.
	/// </summary>
	public static bool IsStateAbnormal(Actor actor)
	{
		if (actor != null)
		{
			switch (actor._CurrentAbnormal)
			{
				case Constants.AbnormalType.Stun:
				case Constants.AbnormalType.Frozen:
				case Constants.AbnormalType.Sleep:
				case Constants.AbnormalType.Fear:
				case Constants.AbnormalType.Stone:
					{
						return true;
					}
			}
		}
		return false;
	}
}


public class ActorDamageCalculateValue : SingletonBase<ActorDamageCalculateValue> {

	/// <summary>
	/// Holds one side's defense constants, picked in the constructor, so a call does not re-read
	/// GameDefines.
	/// </summary>
	private class CaculateData
	{
		private float _standardDefaultDefense;
		private float _standardDefLevelUp;
		private float _attackerLevelCorrect;
		private float _standardDefUpCorrect;
		private float _maxDamageDecreaseRatio;

		public CaculateData(bool isPlayer)
		{
			if (!isPlayer)
			{
				this._standardDefaultDefense = SingletonBase<GameDefines>.Instance.monsterStandardDefaultDefense;
				this._standardDefLevelUp = SingletonBase<GameDefines>.Instance.monsterStandardDefLevelUp;
				this._attackerLevelCorrect = SingletonBase<GameDefines>.Instance.monsterAttackerLevelCorrect;
				this._standardDefUpCorrect = SingletonBase<GameDefines>.Instance.monsterStandardDefUpCorrect;
				this._maxDamageDecreaseRatio = SingletonBase<GameDefines>.Instance.monsterMaxDamageDecreaseRatio;
			}
			else
			{
				this._standardDefaultDefense = SingletonBase<GameDefines>.Instance.playerStandardDefaultDefense;
				this._standardDefLevelUp = SingletonBase<GameDefines>.Instance.playerStandardDefLevelUp;
				this._attackerLevelCorrect = SingletonBase<GameDefines>.Instance.playerAttackerLevelCorrect;
				this._standardDefUpCorrect = SingletonBase<GameDefines>.Instance.playerStandardDefUpCorrect;
				this._maxDamageDecreaseRatio = SingletonBase<GameDefines>.Instance.playerMaxDamageDecreaseRatio;
			}
		}

		public float GetDamageDecreasePercent(float def, int atkLv, int defLv, System.Text.StringBuilder logBuilder)
		{
			// Evaluated left to right as (def / (StdDefaultDef + StdDefLvUp * (atkLv +
			// atkLvCorrect)^StdDefLvUpCorrect)) * (defLv / atkLv) * maxRatio. With constants 50,
			// 1, 0, 2 and ratio 0.8, def 100, atkLv 10 and defLv 10 give 100 / 150 * 1 * 0.8 =
			// 0.533. The float cast keeps 9 / 10 at 0.9 instead of integer 0, and atkLv must be
			// non-zero.
			float result = def /
				(this._standardDefaultDefense + this._standardDefLevelUp * Mathf.Pow(atkLv + this._attackerLevelCorrect, this._standardDefUpCorrect))
				* (defLv / (float)atkLv) * this._maxDamageDecreaseRatio;

			// A null builder skips logging; otherwise it appends comma-led name and value pairs
			// for the inputs, not for the result.
			if (null != logBuilder)
			{
				logBuilder.Append(", DefValue : "); logBuilder.Append(def);
				logBuilder.Append(", StdDefaultDef : "); logBuilder.Append(this._standardDefaultDefense);
				logBuilder.Append(", StdDefLvUp : "); logBuilder.Append(this._standardDefLevelUp);
				logBuilder.Append(", atkLv : "); logBuilder.Append(atkLv);
				logBuilder.Append(", atkLvCorrect : "); logBuilder.Append(this._attackerLevelCorrect);
				logBuilder.Append(", StdDefLvUpCorrect : "); logBuilder.Append(this._standardDefUpCorrect);
				logBuilder.Append(", defLv : "); logBuilder.Append(defLv);
				logBuilder.Append(", maxDamDecreRatio : "); logBuilder.Append(this._maxDamageDecreaseRatio);
			}

			// Caps the result at maxRatio: def 300 in the example above gives 1.6 and returns 0.8.
			// There is no lower bound.
			return Mathf.Min(result, this._maxDamageDecreaseRatio);
		}
	}

	private class RaidCaculateData
	{
		private float _standardDefaultDefense;
		private float _standardDefLevelUp;
		private float _standardDefUpCorrect;
		private float _maxDamageDecreaseRatio;

		public RaidCaculateData()
		{
			this._standardDefaultDefense = SingletonBase<GameDefines>.Instance.raidStandardDefaultDefense;
			this._standardDefLevelUp = SingletonBase<GameDefines>.Instance.raidStandardDefLevelUp;
			this._standardDefUpCorrect = SingletonBase<GameDefines>.Instance.raidStandardDefUpCorrect;
			this._maxDamageDecreaseRatio = SingletonBase<GameDefines>.Instance.raidMaxDamageDecreaseRatio;
		}

		public float GetDamageDecreasePercent(float def, int atkLv, System.Text.StringBuilder logBuilder)
		{
			// Uses the same curve as the other table but drops the attacker level correction and
			// the defLv / atkLv ratio, so the defender's level has no effect in raids.
			float result = def / 
				(this._standardDefaultDefense + this._standardDefLevelUp * Mathf.Pow(atkLv, this._standardDefUpCorrect)) 
				* this._maxDamageDecreaseRatio;

			if (null != logBuilder)
			{
				logBuilder.Append(", DefValue : "); logBuilder.Append(def);
				logBuilder.Append(", StdDefaultDef : "); logBuilder.Append(this._standardDefaultDefense);
				logBuilder.Append(", StdDefLvUp : "); logBuilder.Append(this._standardDefLevelUp);
				logBuilder.Append(", atkLv : "); logBuilder.Append(atkLv);
				logBuilder.Append(", StdDefLvUpCorrect : "); logBuilder.Append(this._standardDefUpCorrect);
				logBuilder.Append(", maxDamDecreRatio : "); logBuilder.Append(this._maxDamageDecreaseRatio);
			}

			return Mathf.Min(result, this._maxDamageDecreaseRatio);
		}
	}

	private CaculateData _playerData;
	private CaculateData _otherData;
	private RaidCaculateData _raidPlayerData;
	private bool _isInit;

	/// <summary>
	/// Builds the tables once; later calls return early because of _isInit.
	/// </summary>
	public void Init()
	{
		if (this._isInit)
		{
			return;
		}

		this._otherData = new CaculateData(false);
		this._playerData = new CaculateData(true);
		this._raidPlayerData = new RaidCaculateData();

		this._isInit = true;
	}

	/// <summary>
	/// Calls Init lazily, so callers need not call it first.
	/// </summary>
	public float GetDamageDecreasePercent(float def, int atkLv, int defLv, bool player, System.Text.StringBuilder logBuilder = null)
	{
		if (!this._isInit)
		{
			Init();
		}

		if (player)
		{
			// Only the player side uses the raid table, and only while the current scene is
			// BossRaid; defLv is ignored there.
			if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
			{
				return this._raidPlayerData.GetDamageDecreasePercent(def, atkLv, logBuilder);
			}
			else
			{
				return this._playerData.GetDamageDecreasePercent(def, atkLv, defLv, logBuilder);
			}
		}
		else
		{
			return this._otherData.GetDamageDecreasePercent(def, atkLv, defLv, logBuilder);
		}

	}


}
