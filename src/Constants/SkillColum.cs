namespace Constants
{
	/// <summary>
	/// Columns of the character skill table read through GenericTable&lt;SkillColum&gt;; each name is
	/// the column's name.
	/// </summary>
	public enum SkillColum
	{
		name_code,
		description_code,
		icon_img_key,
		skill_type,
		skill_number,
		effect_level,
		need_cha_level,
		need_skill_level,
		next_skill_code,
		passive_code,
		price_gold,
		evolve_price_gold,
		skill_ment_code,
		need_mp_value,
		need_mp_value2,
		need_mp_value3,
		cooltime_value,
		cooltime_value2,
		cooltime_value3,
		buff1_code,
		buff1_value,
		buff1_value2,
		buff1_value3,
		buff2_code,
		buff2_value,
		buff2_value2,
		buff2_value3,
	}
}
