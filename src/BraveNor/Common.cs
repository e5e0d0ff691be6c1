/*
 * Defines the eleven message IDs, 2001 through 2011, that the proxy in this namespace sends, and
 * collects them into one array that the proxy returns from GetRmiIDList.
 */
namespace BraveNor
{
	internal class Common
	{		
		// RMI 																												
		public const Nettention.Proud.RmiID RequestRegisterInfo = (Nettention.Proud.RmiID) 2001;
		public const Nettention.Proud.RmiID RequestUnregisterInfo = (Nettention.Proud.RmiID) 2002;
		public const Nettention.Proud.RmiID RequestJoinChannel = (Nettention.Proud.RmiID) 2003;
		public const Nettention.Proud.RmiID RequestLeaveChannel = (Nettention.Proud.RmiID) 2004;
		public const Nettention.Proud.RmiID RequestChangeChannel = (Nettention.Proud.RmiID) 2005;
		public const Nettention.Proud.RmiID RequestSecret = (Nettention.Proud.RmiID) 2006;
		public const Nettention.Proud.RmiID RequestFishingJoin = (Nettention.Proud.RmiID) 2007;
		public const Nettention.Proud.RmiID RequestFishingExit = (Nettention.Proud.RmiID) 2008;
		public const Nettention.Proud.RmiID RequestAnglerList = (Nettention.Proud.RmiID) 2009;
		public const Nettention.Proud.RmiID RequestPartyFriendInvite = (Nettention.Proud.RmiID) 2010;
		public const Nettention.Proud.RmiID RequestPartyFriendInviteResponse = (Nettention.Proud.RmiID) 2011;

		public Common()
		{
		}

		/// <summary>
		/// Holds each constant once, in ascending order; an ID added above but not listed here is
		/// left out of GetRmiIDList.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			RequestRegisterInfo,
			RequestUnregisterInfo,
			RequestJoinChannel,
			RequestLeaveChannel,
			RequestChangeChannel,
			RequestSecret,
			RequestFishingJoin,
			RequestFishingExit,
			RequestAnglerList,
			RequestPartyFriendInvite,
			RequestPartyFriendInviteResponse,
		};
	}
}
