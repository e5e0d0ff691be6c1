namespace BuildingConstants
{
	/// <summary>
	/// A building's row of the building table (category 20).
	/// </summary>
	public class BuildingTableInfo
	{
		public int _Code { get; private set; }

		public BuildingTableInfo(int code)
		{
			_Code = code;
		}

		/// <summary>
		/// The building's name as the quick-move list shows it.
		/// </summary>
		public string BuildingQuickName
		{
			get { return LocalizationUtil.FindName(_Code); }
		}
	}
}
