namespace Constants
{
	namespace Networks
	{
		public partial class Protocols
		{
			/// <summary>
			/// Guild commands (GuildManager sends them, GuildProtocol takes the replies).
			/// </summary>
			public enum Guild
			{
				Inform = 320001,
				Members = 320002,
				Offers = 320003,
				Ranks = 320004,
				Recommend = 320005,
				Search = 320006,
				News = 320007,
				Create = 320008,
				Manage = 320009,
				Join = 320010,
				Cancel = 320011,
				Leave = 320012,
				Destroy = 320013,
				Accept = 320014,
				Reject = 320015,
				Exile = 320016,
				ChangeGrade = 320017,
			}
		}
	}
}
