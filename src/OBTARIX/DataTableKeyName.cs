namespace OBTARIX
{
	/// <summary>
	/// Column names of the object tables that the monster classes read through DataTable.GetData.
	/// </summary>
	public static class DataTableKeyName
	{
		public const string monster_skill0_code = "monster_skill0_code";
		public const string monster_skill1_code = "monster_skill1_code";
		public const string monster_skill2_code = "monster_skill2_code";
		public const string monster_skill3_code = "monster_skill3_code";
		public const string monster_skill4_code = "monster_skill4_code";
		public const string proj_lifevalue = "proj_lifevalue";
		public const string buff2_tictime = "buff2_tictime";
		public const string VAL_ATTACK_REACH = "attack_reach";
	}
}
