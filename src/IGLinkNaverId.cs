/// <summary>
/// Login wrapper taking a client ID and secret, with login, logout, status and profile calls.
/// </summary>
public interface IGLinkNaverId
{
	void init(string clientId, string clientSecret);

	void login();

	void logout();

	bool isLogin();

	void getProfile();
}
