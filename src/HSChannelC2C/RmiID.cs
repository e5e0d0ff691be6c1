namespace HSChannelC2C
{
	/// <summary>
	/// The ids of Common under the names the Stub reads them by: plain ints, because the Stub
	/// switches on (int)rmiID.
	/// </summary>
	partial class Common
	{
		public const int RmiID_ChannelChat = (int)ChannelChat;
		public const int RmiID_HeroInfo = (int)HeroInfo;
		public const int RmiID_HeroChangeState = (int)HeroChangeState;
		public const int RmiID_HeroChangeEquipedItem = (int)HeroChangeEquipedItem;
		public const int RmiID_HeroChangeEquipedCostume = (int)HeroChangeEquipedCostume;
		public const int RmiID_HeroChangeVisibleCostume = (int)HeroChangeVisibleCostume;
		public const int RmiID_HeroLevelUp = (int)HeroLevelUp;
		public const int RmiID_HeroChangeName = (int)HeroChangeName;
		public const int RmiID_HeroChangeGuild = (int)HeroChangeGuild;
		public const int RmiID_HeroDash = (int)HeroDash;
		public const int RmiID_RequestPVP = (int)RequestPVP;
		public const int RmiID_CancelPVP = (int)CancelPVP;
		public const int RmiID_DenyPVP = (int)DenyPVP;
		public const int RmiID_FailedPVP = (int)FailedPVP;
	}

	/// <summary>
	/// The Proxy names its ids HSChannelC2C.RmiID.X. An enum RmiID declared straight in this
	/// namespace would hide Nettention.Proud.RmiID from Common.RmiIDList, so it is nested in a
	/// class of the namespace's name, which the Proxy's HSChannelC2C.RmiID finds first.
	/// </summary>
	internal static class HSChannelC2C
	{
		internal enum RmiID
		{
			ChannelChat = Common.RmiID_ChannelChat,
			HeroInfo = Common.RmiID_HeroInfo,
			HeroChangeState = Common.RmiID_HeroChangeState,
			HeroChangeEquipedItem = Common.RmiID_HeroChangeEquipedItem,
			HeroChangeEquipedCostume = Common.RmiID_HeroChangeEquipedCostume,
			HeroChangeVisibleCostume = Common.RmiID_HeroChangeVisibleCostume,
			HeroLevelUp = Common.RmiID_HeroLevelUp,
			HeroChangeName = Common.RmiID_HeroChangeName,
			HeroChangeGuild = Common.RmiID_HeroChangeGuild,
			HeroDash = Common.RmiID_HeroDash,
			RequestPVP = Common.RmiID_RequestPVP,
			CancelPVP = Common.RmiID_CancelPVP,
			DenyPVP = Common.RmiID_DenyPVP,
			FailedPVP = Common.RmiID_FailedPVP,
		}
	}
}
