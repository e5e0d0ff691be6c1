/*
 * Gathers the counters of one stage run through its Set, Add and Update calls; the result screens
 * read them back through the properties and public fields. The constructor runs Init. Init resets
 * the counters but not the play clock, which only ClearPlayTime resets, so starting a fresh run
 * takes both calls. Time builds up through UpdatePlayTime until SetClearTime copies it into
 * _ClearTime. After that, GetClearTime reads the copy; before it, the running time.
 */
using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// What happened during the stage being played: how it was started, time, kills, hits, items
	/// and skills used, damage dealt. The stage result, the missions and the clear packet read it.
	/// </summary>
	public class StagePlayingInfo
	{
		public enum StartMatchingType
		{
			None,
			Friend,
			Random,
		}

		public enum StartRemoteType
		{
			None,
			Puppet,
			FakeHero,
		}

		public enum SubMissionState
		{
			None,
			Clear,
			Fail,
		}

		/// <summary>
		/// After Init, the escort NPC and the defense object both start at 100 percent HP.
		/// </summary>
		private const int FullHpPercent = 100;

		public int _stageCode { get; private set; }
		public bool _IsParagon { get; private set; }
		public int _StartLevel { get; private set; }
		public int _StartExp { get; private set; }
		public StartMatchingType _StartMatchingType { get; private set; }
		public StartRemoteType _StartRemoteType { get; private set; }
		/// <summary>
		/// This is a public field that callers set directly; Init puts it back to None.
		/// </summary>
		public SubMissionState _SubMissionClear;

		/// <summary>
		/// The running time keeps growing even after SetClearTime, so _ClearTime is the only value
		/// frozen at the moment of clearing.
		/// </summary>
		private float _PlayTime;
		public float _ClearTime { get; private set; }
		public bool _IsStageClear { get; private set; }

		public int _TotalExp { get; private set; }
		public int _TotalGold { get; private set; }
		/// <summary>
		/// Maps an attacker's unique code to the total damage it has dealt this run.
		/// </summary>
		public Dictionary<int, int> _AttackDamage = new Dictionary<int, int>();
		/// <summary>
		/// Holds the object code of each killed monster, with repeats when the same kind dies more
		/// than once.
		/// </summary>
		public List<int> _killMonsterList = new List<int>();

		private int _BossMonHp;
		public int _MonsterKillCount { get; private set; }
		private int _BossMonKillCount;
		public int _PropDestroyCount { get; private set; }
		public int _MaximumCombo { get; private set; }
		public int _EscortNpcHpPer;
		public int _DefenseObjectHpPer { get; private set; }
		private bool _IsDefenseObjectHit;

		public int _UseHpPotionCount;
		public int _UseMpPotionCount;
		public int _TakeTreasureBoxCount;
		public int _useSkillCount;
		public int _useRollingCount;
		public int _useFeverCount;
		private int _useRageCount;
		public int _usePetSkillCount;
		public int _useBuffCount;
		private int _useAutoBattleCount;
		public int _ConditionChangeCount;
		public int _MonsterHitCount;
		public int _TrapHitCount;

		public StagePlayingInfo()
		{
			Init();
		}

		/// <summary>
		/// Clears the records of a play. The stage code, the start types and the paragon flag are
		/// set separately and stay.
		/// </summary>
		public void Init()
		{
			_SubMissionClear = SubMissionState.None;
			_IsStageClear = false;
			_TotalExp = 0;
			_TotalGold = 0;
			_AttackDamage.Clear();
			_killMonsterList.Clear();
			_BossMonHp = 0;
			_MonsterKillCount = 0;
			_BossMonKillCount = 0;
			_PropDestroyCount = 0;
			_MaximumCombo = 0;
			_EscortNpcHpPer = FullHpPercent;
			_DefenseObjectHpPer = FullHpPercent;
			_IsDefenseObjectHit = false;
			_UseHpPotionCount = 0;
			_UseMpPotionCount = 0;
			_TakeTreasureBoxCount = 0;
			_useSkillCount = 0;
			_useRollingCount = 0;
			_useFeverCount = 0;
			_useRageCount = 0;
			_usePetSkillCount = 0;
			_useBuffCount = 0;
			_useAutoBattleCount = 0;
			_ConditionChangeCount = 0;
			_MonsterHitCount = 0;
			_TrapHitCount = 0;
		}

		public void ClearPlayTime()
		{
			_PlayTime = 0f;
			_ClearTime = 0f;
		}

		public void UpdatePlayTime(float deltaTime)
		{
			_PlayTime += deltaTime;
		}

		/// <summary>
		/// Marks the stage cleared and keeps the play time it took.
		/// </summary>
		public void SetClearTime()
		{
			_ClearTime = _PlayTime;
			_IsStageClear = true;
		}

		/// <summary>
		/// Clear time in whole seconds, as the time missions count it.
		/// </summary>
		public int GetClearTime()
		{
			// The cast truncates toward zero, so a clear at 75.9 seconds counts as 75.
			return (int)(_IsStageClear ? _ClearTime : _PlayTime);
		}

		public void SetStageCode(int stageCode)
		{
			_stageCode = stageCode;
		}

		public void SetParagon(bool isParagon)
		{
			_IsParagon = isParagon;
		}

		public void SetStartLevel(int level)
		{
			_StartLevel = level;
		}

		public void SetStartExp(int exp)
		{
			_StartExp = exp;
		}

		public void SetStartMatchingType(StartMatchingType matchingType)
		{
			_StartMatchingType = matchingType;
		}

		public void SetStartRemoteType(StartRemoteType remoteType)
		{
			_StartRemoteType = remoteType;
		}

		public void SetBossMonHp(int hp)
		{
			_BossMonHp = hp;
		}

		public void AddTotalExp(int exp)
		{
			_TotalExp += exp;
		}

		public void AddTotalGold(int gold)
		{
			_TotalGold += gold;
		}

		/// <summary>
		/// Adds damage dealt by the object with this unique code.
		/// </summary>
		public void UpdateAttackDamage(int uniqueCode, int damage)
		{
			int total;
			// For a code not yet in the map, TryGetValue leaves total at 0. So a first hit of 30
			// stores 30, and a later hit of 20 makes it 50.
			_AttackDamage.TryGetValue(uniqueCode, out total);
			_AttackDamage[uniqueCode] = total + damage;
		}

		public void UpdateMonsterKillCount(int objectCode)
		{
			_killMonsterList.Add(objectCode);
			_MonsterKillCount++;
		}

		public void UpdateBossMonKillCount(int objectCode)
		{
			_BossMonKillCount++;
		}

		public void UpdatePropDestroyCount(int objectCode)
		{
			_PropDestroyCount++;
		}

		public void UpdateMaximumCombo(int combo)
		{
			// Only a higher combo replaces the record: combos of 5, 12 and 8 leave 12.
			if (combo > _MaximumCombo)
				_MaximumCombo = combo;
		}

		public void UpdateDefenseObjectCurHp(int hpPercent, bool isHit)
		{
			_DefenseObjectHpPer = hpPercent;
			// The OR makes the hit flag sticky. Once a call passes true, later calls with false
			// keep it true until Init.
			_IsDefenseObjectHit |= isHit;
		}

		public void AddUseRageCount()
		{
			_useRageCount++;
		}

		public void AddUseAutoBattle()
		{
			_useAutoBattleCount++;
		}

		public int GetUseTotalPotionCount()
		{
			// Counts HP and MP potions together, which the per-kind fields keep apart.
			return _UseHpPotionCount + _UseMpPotionCount;
		}

		public int TotalHitCount()
		{
			return _MonsterHitCount + _TrapHitCount;
		}
	}
}
