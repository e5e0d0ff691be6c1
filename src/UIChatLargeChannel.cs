using UnityEngine;

/// <summary>
/// The world tab page of the large chat: what is typed goes to the channel on Enter, and the
/// megaphone button (from UIChatLargeRoll) broadcasts it to every channel while megaphones last.
/// </summary>
public class UIChatLargeChannel : UIChatLargeRoll
{
	public static new string GetDefaultName()
	{
		return "UIChatLargeChannel";
	}

	public static new UIChatLargeChannel Create(Transform parent)
	{
		UIChatLargeChannel inst = Create<UIChatLargeChannel>(GetDefaultName(), 351070, false, null);
		inst.Setup(parent);
		return inst;
	}

	/// <summary>
	/// Enter and the keyboard's done send the line to the channel. The megaphone's send
	/// (UIChatLargeRoll.SendChatRoll) ends in OnClickEnter alone, so its line goes to every channel once.
	/// </summary>
	protected override void SendInput()
	{
		if (string.IsNullOrEmpty(_txtFieldInput.Text) || _txtFieldInput.Text == _emptyMessage)
		{
			return;
		}

		ChatManager.Instance.SendChatChannel(_txtFieldInput.Text, null);
		OnClickEnter();
	}
}
