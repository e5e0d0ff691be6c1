namespace Constants
{
	/// <summary>
	/// More flags of an actor's _ExistType mask (an ActorExistType), above the bits ActorExistType
	/// names (up to Npc, 0x400); tested with GameUtil.IsMarked like those. The "boss" variants
	/// (Networked, BossNetworked, RaidBoss, DrakeHalloween, CorpEvent, AIBoss) choose a
	/// monster's second effect table. Actor marks every actor kind (all ActorExistType bits but
	/// Trap).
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
		BossNetworked = 0x1000000,
		DrakeHalloween = 0x4000000,
		CorpEvent = 0x8000000,
		SuperArmor = 0x10000000,
		AIBoss = 0x20000000,

		Actor = ActorExistType.Normal | ActorExistType.Elite | ActorExistType.MediumBoss | ActorExistType.Boss
			| ActorExistType.AI | ActorExistType.Player | ActorExistType.Monster | ActorExistType.Puppet
			| ActorExistType.Pet | ActorExistType.Npc,
	}
}
