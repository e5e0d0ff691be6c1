/*
 * Computes a hero's final stats. Each class wraps an ObjectBase, and its GetResultToFloat reads
 * component values through GetStatusValue and combines them on every call, never using the _result
 * that StatusBase keeps. Max HP, max MP, both attack bounds and defence add flat bonuses to a base
 * and scale only that base by summed percentages. Most other stats just sum their basic, add and
 * buff parts. Move speed, fever time, MP recovery, oust time and oust distance multiply the basic
 * value by one plus or minus fractional modifiers.
 */
using UnityEngine;

namespace FORMULA.HERO {
    /// <summary>
    /// 최대체력
    /// </summary>
    public class Total_MaxHP : StatusBase {

        /// <summary>
        /// Stores obj in StatusBase._obj. Every read in GetResultToFloat goes through it, so a null
        /// obj throws on the first GetStatusValue call.
        /// </summary>
        public Total_MaxHP( ObjectBase obj )
            : base( obj ) {
        }

        /// <summary>
        /// Recomputed from _obj on each call, so SetResult or AddValue on this object don't change
        /// what it returns.
        /// </summary>
        public override float GetResultToFloat() {

            float result;

            float level_value = _obj.GetStatusValue( ObjectStatusType.Level_MaxHP );
            float para_value = _obj.GetStatusValue( ObjectStatusType.ParagonLevel_MaxHP );
            float add_const_value = _obj.GetStatusValue( ObjectStatusType.AddConst_MaxHP );
            float add_per_value = _obj.GetStatusValue( ObjectStatusType.AddPer_MaxHP );
            float pet_trans_value = _obj.GetStatusValue( ObjectStatusType.PetTransfer_MaxHP );
            float buff_const_value = _obj.GetStatusValue( ObjectStatusType.Buff_Const_MaxHP );
            float buff_per_value = _obj.GetStatusValue( ObjectStatusType.Buff_Per_MaxHP );

            // Percentages scale only level plus paragon, not the flat, buff or pet parts. E.g.
            // level 100, paragon 20, add 30, buff 10, add% 0.1, buff% 0.05 and pet 5 give 120 + 30
            // + 10 + 120 × 0.15 + 5 = 183.
            result = level_value + para_value + add_const_value + buff_const_value +
                ( ( level_value + para_value ) * ( add_per_value + buff_per_value ) ) + pet_trans_value;
            
            return result;
        }
    }

    /// <summary>
    /// 최대마나
    /// </summary>
    public class Total_MaxMP : StatusBase {

        public Total_MaxMP( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;

            float level_value = _obj.GetStatusValue( ObjectStatusType.Level_MaxMP );
            float para_value = _obj.GetStatusValue( ObjectStatusType.ParagonLevel_MaxMP );
            float add_const_value = _obj.GetStatusValue( ObjectStatusType.AddConst_MaxMP );
            float add_per_value = _obj.GetStatusValue( ObjectStatusType.AddPer_MaxMP );
            float pet_trans_value = _obj.GetStatusValue( ObjectStatusType.PetTransfer_MaxMP );
			float buff_const_value = _obj.GetStatusValue( ObjectStatusType.Buff_Const_MaxMP );
			float buff_per_value = _obj.GetStatusValue( ObjectStatusType.Buff_Per_MaxMP );

			// Same shape as max HP on the MP inputs. E.g. level 50, paragon 0, no flat bonus, add%
			// 0.2 and buff% 0 give 50 + 50 × 0.2 = 60, and the pet transfer part is then added on
			// top.
			result = level_value + para_value + add_const_value + buff_const_value +
				( ( level_value + para_value ) * ( add_per_value + buff_per_value ) ) + pet_trans_value;

            return result;
        }
    }

    /// <summary>
    /// 공격력_MAX
    /// </summary>
	public class Total_AtkMax : StatusBase {
		public Total_AtkMax( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat()
		{

            float result;
            	
            // Weapon_AtkMax takes the place of the level value, so percent bonuses scale weapon
            // attack plus paragon attack.
            float level_value = _obj.GetStatusValue( ObjectStatusType.Weapon_AtkMax );
            float para_value = _obj.GetStatusValue( ObjectStatusType.ParagonLevel_Atk );
            float add_const_value = _obj.GetStatusValue( ObjectStatusType.AddConst_Atk );
            float add_per_value = _obj.GetStatusValue( ObjectStatusType.AddPer_Atk );
            float pet_trans_value = _obj.GetStatusValue( ObjectStatusType.PetTransfer_Atk );
			float buff_const_value = _obj.GetStatusValue( ObjectStatusType.Buff_Const_Atk );
			float buff_per_value = _obj.GetStatusValue( ObjectStatusType.Buff_Per_Atk );
            
			// Total_AtkMin uses the same paragon, flat, percent, buff and pet inputs. Only the
			// weapon term differs, so max minus min equals the weapon gap times (1 + add% +
			// buff%).
			result = level_value + para_value + add_const_value + buff_const_value +
				( ( level_value + para_value ) * ( add_per_value + buff_per_value ) ) + pet_trans_value;

            return result;
		}
	}

