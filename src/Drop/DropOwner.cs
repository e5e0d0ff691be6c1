namespace Drop
{
	/// <summary>
	/// Which monsters of a stage carry a drop: the regular ones, the sub-boss or the boss. The
	/// number indexes the stage's drop lists.
	/// </summary>
	public enum DropOwner
	{
		Monster,
		SubBoss,
		Boss,
	}
}
