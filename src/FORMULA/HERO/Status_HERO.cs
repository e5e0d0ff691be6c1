/*
 * Each class derives from StatusBase and is built on an ObjectBase. Its GetResultToFloat override
 * reads two status values from that object through GetStatusValue and combines them into one total
 * stat. Total_Vision scales its base by a buff fraction, while the other seven add a base value
 * and an added value. Nothing is cached, so each call reflects the object's values at that moment.
 */
namespace FORMULA.HERO
{
	/// <summary>
	/// Buff_Vision acts as a fraction of the base: base 10 with buff 0.2 gives 10 * 1.2 = 12, a
	/// buff of 0 leaves the base unchanged, and a buff of -1 gives 0.
	/// </summary>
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
	/// This is a plain sum with no scaling, so a negative Add_ResCriticalProbability lowers the
	/// total: base 0.1 with add 0.05 gives 0.15, and with add -0.05 gives 0.05.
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
	
	/// <summary>
	/// It uses the same additive rule as the other Res totals, and only the status keys differ. A
	/// new stat of this kind copies this shape with its own Basic_ and Add_ keys.
	/// </summary>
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
	/// Skill, pet skill and trap damage reductions all use this sum. The result is not clamped, so
	/// Basic 0.3 plus Add 0.8 is returned as 1.1.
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
