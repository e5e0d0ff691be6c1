/*
 * Keeps a rolling list of at most LineCount formatted chat lines and writes it to the text rows
 * under the chat button. Setup seeds the list from the end of the chat log and copies the
 * new-message flags from ChatManager. After that, InsertChat appends each incoming line from any
 * tab, and a tap asks ChatManager for the large size.
 */
using System.Collections.Generic;
using Chat;
using UnityEngine;

/// <summary>
/// The small chat on the HUD: the last few lines of every tab, with marks for new whispers and guild
/// lines. A tap opens the large chat window.
/// </summary>
public class UIChatSmall : UIContainerBase, IChat
{
	protected const int LineCount = 3;

	protected BTButton _btnChat;
	protected SpriteText[] _txtLines = new SpriteText[LineCount];
	protected SimpleSprite _imgNewSecret;
	protected SimpleSprite _imgNewGuild;

	protected List<string> _lines = new List<string>();

	public static string GetDefaultName()
	{
		return "UIChatSmall";
	}

	public static UIChatSmall Create()
	{
		UIChatSmall container = UIContainerBase.Create<UIChatSmall>(GetDefaultName(), 351073);
		container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		// Back input stays off for the small chat, unlike the large one.
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnChat = SetInputDelegate<BTButton>(transform, "_btnChat", OnClickChat);
		for (int i = 0; i < LineCount; i++)
			_txtLines[i] = FindChildComponent<SpriteText>(_btnChat.transform, "_txtLine" + i.ToString());
		_imgNewSecret = FindChildComponent<SimpleSprite>(_btnChat.transform, "_imgNewSecret");
		_imgNewGuild = FindChildComponent<SimpleSprite>(_btnChat.transform, "_imgNewGuild");
	}

	public void Setup()
	{
		// The last lines of the log, whatever their tab.
		List<ChatInfo> infos = SingletonGameObjectBase<ChatManager>.Instance._ChatLogList.GetInfoList();
		if (infos != null)
		{
			// Starts LineCount lines from the end, e.g. 5 logged lines give indexes 2, 3 and 4;
			// with fewer than three, it starts at 0.
			for (int i = Mathf.Max(0, infos.Count - LineCount); i < infos.Count; i++)
				AddLine(infos[i]);
		}
		ShowLines();

		SetEnableNewSecret(SingletonGameObjectBase<ChatManager>.Instance._IsNewSecret);
		SetEnableNewGuild(SingletonGameObjectBase<ChatManager>.Instance._IsNewGuild);
		Open();
	}

	protected void AddLine(ChatInfo info)
	{
		if (info == null)
			return;

		// A line without a name shows the message alone; otherwise it reads "name : message".
		string line = string.IsNullOrEmpty(info._Name) ? info._Message : info._Name + " : " + info._Message;
		_lines.Add(line);
		// Drops the oldest line, so the list never holds more than LineCount entries.
		if (_lines.Count > LineCount)
			_lines.RemoveAt(0);
	}

	protected void ShowLines()
	{
		for (int i = 0; i < LineCount; i++)
		{
			if (_txtLines[i] != null)
				_txtLines[i].Text = i < _lines.Count ? _lines[i] : string.Empty;
		}
	}

	#region IChat
	public void InsertChat(ChatTab tab, ChatInfo info)
	{
		// The tab is ignored: every tab feeds the same three lines.
		AddLine(info);
		ShowLines();
	}

	public void Destroy()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetEnableNewSecret(bool isEnable)
	{
		if (_imgNewSecret != null)
			_imgNewSecret.gameObject.SetActive(isEnable);
	}

	public void SetEnableNewGuild(bool isEnable)
	{
		if (_imgNewGuild != null)
			_imgNewGuild.gameObject.SetActive(isEnable);
	}
	#endregion

	private void OnClickChat(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(ChatSize.Large, true);
	}
}