    /// <summary>
    /// 공격력_MIN
    /// </summary>
	public class Total_AtkMin : StatusBase {


		public Total_AtkMin( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat()
		{

            float result;

            // E.g. a weapon range of 80 to 100, a total percent of 0.25 and no other bonuses give
            // 100 here and 125 for the max.
            float level_value = _obj.GetStatusValue( ObjectStatusType.Weapon_AtkMin );
            float para_value = _obj.GetStatusValue( ObjectStatusType.ParagonLevel_Atk );
            float add_const_value = _obj.GetStatusValue( ObjectStatusType.AddConst_Atk );
            float add_per_value = _obj.GetStatusValue( ObjectStatusType.AddPer_Atk );
            float pet_trans_value = _obj.GetStatusValue( ObjectStatusType.PetTransfer_Atk );
			float buff_const_value = _obj.GetStatusValue( ObjectStatusType.Buff_Const_Atk );
			float buff_per_value = _obj.GetStatusValue( ObjectStatusType.Buff_Per_Atk );

			result = level_value + para_value + add_const_value + buff_const_value +
				( ( level_value + para_value ) * ( add_per_value + buff_per_value ) ) + pet_trans_value;

            return result;
		}
	}

    /// <summary>
    /// 방어력
    /// </summary>
	public class Total_Def : StatusBase {
		public Total_Def( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat()
		{
            float result;

            // Armor_Def plays the level role here, so percent defence bonuses scale armour plus
            // paragon defence only.
            float level_value = _obj.GetStatusValue( ObjectStatusType.Armor_Def );
            float para_value = _obj.GetStatusValue( ObjectStatusType.ParagonLevel_Def );
            float add_const_value = _obj.GetStatusValue( ObjectStatusType.AddConst_Def );
            float add_per_value = _obj.GetStatusValue( ObjectStatusType.AddPer_Def );
            float pet_trans_value = _obj.GetStatusValue( ObjectStatusType.PetTransfer_Def );
			float buff_const_value = _obj.GetStatusValue( ObjectStatusType.Buff_Const_Def );
			float buff_per_value = _obj.GetStatusValue( ObjectStatusType.Buff_Per_Def );

			// Pet transfer is added last and is not scaled. E.g. armour 40, paragon 10, percent
			// 0.5 and pet 12 give 50 + 25 + 12 = 87.
			result = level_value + para_value + add_const_value + buff_const_value +
				( ( level_value + para_value ) * ( add_per_value + buff_per_value ) ) + pet_trans_value;

            return result;
		}
	}

    /// <summary>
    /// 크리티컬 확률
    /// </summary>
    public class Total_CriticalProbability : StatusBase {
        public Total_CriticalProbability( ObjectBase obj )
            : base( obj ) {

        }

        public override float GetResultToFloat() {

            float result;
            // The basic value is added without scaling next to the scaled parts, so it has to be
            // on the same ×100 range already. E.g. basic 5, add 0.02 and buff 0.03 give 5 + 2 + 3
            // = 10.
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_CriticalProbability );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_CriticalProbability );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_CriticalProbability );

			// 부모님 값에서 퍼센트 값을 가져오기 때문에 100을 곱해주는 공식적용
			result = basic_value + add_value * 100 + buff_value * 100;
			return result;
        }
    }

