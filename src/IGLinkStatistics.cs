/// <summary>
/// Reports new users and payments, each tagged with a game user ID and a market.
/// </summary>
public interface IGLinkStatistics
{
	void sendNewUser(string gameUserId, string market);

	void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}
