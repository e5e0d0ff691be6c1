/*
 * These are the NPC versions of the total-stat classes: each is a StatusBase over an ObjectBase
 * whose GetResultToFloat reads status values from _obj and returns one combined float. Four
 * formulas recur. MaxHP, AtkMax, AtkMin and Def use the level value plus a flat buff plus the
 * level value times a percent buff. Other stats are straight sums of Basic, Add and Buff parts, or
 * a base scaled by (1 + fraction). OustDistance, AwakenHPRate and ResBreakTime scale a base by (1
 * - fraction). Several classes share names with those in FORMULA.HERO, and the namespace decides
 * which one is built. No result is clamped.
 */
namespace FORMULA.NPC
{
	/// <summary>
	/// The percent buff scales only the level value, not the flat buff: Level 1000, Const 200 and
	/// Per 0.1 give 1000 + 200 + 100 = 1300.
	/// </summary>
	public class Total_MaxHP : StatusBase
	{
		public Total_MaxHP(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Level_MaxHP);
			float constValue = _obj.GetStatusValue(ObjectStatusType.Buff_Const_MaxHP);
			float perValue = _obj.GetStatusValue(ObjectStatusType.Buff_Per_MaxHP);
			
			// [기본 + 고정 + (기본 * 증가%)]
			result = baseValue + constValue + (baseValue * perValue);

