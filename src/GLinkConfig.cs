/// <summary>
/// Holds four string and two integer compile-time settings for login and community calls, inlined
/// wherever they are used.
/// </summary>
internal static class GLinkConfig
{
	public const string NaverLoginClientId = "YOUR_NAVER_LOGIN_CLIENT_ID";

	public const string NaverLoginClientSecret = "YOUR_NAVER_LOGIN_CLIENT_SECRET";

	public const int CafeId = 0;

	public const string NeoIdConsumerKey = "YOUR_NEOID_CONSUMER_KEY";

	public const int CommunityId = 0;

	public const string Language = "";
}
