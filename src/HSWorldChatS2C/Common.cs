/*
 * Lists the IDs of the server-to-client chat notifications, 3001 through 3008, both as named
 * constants and as one array holding all eight.
 */
using Nettention.Proud;

namespace HSWorldChatS2C
{
internal partial class Common
{
	public const RmiID NotifyRegisterInfoComplete = (RmiID)3001;
	public const RmiID NotifyMegaphone = (RmiID)3002;
	public const RmiID NotifyJackpot = (RmiID)3003;
	public const RmiID NotifyGetItem = (RmiID)3004;
	public const RmiID NotifyIntensify = (RmiID)3005;
	public const RmiID NotifyGMMessage = (RmiID)3006;
	public const RmiID NotifyJoinChannel = (RmiID)3007;
	public const RmiID NotifyChangeChannel = (RmiID)3008;
		
	/// <summary>
	/// The entries repeat the constants above in the same order, so a new notification needs adding
	/// in both places.
	/// </summary>
	public static RmiID[] RmiIDList = new RmiID[]{
		(RmiID)3001,
		(RmiID)3002,
		(RmiID)3003,
		(RmiID)3004,
		(RmiID)3005,
		(RmiID)3006,
		(RmiID)3007,
		(RmiID)3008,
	};

}
}
