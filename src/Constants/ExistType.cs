namespace Constants
{
	/// <summary>
	/// More flags of an actor's _ExistType mask, above the bits ActorExistType uses (up to Npc,
	/// 0x400); tested with GameUtil.IsMarked like those.
	/// </summary>
	public enum ExistType
	{
		RaidBoss = 0x800,
		Stronghold = 0x1000,
		StagePop = 0x2000,
		StageObject = 0x4000,
		Recruit = 0x8000,
		CheckPlayerState = 0x10000,
		UseGameData = 0x20000,
		UseRemoteAi = 0x40000,
		IsExistByPlayerTime = 0x80000,
		IsExistByMonsterTime = 0x100000,
		Challenger = 0x200000,
		VolcanoQueen = 0x400000,
		Networked = 0x800000,
	}
}