			return result;
		}
	}
	
	/// <summary>
	/// AtkMax and AtkMin read the same Buff_Const_Atk and Buff_Per_Atk, so one attack buff lifts
	/// both ends of the range. Level_AtkMax 100 and Level_AtkMin 80 with Const 10 and Per 0.5 give
	/// 160 and 130. Because the percent applies to each end's own base, the gap widens from 20 to
	/// 30.
	/// </summary>
	public class Total_AtkMax : StatusBase
	{
		public Total_AtkMax(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Level_AtkMax);
			float constValue = _obj.GetStatusValue(ObjectStatusType.Buff_Const_Atk);
			float perValue = _obj.GetStatusValue(ObjectStatusType.Buff_Per_Atk);
			
			// [기본 + 고정 + (기본 * 증가%)]
			result = baseValue + constValue + (baseValue * perValue);

			return result;
		}
	}
	
	public class Total_AtkMin : StatusBase
	{
		public Total_AtkMin(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Level_AtkMin);
			float constValue = _obj.GetStatusValue(ObjectStatusType.Buff_Const_Atk);
			float perValue = _obj.GetStatusValue(ObjectStatusType.Buff_Per_Atk);
			
			// [기본 + 고정 + (기본 * 증가%)]
			result = baseValue + constValue + (baseValue * perValue);

			return result;
		}
	}

	/// <summary>
	/// This has the same layout with Def keys. Level 50, Const 0 and Per -0.2 give 40, so a
	/// negative percent works as a debuff.
	/// </summary>
	public class Total_Def : StatusBase
	{
		public Total_Def(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Level_Def);
			float constValue = _obj.GetStatusValue(ObjectStatusType.Buff_Const_Def);
			float perValue = _obj.GetStatusValue(ObjectStatusType.Buff_Per_Def);
			
			// [기본 + 고정 + (기본 * 증가%)]
			result = baseValue + constValue + (baseValue * perValue);

			return result;
		}
	}
	
	/// <summary>
	/// The three flat parts add with no multiplier: base 0.05, added 0.02 and buff 0.03 give 0.10.
	/// </summary>
	public class Total_CriticalProbability : StatusBase
	{
		public Total_CriticalProbability(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_CriticalProbability);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_CriticalProbability);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_CriticalProbability);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	public class Total_SkillAtk : StatusBase
	{
		public Total_SkillAtk(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_SkillAtk);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_SkillAtk);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_SkillAtk);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	public class Total_CriticalAtk : StatusBase
	{
		public Total_CriticalAtk(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_CriticalAtk);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_CriticalAtk);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_CriticalAtk);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	/// <summary>
	/// AttackSpeed is a flat sum here, unlike MoveSpeed below, so its Add and Buff values are
	/// absolute amounts rather than fractions of the base.
	/// </summary>
	public class Total_AttackSpeed : StatusBase
	{
		public Total_AttackSpeed(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_AttackSpeed);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_AttackSpeed);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_AttackSpeed);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	/// <summary>
	/// Add and Buff are fractions that add together before scaling instead of compounding: base 5,
	/// add 0.1 and buff 0.2 give 5 * 1.3 = 6.5, not 5 * 1.1 * 1.2 = 6.6.
	/// </summary>
	public class Total_MoveSpeed : StatusBase
	{
		public Total_MoveSpeed(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_MoveSpeed);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_MoveSpeed);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_MoveSpeed);
			
			// [기본 * (1 + 추가% + 버프%)]
			result = baseValue * (1 + addValue + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// This is a flat sum, so a cooldown cut has to be stored as a negative Add or Buff value: 10
	/// with -2 and -1 gives 7.
	/// </summary>
	public class Total_SkillCoolTime : StatusBase
	{
		public Total_SkillCoolTime(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_SkillCoolTime);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_SkillCoolTime);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_SkillCoolTime);
			
			// [기본 + 추가 + 버프]
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	/// <summary>
	/// There is no Add_ term; base 2 with buff 0.5 gives 2 * 1.5 = 3.
	/// </summary>
	public class Total_WalkSpeed : StatusBase
	{
		public Total_WalkSpeed(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_WalkSpeed);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_WalkSpeed);
			
			// [기본 * (1 + 버프)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// There is no Add_ term here either; only the base and the buff are summed, so base 0.2 with
	/// buff 0.1 gives 0.3.
	/// </summary>
	public class Total_DownResistance : StatusBase
	{
		public Total_DownResistance(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_DownResistance);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_DownResistance);
			
			// [기본 + 버프]
			result = baseValue + buffValue;

			return result;
		}
	}
	
	/// <summary>
	/// The buff shrinks the result: base 4 with buff 0.25 gives 3. A buff of 1 gives 0, and a buff
	/// above 1 gives a negative distance.
	/// </summary>
	public class Total_OustDistance : StatusBase
	{
		public Total_OustDistance(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_OustDistance);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_OustDistance);
			
			// [기본 * (1 - 버프)]
			result = baseValue * (1 - buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// Unlike OustDistance, the buff lengthens the result: base 2 with buff 0.5 gives 3.
	/// </summary>
	public class Total_OustTime : StatusBase
	{
		public Total_OustTime(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_OustTime);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_OustTime);
			
			// [기본 * (1 + 버프)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// KnockBack and Stun resistance use the same three-part sum as the critical stats, so base
	/// 0.3, add 0.1 and buff 0.1 give 0.5.
	/// </summary>
	public class Total_KnockBackResistance : StatusBase
	{
		public Total_KnockBackResistance(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_KnockBackResistance);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_KnockBackResistance);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_KnockBackResistance);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	public class Total_StunResistance : StatusBase
	{
		public Total_StunResistance(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_StunResistance);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_StunResistance);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_StunResistance);
			
			// 기본 + 추가 + 버프
			result = baseValue + addValue + buffValue;

			return result;
		}
	}
	
	/// <summary>
	/// This is a two-part sum with no buff term: base 5 with add 2 gives 7.
	/// </summary>
	public class Total_ObjBreakPower : StatusBase
	{
		public Total_ObjBreakPower(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ObjBreakPower);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_ObjBreakPower);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_Vision : StatusBase
	{
		public Total_Vision(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_Vision);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_Vision);

			// [기본 + (기본 * 증가)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// This scales like Vision: base 8 with buff 0.25 gives 10.
	/// </summary>
	public class Total_PatrolRange : StatusBase
	{
		public Total_PatrolRange(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_PatrolRange);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_PatrolRange);

			// [기본 + (기본 * 증가)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// This uses the (1 - buff) form: base 0.5 with buff 0.2 gives 0.4.
	/// </summary>
	public class Total_AwakenHPRate : StatusBase
	{
		public Total_AwakenHPRate(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_AwakenHPRate);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_AwakenHPRate);

			// [기본 * (1 - 버프)]
			result = baseValue * (1 - buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// Despite the Res prefix, this scales multiplicatively rather than summing: base 100 with buff
	/// 0.1 gives 110.
	/// </summary>
	public class Total_ResDef : StatusBase
	{
		public Total_ResDef(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResDef);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_ResDef);

			// [기본 + (기본 * 증가)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// This uses the (1 - buff) form: base 3 with buff 0.5 gives 1.5.
	/// </summary>
	public class Total_ResBreakTime : StatusBase
	{
		public Total_ResBreakTime(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResBreakTime);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_ResBreakTime);

			// [기본 * (1 - 버프)]
			result = baseValue * (1 - buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// It reads the Basic_Vision and Buff_Vision keys, so it returns the same value Total_Vision
	/// computes for the same object.
	/// </summary>
	public class emty : StatusBase
	{
		public emty(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_Vision);
			float buffValue = _obj.GetStatusValue(ObjectStatusType.Buff_Vision);

			// [기본 + (기본 * 증가)]
			result = baseValue * (1 + buffValue);

			return result;
		}
	}
	
	/// <summary>
	/// This is the same two-part additive form as the HERO class of this name, applied to NPC
	/// objects.
	/// </summary>
	public class Total_ResCriticalProbability : StatusBase
	{
		public Total_ResCriticalProbability(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResCriticalProbability);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_ResCriticalProbability);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_ResCriticalAtk : StatusBase
	{
		public Total_ResCriticalAtk(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResCriticalAtk);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_ResCriticalAtk);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_ResSkillAtk : StatusBase
	{
		public Total_ResSkillAtk(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResSkillAtk);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_ResSkillAtk);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_ResSkillCriticalAtk : StatusBase
	{
		public Total_ResSkillCriticalAtk(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_ResSkillCriticalAtk);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_ResSkillCriticalAtk);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	/// <summary>
	/// Skill, pet skill and trap damage reductions here are sums with no upper bound, matching the
	/// HERO versions.
	/// </summary>
	public class Total_SkillDamageReduction : StatusBase
	{
		public Total_SkillDamageReduction(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_SkillDamageReduction);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_SkillDamageReduction);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_PetSkillDamageReduction : StatusBase
	{
		public Total_PetSkillDamageReduction(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_PetSkillDamageReduction);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_PetSkillDamageReduction);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
	
	public class Total_TrapDamageReduction : StatusBase
	{
		public Total_TrapDamageReduction(ObjectBase obj) : base(obj) {}
		public override float GetResultToFloat()
		{
			float result = 0;
			float baseValue = _obj.GetStatusValue(ObjectStatusType.Basic_TrapDamageReduction);
			float addValue = _obj.GetStatusValue(ObjectStatusType.Add_TrapDamageReduction);

			// 기본 + 추가
			result = baseValue + addValue;

			return result;
		}
	}
}
