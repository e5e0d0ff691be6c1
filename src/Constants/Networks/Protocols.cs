namespace Constants
{
	namespace Networks
	{
		/// <summary>
		/// Command codes of the game server, sent with each request and matched against the Command
		/// key of each reply. Codes below 100 go to the version URL, 999999 to the cheat URL, the
		/// rest to the main URL (WebCommunicator.GetTransmitURL); none is in 100-199 or 700-799,
		/// whose failures WebCommunicator never reports to the player. Codes the scripts send as
		/// numbers are kept here under their names; the others are chosen once, here, and are
		/// distinct. The stand-in server uses these same enums.
		/// </summary>
		public partial class Protocols
		{
			public enum Version
			{
				CheckVersion = 1,
			}

			public enum User
			{
				UserInfo = 1001,
				Login = 1002,
				IdLinkage = 1003,
				IdUnlinkage = 1004,
				TutorialList = 1005,
				TutorialClear = 1006,
				InformVIP = 1007,
				RewardSpecialVIP = 1008,
				PurchaseVIP = 1009,
				CashLog = 1010,
				DropoutRequest = 1011,
				DropoutCancel = 1012,
				ChangeOption = 1013,
			}

			public enum Character
			{
				InformCharacters = 20000,
				CreateCharacter = 20001,
				DeleteCharacter = 20002,
				InformLoginCharacter = 20003,
				InformStagesData = 20004,
				RewardStageAchieve = 20005,
				SearchNick = 20006,
				RepresentCharacter = 20007,
				SyncCharacter = 20008,
				Best = 20009,
				Ranking = 20010,
				DisplayData = 20011,
				StaminaCharge = 20012,
				LogoutCharacter = 20013,
				SyncCharStat = 20014,
				REQUEST_INFORM_STATUE = 20015,
				REQUEST_INFORM_ENERGY = 20016,
				REQUEST_INFORM_RECOMMEND = 20017,
				REQUEST_CHANGE_LEVEL = 20018,
				REQUEST_CHANGE_PARAGON = 20019,
				REQUEST_CHANGE_MONEY = 20020,
				REQUEST_RECOMMEND = 20021,
				REQUEST_REWARD_RECOMMEND = 20022,
				REQUEST_CHECK_RECOMMEND = 20023,
			}

			public enum Reforge
			{
				Rename = 21001,
			}

			public enum Stage
			{
				StartStage = 30001,
				ClearStage = 30002,
				RewardStage = 30003,
				Revive = 30004,
				InstantStage = 30005,
				BuyInstantTicket = 30006,
				StartFieldTutorial = 30007,
				IntroWatched = 30008,
				TargetValid = 30009,
			}

			/// <summary>
			/// ItemProtocol sends 4100 and the 42xx-46xx codes as numbers; the rest are 47xx.
			/// </summary>
			public enum Item
			{
				InformCharacterItems = 4100,
				BuyItem = 4201,
				BuyItems = 4202,
				MoveItem = 4301,
				EquipItem = 4305,
				ComposingItem = 4306,
				ChangeOptionPostItem = 4309,
				AlchemyItem = 4502,
				RaidItemCraft = 4600,
				AddInven = 4701,
				CharacterEquipChange = 4702,
				EquipLevelup = 4703,
				EquipEvolve = 4704,
				DecomposeItem = 4705,
				PieceProducedItem = 4706,
				EvolveMatarialCreate = 4707,
				DecomposeItemAll = 4708,
				Sell = 4709,
				Used = 4710,
				Enchant = 4711,
				Transfer = 4712,
				BuyTransferMaterial = 4713,
				OptionChange = 4714,
				OptionChangeRevert = 4715,
				BoxOpenUse = 4716,
				BoxOpenKeyBuy = 4717,
				CostumePurchase = 4718,
				CostumeEquip = 4719,
				CostumeUnEquip = 4720,
				CostumeVisible = 4721,
				CostumeClosetList = 4722,
				CostumeEquipsInfo = 4723,
				CostumeInformList = 4724,
			}

			public enum Friend
			{
				GetFriendList = 120001,
				Invite = 120002,
				Accept = 120003,
				Refuse = 120004,
				Delete = 120005,
				GiveStamina = 120006,
				FindFriend = 120007,
				FriendNearestCount = 120008,
				reccomendFriendList = 120009,
			}

			public enum Quest
			{
				QuestInforms = 130001,
				QuestAccept = 130002,
				QuestAcceptNpc = 130003,
				QuestReward = 130004,
				TrainingInforms = 130005,
				TrainingDisplay = 130006,
				TrainingReward = 130007,
				CHECK_CLOSED_DUNGEON = 130008,
			}

			public enum Skill
			{
				InformSkills = 140001,
				LearnSkill = 140002,
				LevelUpSkill = 140003,
				EquipSkill = 140004,
				EvolveSkill = 140005,
			}

			/// <summary> RuneProtocol sends CreateDesign as 150005. </summary>
			public enum Rune
			{
				InformRunes = 150001,
				EquipOrUnEquipOrBuy = 150002,
				RunePageBuy = 150003,
				Combine = 150004,
				CreateDesign = 150005,
			}

			/// <summary> ModeProtocol sends these as numbers; InformSchedule is chosen here. </summary>
			public enum Mode
			{
				PVPLeave = 160005,
				InformPVP = 160101,
				PVPMatched = 160103,
				PVPResult = 160107,
				InformAsyncPvps = 160201,
				ResultAsyncPvp = 160202,
				JoinAsyncPvp = 160203,
				PurchaseJoinAsyncPvp = 160204,
				RenewAsyncPvp = 160205,
				PurchaseRenewAsyncPvp = 160206,
				InformInfinites = 160301,
				ResultInfinite = 160302,
				StartInfinite = 160303,
				PurchaseInfinityTicket = 160304,
				InformBossRelays = 160401,
				ResultBossRelay = 160402,
				StartBossRelay = 160403,
				PurchaseBossRelayTicket = 160404,
				InformRaids = 160501,
				RaidResult = 160502,
				StartRaid = 160503,
				RaidAttack = 160508,
				RaidRevival = 160509,
				InformDailyDungeon = 160601,
				ResultDailyDungeon = 160602,
				StartDailyDungeon = 160603,
				InformPVPUser = 161000,
				InformOterhPlayerList = 161100,
				InformRandomAIPlayer = 161200,
				InformModeTicket = 162000,
				InformFriendlyPVP = 162100,
				InformRaid = 162200,
				InformSchedule = 162300,
			}

			public enum DailyShop
			{
				Info = 180001,
				Buy = 180002,
				Refresh = 180003,
			}

			public enum Event
			{
				InformEventList = 190000,
				InformAttendance = 190001,
				RewardEvent = 190002,
				// The display data's "attend" section is the attendance info, handed on under this name
				// (CharacterProtocol.ReceiveDisplayData) and read as InformAttendance (EventProtocol).
				Attend = InformAttendance,
			}

			public enum Pet
			{
				PetInven = 200001,
				PetSummon = 200002,
				PetEquip = 200003,
				PetUnEquip = 200004,
				PetLevel = 200005,
				PetEnchant = 200006,
				PetEvolve = 200007,
			}

			public enum Post
			{
				InformPosts = 210001,
				UnReadPost = 210002,
				AcceptPost = 210003,
				AcceptAllPosts = 210004,
				InformPostList = 210005,
			}

			public enum Purchase
			{
				Authorized = 220001,
				SuccessedPurchase = 220002,
				RegisterPurchaseID = 220003,
				DeletePurchaseID = 220004,
				UncompletedPurchaseID = 220005,
				PurchaseItem = 220006,
				InformPurchaseHistory = 220007,
				Review = 220008,
			}

			public enum Party
			{
				Join = 230001,
				Leave = 230002,
				PermitServer = 230003,
			}

			public enum PVPMatch
			{
				Join = 240001,
				Leave = 240002,
				PermitServer = 240003,
			}

			public enum Chat
			{
				PermitChannel = 250001,
				MaxChannel = 250002,
			}

			public enum ExternalTools
			{
				SetToken = 260001,
				InformToken = 260002,
			}

			public enum ChannelUrl
			{
				ChannelUrl = 270001,
				WorldChatUrl = 270002,
				PartyServer = 270003,
				PvpUrl = 270004,
				GuildChatUrl = 270005,
			}

			/// <summary> ShopProtocol sends all but NORMAL_GACHA as numbers. </summary>
			public enum Shop
			{
				ShopItemList = 280000,
				ShopItemStatusList = 280001,
				BuyShopItem = 280002,
				CenterService = 280003,
				NORMAL_GACHA = 280004,
				PayShopItem = 281000,
			}

			public enum Achievement
			{
				AchiveInform = 290001,
				AchiveReward = 290002,
				DailyInform = 290003,
				DailyReward = 290004,
			}

			/// <summary> CouponProtocol sends all but RequestInformServerTime as numbers. </summary>
			public enum Coupon
			{
				InformTodayShop = 17100,
				BuyTodayShop = 17200,
				RefreshTodayShop = 17300,
				RequestInformServerTime = 299996,
				SysServerTime = 299997,
				Use = 299998,
			}

			public enum Activity
			{
				RewardList = 300001,
				GetReward = 300002,
				Exchange = 300003,
				GrowthFund = 300004,
				FirstChargeReward = 300005,
			}

			public enum Buff
			{
				InformBuffs = 310001,
				BuyBuff = 310002,
			}
		}
	}
}
