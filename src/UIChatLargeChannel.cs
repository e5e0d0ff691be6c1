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

	protected override void OnClickEnter()
	{
		if (string.IsNullOrEmpty(_txtFieldInput.Text) || _txtFieldInput.Text == _emptyMessage)
		{
			return;
		}

		ChatManager.Instance.SendChatChannel(_txtFieldInput.Text, null);
		base.OnClickEnter();
	}
}
