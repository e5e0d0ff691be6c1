using Nettention.Proud;

namespace HSWorldChatS2C
{
	/// <summary>
	/// The ids of Common under the names the Stub reads them by.
	/// </summary>
	internal partial class Common
	{
		public const RmiID RmiID_NotifyRegisterInfoComplete = NotifyRegisterInfoComplete;
		public const RmiID RmiID_NotifyMegaphone = NotifyMegaphone;
		public const RmiID RmiID_NotifyJackpot = NotifyJackpot;
		public const RmiID RmiID_NotifyGetItem = NotifyGetItem;
		public const RmiID RmiID_NotifyIntensify = NotifyIntensify;
		public const RmiID RmiID_NotifyGMMessage = NotifyGMMessage;
		public const RmiID RmiID_NotifyJoinChannel = NotifyJoinChannel;
		public const RmiID RmiID_NotifyChangeChannel = NotifyChangeChannel;
	}
}
