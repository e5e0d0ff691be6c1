using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tab page of the large chat window: the list of chat lines of its tab, an input field and the
/// enter button. The subclasses send what was typed (channel, whisper, megaphone) and then call
/// OnClickEnter here, which empties the field. UIChatLarge parents the page under itself (Setup).
/// </summary>
public class UIChatLargeBase : UIContainerBase
{
	/// <summary>
	/// Height of one chat line of the list.
	/// </summary>
	public static float _ChatHeight = 30f;

	/// <summary>
	/// The most lines a page keeps; older ones leave the list first.
	/// </summary>
	protected const int MaxChatCount = 50;

	protected BTButton _imgInputBg;
	protected UITextField _txtFieldInput;
	protected UIButton _btnEnter;
	protected SpriteText _txtEnter;
	protected UIScrollList _scrList;

	protected string _emptyMessage;
	protected string _attribute;

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
		_imgInputBg = FindChildComponent<BTButton>(transform, "_imgInputBg");
		_txtFieldInput = FindChildComponent<UITextField>(_imgInputBg.transform, "_txtFieldInput");
		_btnEnter = AddInputDelegate<UIButton>(_imgInputBg.transform, "_btnEnter", OnClickEnter);
		_txtEnter = FindChildComponent<SpriteText>(_btnEnter.transform, "_txtEnter");
	}

	public virtual void Setup(Transform parent)
	{
		if (parent != null)
		{
			transform.parent = parent;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
		}

		// The hint shown in the empty field; a send of the hint itself is ignored.
		_emptyMessage = LocalizationUtil.GetMent((int)Chat.MessageType.StringInputAttribute);
		_txtFieldInput.Text = string.Empty;
		_txtFieldInput.AddCommitDelegate(OnCommitInput);

		Open();
	}

	/// <summary>
	/// Fills the list with the lines of the log, oldest first.
	/// </summary>
	public void SetChatList(List<ChatInfo> infos)
	{
		_scrList.ClearList(true);
		if (infos == null)
			return;

		int start = Mathf.Max(0, infos.Count - MaxChatCount);
		for (int i = start; i < infos.Count; i++)
			InsertChat(infos[i]);
	}

	/// <summary>
	/// Adds one line at the bottom of the list and shows it.
	/// </summary>
	public void InsertChat(ChatInfo info)
	{
		if (info == null || _scrList == null)
			return;

		if (_scrList.Count >= MaxChatCount)
			_scrList.RemoveItem(0, true);

		UIChatLargeSlotRoot root = UIChatLargeSlotRoot.Create(_scrList);
		UIChatLargeSlotBase slot = root.GetEmptySlot();
		if (slot != null)
			slot.InsertChatting(info, _scrList);

		_scrList.ScrollToItem(_scrList.Count - 1);
	}

	/// <summary>
	/// Whom the page writes to (the whisper target); the page keeps it.
	/// </summary>
	public virtual void SetAttribute(string attr)
	{
		_attribute = attr;
	}

	/// <summary>
	/// Seconds left before the page may send again; none by default.
	/// </summary>
	public virtual int GetTimeCD()
	{
		return 0;
	}

	protected virtual void OnClickEnter()
	{
		_txtFieldInput.Text = string.Empty;
	}

	/// <summary>
	/// What the Enter button and the keyboard's done do with the typed line; by default OnClickEnter.
	/// </summary>
	protected virtual void SendInput()
	{
		OnClickEnter();
	}

	private void OnClickEnter(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		SendInput();
	}

	private void OnCommitInput(IKeyFocusable field)
	{
		if (this == null || _txtFieldInput == null)
			return;

		if (string.IsNullOrEmpty(_txtFieldInput.Text) || _txtFieldInput.Text == _emptyMessage)
			return;

		SendInput();
	}
}