    /// <summary>
    /// 크리티컬 공격력
    /// </summary>
    public class Total_CriticalAtk : StatusBase {
        public Total_CriticalAtk( ObjectBase obj )
            : base( obj ) {

        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_CriticalAtk );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_CriticalAtk );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_CriticalAtk );

			// Plain sum with no ×100 scaling. E.g. basic 1.5, add 0.2 and buff 0.1 give 1.8.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 스킬 공격력
    /// </summary>
    public class Total_SkillAtk : StatusBase {
        public Total_SkillAtk( ObjectBase obj )
            : base( obj ) {

        }

        public override float GetResultToFloat() {

            float result;
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_SkillAtk );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_SkillAtk );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_SkillAtk );

			// Plain sum of the basic, add and buff skill attack values; no part is multiplied.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 스킬 크리티컬 확률
    /// </summary>
    public class Total_SkillCriticalProbability : StatusBase {
        public Total_SkillCriticalProbability( ObjectBase obj )
            : base( obj ) {

        }

        public override float GetResultToFloat() {

            float result;
            // The read order differs from the other classes, but the sum doesn't depend on it.
            // Unlike critical probability, nothing is multiplied by 100, so all three values must
            // share one scale.
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_SkillCriticalProbability );
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_SkillCriticalProbability );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_SkillCriticalProbability );

			result = basic_value + add_value + buff_value;
            return result;
        }
    }

    /// <summary>
    /// 스킬 추가 크리티컬 공격력
    /// </summary>
    public class Total_SkillCriticalAtk : StatusBase {
        public Total_SkillCriticalAtk( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_SkillCriticalAtk );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_SkillCriticalAtk );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_SkillCriticalAtk );

			// Plain sum. E.g. basic 0.5 with add 0.1 and no buff gives 0.6.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 스킬 쿨타임
    /// </summary>
	public class Total_SkillCoolTime : StatusBase {
        public Total_SkillCoolTime( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_SkillCoolTime );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_SkillCoolTime );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_SkillCoolTime );

			// Additive, so a negative add or buff shortens the cooldown. The sum is not clamped
			// and can drop below zero.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 스킬 사용 소모 마나양
    /// </summary>
	public class Total_SkillMPCost : StatusBase {
        public Total_SkillMPCost( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_SkillMPCost );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_SkillMPCost );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_SkillMPCost );

			// Plain sum with no lower bound, so the cost falls below zero if the reductions exceed
			// the basic cost.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

	/// <summary>
	/// 펫 사용 대기시간
	/// </summary>
	public class Total_PetUseCoolTime : StatusBase {
		public Total_PetUseCoolTime( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_PetUseCoolTime );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_PetUseCoolTime );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_PetUseCoolTime );

			// Additive like the skill cooldown. E.g. basic 30, add -5 and buff -2 give 23.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 상대에게 전달되는 다운 수치
    /// </summary>
	public class Total_DownValue : StatusBase {
		public Total_DownValue( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_DownValue );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_DownValue );
            // Only the basic and add parts are read; there is no buff source for this stat.
            result = basic_value + add_value;

			return result;
        }
    }

    /// <summary>
    /// 오브젝트 파괴력
    /// </summary>
    public class Total_ObjBreakPower : StatusBase {
        public Total_ObjBreakPower( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_ObjBreakPower );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_ObjBreakPower );
            // The same two-part sum as the down value, with no buff term.
            result = basic_value + add_value;

            return result;
        }
    }

    /// <summary>
    /// 저항력에 의해 감소되는 공격력에 대한 저항 수치
    /// </summary>
    public class Total_ResAtk : StatusBase {
        public Total_ResAtk( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_ResAtk );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_ResAtk );
            // A two-part sum of the basic and add resistance; buffs don't change it.
            result = basic_value + add_value;
            return result;
        }
    }

    /// <summary>
    /// 방어력을 무시하고 추가 데미지를 줄 수치
    /// </summary>
	public class Total_TrueDamage : StatusBase {
		public Total_TrueDamage( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_TrueDamage );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_TrueDamage );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_TrueDamage );

			// Three-part sum. E.g. basic 0, add 15 and buff 5 give 20.
			result = basic_value + add_value + buff_value;
            return result;
        }
    }

    /// <summary>
    /// 방어력 계산 공식 적용 후, 방어력 초과시 초과된 만큼 감소되는 값이 정의 된 수치
    /// </summary>
    public class Total_DamageReduction : StatusBase {
        public Total_DamageReduction( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_DamageReduction );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_DamageReduction );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_DamageReduction );

			// Three-part sum, returned as is without any clamp.
			result = basic_value + add_value + buff_value;
            return result;
        }
    }

    /// <summary>
    /// 공격속도
    /// </summary>
	public class Total_AttackSpeed : StatusBase {
        public Total_AttackSpeed( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_AttackSpeed );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_AttackSpeed );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_AttackSpeed );

			// Additive, unlike move speed: add and buff are added to the basic value, not
			// multiplied with it.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

    /// <summary>
    /// 이동속도
    /// </summary>
	public class Total_MoveSpeed : StatusBase {
        public Total_MoveSpeed( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			// add and buff act as fractions of the basic value. E.g. basic 5, add 0.2 and buff 0.1
			// give 5 × 1.3 = 6.5. A combined -1 gives 0.
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_MoveSpeed );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_MoveSpeed );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_MoveSpeed );

			// 공식 적용. (1 + [%2] + [%3]) * [프로퍼티 값]
			result = basic_value * ( 1 + add_value + buff_value );
			return result;
        }
    }

    /// <summary>
    /// 피버타임 지속 시간
    /// </summary>
	public class Total_FeverTime : StatusBase {
		public Total_FeverTime( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			// Same multiplicative form as move speed. E.g. basic 10 with add 0.5 and buff 0 gives
			// 15.
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_FeverTime );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_FeverTime );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_FeverTime );

			// 공식 적용. (1 + [%2] + [%3]) * [프로퍼티 값]
			result = basic_value * ( 1 + add_value + buff_value );			
			return result;
        }
    }


    /// <summary>
    /// 피버 충전
    /// </summary>
	public class Total_FeverCharge : StatusBase {
        public Total_FeverCharge( ObjectBase obj )
			: base( obj ) {
		}
		
		public override float GetResultToFloat() {

            float result;
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_FeverCharge );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_FeverCharge );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_FeverChargeCorrection );
			// Additive. The buff part is read from Buff_FeverChargeCorrection, not from a plain
			// fever charge buff.
			result = basic_value + add_value + buff_value;
			return result;
        }
    }

	/// <summary>
	/// Final MP recovery: the basic value scaled by one plus the add and buff fractions, as for
	/// move speed.
	/// </summary>
	public class Total_MPRecovery : StatusBase {
		public Total_MPRecovery( ObjectBase obj )
			: base( obj ) {
		}
		
			public override float GetResultToFloat() {

			float result;
			// E.g. basic 4, add 0.25 and buff 0.25 give 4 × 1.5 = 6.
			float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_MPRecovery );
			float add_value = _obj.GetStatusValue( ObjectStatusType.Add_MPRecovery );
			float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_MPRecovery );

			// 공식 적용. (1 + [%2] + [%3]) * [프로퍼티 값]
			result = basic_value * ( 1 + add_value + buff_value );			
			return result;
        }
    }


    /// <summary>
    /// 상대에게 공격 받았을 때 값에 대한 저항
    /// </summary>
    public class Total_DownResistance : StatusBase {
        public Total_DownResistance( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_DownResistance );
            float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_DownResistance );

            // Basic plus buff only; no add term is read for this stat.
            result = basic_value + buff_value;
            return result;
        }
    }


    /// <summary>
    /// 다운 되었을 때 밀려나는 거리
    /// </summary>
    public class Total_OustDistance : StatusBase {
        public Total_OustDistance( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            // E.g. basic 3 with buff 0.25 gives 2.25. Buff 1 gives 0, and a buff above 1 gives a
            // negative value.
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_OustDistance );
            float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_OustDistance );

            // 밀려나는 거리 감소에 대한 비율이기 때문에 1에서 빼줌
            result = basic_value * ( 1 - buff_value );
            return result;
        }
    }


    /// <summary>
    /// 다운 되었을 때 걸리는 시간
    /// </summary>
    public class Total_OustTime : StatusBase {
        public Total_OustTime( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            // A positive buff lengthens the time and a negative one shortens it. E.g. basic 2
            // gives 3 with buff 0.5 and 1 with buff -0.5.
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_OustTime );
            float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_OustTime );

            // 공식 적용. (1 + [%2]) * [프로퍼티 값]
            result = basic_value * ( 1 + buff_value );
            return result;
        }
    }

    /// <summary>
    /// 넉백에 대한 저항
    /// </summary>
    public class Total_KnockBackResistance : StatusBase {
        public Total_KnockBackResistance( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_KnockBackResistance );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_KnockBackResistance );
            float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_KnockBackResistance );

            // Three-part sum of the knockback resistance parts, with no scaling.
            result = basic_value + add_value + buff_value;
            return result;
        }
    }

    /// <summary>
    /// 스턴에 저항
    /// </summary>
    public class Total_StunResistance : StatusBase {
        public Total_StunResistance( ObjectBase obj )
            : base( obj ) {
        }

        public override float GetResultToFloat() {

            float result;
            float basic_value = _obj.GetStatusValue( ObjectStatusType.Basic_StunResistance );
            float add_value = _obj.GetStatusValue( ObjectStatusType.Add_StunResistance );
            float buff_value = _obj.GetStatusValue( ObjectStatusType.Buff_StunResistance );

            // Three-part sum, the same shape as knockback resistance.
            result = basic_value + add_value + buff_value;
            return result;
        }
    }
}
