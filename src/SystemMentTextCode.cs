/// <summary>
/// Maps message names to text codes. A member without an initializer takes the previous value plus
/// one, so PlayerDieMentCode is 920101002, NotEnoughPowder_Premium through NotEnoughASyncPvpCoin
/// are 920842010 to 920842012, and NotRemainInven is 920854102. Several names share a value:
/// NetworkError_UnstableToReconnect and NetworkError_DataException are both 920890002,
/// NetworkError_Inspect and NetworkError_PartyServerConnectionFail are 920101003,
/// NetworkError_SoManyRun and NotRemainRuneInven are 920854101, and FailedIntegrity and Looting are
/// 1. Such names compare equal, cannot both label cases of one switch, and ToString on that value
/// may return either name. None is 0, the default.
/// </summary>
public enum SystemMentTextCode
{
	ReadyToUpdateMentCode = 920101001,
	PlayerDieMentCode,
	ApplicationQuit = 920890003,
	NetworkError_UnstableToRetry = 920890001,
	NetworkError_UnstableToReconnect,
	NetworkError_DataException = 920890002,
	NetworkError_NotExistID = 920801013,
	NetworkError_NotExistPage = 920890006,
	NetworkError_NotExistCharacter = 920801013,
	NetworkError_NotExistItem = 920890007,
	NetworkError_NotExistSkill,
	NetworkError_NotExistPost,
	NetworkError_DisconnectChatNet,
	NetworkError_NotExistAuction = 920814002,
	NetworkError_NotExistMercenary = 920805003,
	NetworkError_AlreadyID = 920891001,
	NetworkError_UnusealbID,
	NetworkError_AlreadyCharacterName = 920860102,
	NetworkError_AlreadyFriend = 920821302,
	NetworkError_AlreadyInvite = 920821207,
	NetworkError_AlreadyReward = 920890024,
	NetworkError_AlreadyComplete = 920801006,
	NetworkError_NotEnoughCount = 920890023,
	NetworkError_CantAcceptFriend = 920821105,
	NetworkError_CantSendInvite = 920815026,
	NetworkError_SoManyOpponentFriend = 920821102,
	NetworkError_SoManyMyFriend = 920821202,
	NetworkError_SoManySendReward = 920815004,
	NetworkError_SoManyDelFriend = 920815008,
	NetworkError_SoManyRun = 920854101,
	NetworkError_SoManyInvite = 920815015,
	NetworkError_SoManyCoupon = 920871006,
	NetworkError_SoManyUseCoupon,
	NetworkError_SameUerConnecting = 920890013,
	NetworkError_Inspect = 920101003,
	NetworkError_WithdrawUser = 920870003,
	NetworkError_Rejoin,
	NetworkError_Invalid_Coupon = 920871002,
	NetworkError_Already_Coupon,
	NetWorkError_InvalideVersion = 920890014,
	NetworkError_BlockUser = 920892001,
	NetworkError_BlockChat,
	NetworkError_BlockCharacter = 920892004,
	NetworkError_PartyServerConnectionFail = 920101003,
	FieldPlayAskGiveUpMent = 920867001,
	FieldPartyPlayAskGiveUpMent,
	DenyParty = 920802005,
	NotEnoughGold = 920801001,
	NotEnoughGem,
	NotEnoughHeroCoin = 920801015,
	NotEnoughPowder = 920842009,
	NotEnoughPowder_Premium,
	NotEnoughSyncPvpCoin,
	NotEnoughASyncPvpCoin,
	NotEnoughFriendCoin = 920842014,
	NotEnoughRedTicket = 920801015,
	NotEnoughCharLevel = 920803005,
	CompleteExpandInven = 920848102,
	UnequipSkillMent = 920850002,
	NotLearnActiveSkills = 920850004,
	UseStaminaPostionComplete = 920854301,
	UseHpTwentyPercentUpComplete,
	UseMpTwentyPercentUpComplete,
	NoPets = 920826012,
	NotRemainPetInven = 920859009,
	NotRemainRuneInven = 920854101,
	NotRemainInven,
	NotRemainAndNotAddPossibleInven,
	RegisterCouponSuccess = 920871001,
	BuyRune = 920854004,
	RuneLevelLimits = 920866002,
	AskDestroyRune = 920866012,
	SuccessDestroyRune,
	AskRecoverRune = 920866018,
	RecoverRuneFailed = 920866006,
	SuccessRecoverRune = 920866005,
	AskSellRune = 920866009,
	SuccessSellRune = 920866008,
	AskEquipRune = 920866010,
	SuccessEquipRune,
	FullAmountItem = 920801008,
	ExpendInven = 920801003,
	NomoreInvenLostItem = 920801009,
	NomoreInvenTryAgain = 920801004,
	LimitVillageStorage = 920849002,
	MatchingTimeOver = 920833104,
	PartyPlayerRequestFriend = 920821401,
	EquipInventoryRemainCount1 = 920801027,
	EquipInventoryRemainCount4,
	NormalInventoryRemainCount1,
	NormalInventoryRemainCount4,
	AskBuyBoxUseGem = 920841001,
	AskBuyBoxUseGold,
	AskBuyBoxUseRedTicket = 920841004,
	FailedForOK = 920802006,
	ReceivedPVPRequest = 920869001,
	RemotePlayerCannotPVP,
	NoResponePVP,
	DenyPVP,
	CancelPVP,
	TouchScreen = 920103007,
	UnUsablename = 920860103,
	EqualsName = 920811001,
	Rename,
	RenameSuccess,
	CBT_BuyForGem = 920854005,
	BuyPremiumPackage,
	UncompletedPurchase = 920890018,
	UncompletedPurchaseSuccess,
	BuyLevelUpPackageSuccess = 920812001,
	AskCloseLevelUpPackage,
	NotEnoughGemForLevelUpPackage = 920801002,
	SquarePVPNotMatchPlatform = 920869008,
	AskBuyLevelupPackage = 920812004,
	AskBuyCostumeSet = 920881004,
	EquipLevelUpNotEnoughGold = 920843003,
	EquipLevelUpNotEnoughPowder = 920848008,
	BuyRuneBoxWithGold = 920854106,
	BuyPetBoxWithGold = 920841009,
	BuyPetBoxWithGem = 920841008,
	FailedIntegrity = 1,
	Looting = 1,
	Hacking = 3,
	None = 0
}
