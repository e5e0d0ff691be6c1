namespace Constants
{
	/// <summary>
	/// Kinds of reward (the get_type column of reward rows). Currencies and counters come first;
	/// items, pets and runes after them, and their chests last, as UIIconThumbnail compares
	/// against ItemChest.
	/// </summary>
	public enum RewardType
	{
		None,
		Gold,
		Gem,
		HeroCoin,
		FairyPowder,
		LuxuryFairyPowder,
		PVPCoin,
		AsyncPVPCoin,
		GuildCoin,
		FriendPoint,
		Exp,
		Stamina,
		DailyDefense,
		Kill,
		PetExp,
		HeroExp,
		ElementShield,
		VipGoodWillPoint,
		MonsterCard,
		Chest,
		Item,
		Pet,
		Rune,
		ItemChest,
		PetChest,
		RuneChest,
	}
}
