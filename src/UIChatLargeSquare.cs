/*
 * Public channel chat panel: Setup moves the input background to a fixed position, and Enter sends
 * the non-empty display text to the channel with a null second argument before the base Enter
 * handling runs.
 */
using UnityEngine;

public class UIChatLargeSquare : UIChatLargeBase
{
	public static string
	GetDefaultName()
	{
		return("UIChatLargeSquare");
	}

	public static UIChatLargeSquare
	Create(Transform parent)
	{
		var uiSecret = Create<UIChatLargeSquare>(GetDefaultName(), (int)DefaultUI.chat_large_squ,false, null);
		uiSecret.Setup(parent);
		return (uiSecret);
	}

	public override void
	Setup(Transform parent)
	{
		base.Setup(parent);
		_imgInputBg.transform.localPosition = new Vector3(-118, -300, -50);
	}

	public override void
	Refresh()
	{
		base.Refresh();
	}

	protected override void
	OnClickEnter()
	{
		// Empty input returns before base.OnClickEnter, so the base Enter handling is skipped as
		// well.
		if (string.IsNullOrEmpty(_txtFieldInput.DisplayString))
		{
			return;
		}

		ChatManager.Instance.SendChatChannel(_txtFieldInput.DisplayString, null);
		base.OnClickEnter();
	}

	private void
	OnClickAttribute(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
	}

	private void
	OnCommitAttributeField(IKeyFocusable field)
	{
	}


}
