using UnityEngine;

/// <summary>
/// The guild tab page of the large chat: what is typed goes to the guild chat on Enter, under the
/// hero's name and grade in the guild.
/// </summary>
public class UIChatLargeGuild : UIChatLargeBase
{
	public static string GetDefaultName()
	{
		return "UIChatLargeGuild";
	}

	public static UIChatLargeGuild Create(Transform parent)
	{
		UIChatLargeGuild inst = Create<UIChatLargeGuild>(GetDefaultName(), 351072, false, null);
		inst.Setup(parent);
		return inst;
	}

	protected override void SendInput()
	{
		if (string.IsNullOrEmpty(_txtFieldInput.Text) || _txtFieldInput.Text == _emptyMessage)
		{
			return;
		}

		ChatManager.Instance.SendChatGuild((int)GuildNetClient.eMsgType.Normal, SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo()._grade,
			CharacterManager.Instance._Hero._Info._Name, _txtFieldInput.Text);
		OnClickEnter();
	}
}
