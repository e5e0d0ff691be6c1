/// <summary>
/// Chat view contract: insert entries per tab, toggle visibility, and set the secret and guild
/// flags.
/// </summary>
public interface IChat
{
	void InsertChat(Chat.ChatTab tab, ChatInfo info);

	void Destroy();

	void SetActive(bool active);

	void SetEnableNewSecret(bool isEnable);

	void SetEnableNewGuild(bool isEnable);
}
