namespace Constants
{
	/// <summary>
	/// The warning marker of a monster skill, from the skill's indicator_* columns: the marker
	/// resource, where it is placed, how long it shows and its size.
	/// </summary>
	public class MonsterSkillIndicatorInfo
	{
		public int _resKey;
		public float _offset;
		public float _displayTime;
		public float _scaleX;
		public float _scaleY;
		public MonsterSkillIndicatorType _targetType;
	}
}
