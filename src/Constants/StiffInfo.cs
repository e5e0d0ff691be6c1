namespace Constants
{
	/// <summary>
	/// A target a skill holds stiff (hit-stop): who, and until when.
	/// </summary>
	public class StiffInfo
	{
		public int _UniqueCode;
		public float _EndTime;

		public StiffInfo(int uniqueCode, float endTime)
		{
			_UniqueCode = uniqueCode;
			_EndTime = endTime;
		}
	}
}
