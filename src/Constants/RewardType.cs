namespace Constants
{
	/// <summary>
	/// Kinds of reward (the get_type column of reward rows). Currencies and counters come first;
	/// items, pets and runes after them, as UIIconThumbnail tests from Item on, and their chests
	/// last. The first follow Constants.MoneyType (Gem 1, Gold 2, HeroCoin 3) and
	/// UIDailyShopSlotBase, whose gem price is kind 1 and premium (luxury) powder kind 4.
	/// </summary>
	public enum RewardType
	{
		None,
		Gem,
		Gold,
		HeroCoin,
		LuxuryFairyPowder,
		FairyPowder,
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
