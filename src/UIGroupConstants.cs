/// <summary>
/// Resource path keys of the containers shown in their own UI groups (cut-ins, notifications,
/// invitations).
/// </summary>
public static class UIGroupConstants
{
	public static class UIGroup
	{
		public const int Cutin = 351940;
		public const int TemporaryNotification = 351941;
		public const int LowBaseLine = 351942;
		public const int InvitationTicket = 351943;
		public const int Misc = 351944;
	}
}
