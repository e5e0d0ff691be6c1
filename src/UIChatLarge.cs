/*
 * Keeps one page object per chat tab in _pages; GetPage creates each page under _pageContainer the
 * first time and reuses it after that. SwitchTab is the only path that changes tabs: it records
 * the tab here and in ChatManager, shows only the chosen page, plays the select animation on its
 * button and hands the page the tab's log. As an IChat it receives new chat lines and destroy and
 * activation calls. Incoming lines reach only pages already made, while a page not yet made is
 * filled from the log when first shown.
 */
using System.Collections.Generic;
using Chat;
using UnityEngine;

/// <summary>
/// The large chat window: a tab button per chat tab (world, guild, whisper) over the page of the tab
/// chosen, new-message marks on the guild and whisper tabs, and a button back to the small chat.
/// Pages are made the first time their tab is chosen and filled from the chat log.
/// </summary>
public class UIChatLarge : UIContainerBase, IChat
{
	protected BTButton _btnOutBg;
	protected UIButton _btnClose;
	/// <summary>
	/// Indexed by (int)ChatTab; SetChild fills only the world, guild and whisper entries.
	/// </summary>
	protected UIButton[] _btnTab = new UIButton[(int)ChatTab.End];
	protected SimpleSprite[] _imgNew = new SimpleSprite[(int)ChatTab.End];
	protected Transform _pageContainer;
	protected UIChatGroundChannel _uiGroundChannel;

	protected Dictionary<ChatTab, UIChatLargeBase> _pages = new Dictionary<ChatTab, UIChatLargeBase>();
	protected ChatTab _curTab = ChatTab.WorldChat;

	public static string GetDefaultName()
	{
		return "UIChatLarge";
	}

	public static UIChatLarge Create()
	{
		// Setup runs right after creation, so the ground channel, new marks and starting tab are
		// set before the window is used.
		UIChatLarge container = UIContainerBase.Create<UIChatLarge>(GetDefaultName(), 351069);
		container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		// Back input is turned on; OnInputBack then switches to the small chat, like the close
		// button.
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(ChatSize.Small, true);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnClose = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", OnClickClose);
		_btnTab[(int)ChatTab.WorldChat] = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnTabWorld", OnClickTabWorld);
		_btnTab[(int)ChatTab.Guild] = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnTabGuild", OnClickTabGuild);
		_btnTab[(int)ChatTab.Secret] = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnTabSecret", OnClickTabSecret);
		for (int i = 0; i < (int)ChatTab.End; i++)
			_imgNew[i] = FindChildComponent<SimpleSprite>(_btnTab[i].transform, "_imgNew");
		// Pages go under _pageContainer when the prefab has one, else straight under the
		// background button.
		_pageContainer = _btnOutBg.transform.FindChild("_pageContainer");
		if (_pageContainer == null)
			_pageContainer = _btnOutBg.transform;

		AddChildComponent<UIChatGroundChannel>(_btnOutBg.transform, ref _uiGroundChannel, "_groundChannel");
	}

	public void Setup()
	{
		if (_uiGroundChannel != null)
			_uiGroundChannel.Init(this);

		// These marks are set while _curTab still holds its starting value WorldChat, because
		// SwitchTab runs only afterwards.
		SetEnableNewSecret(SingletonGameObjectBase<ChatManager>.Instance._IsNewSecret);
		SetEnableNewGuild(SingletonGameObjectBase<ChatManager>.Instance._IsNewGuild);
		Open();
		SwitchTab(SingletonGameObjectBase<ChatManager>.Instance._CurTab);
	}

	/// <summary>
	/// Shows the page of a tab (making it the first time) and marks its button chosen.
	/// </summary>
	public void SwitchTab(ChatTab tab)
	{
		// Out-of-range values, including End itself, are ignored and leave the current tab as it
		// is.
		if (tab < 0 || tab >= ChatTab.End)
			return;

		_curTab = tab;
		SingletonGameObjectBase<ChatManager>.Instance._CurTab = tab;

		// Fetched before the loop so that a page made now is already in _pages and gets shown
		// while the others are hidden.
		UIChatLargeBase page = GetPage(tab);
		foreach (KeyValuePair<ChatTab, UIChatLargeBase> pair in _pages)
			pair.Value.gameObject.SetActive(pair.Key == tab);

		for (int i = 0; i < (int)ChatTab.End; i++)
		{
			if (_btnTab[i] != null)
				_btnTab[i].PlayAnim((int)(i == (int)tab ? ChatTabAnim.Select : ChatTabAnim.Enable));
		}

		// Looking at a tab reads its new messages.
		if (tab == ChatTab.Secret)
			SingletonGameObjectBase<ChatManager>.Instance.SetNewSecret(false);
		else if (tab == ChatTab.Guild)
			SingletonGameObjectBase<ChatManager>.Instance.SetNewGuild(false);

		if (page != null)
			page.SetChatList(SingletonGameObjectBase<ChatManager>.Instance._ChatLogList.GetInfoList(tab));
	}

	protected UIChatLargeBase GetPage(ChatTab tab)
	{
		UIChatLargeBase page;
		if (_pages.TryGetValue(tab, out page))
			return page;

		// A tab with no case here leaves page null, and nothing is cached for it.
		switch (tab)
		{
			case ChatTab.WorldChat:
				page = UIChatLargeChannel.Create(_pageContainer);
				break;
			case ChatTab.Secret:
				page = UIChatLargeSecret.Create(_pageContainer);
				break;
			case ChatTab.Guild:
				page = UIChatLargeGuild.Create(_pageContainer);
				break;
		}

		if (page != null)
			_pages.Add(tab, page);
		return page;
	}

	/// <summary>
	/// Opens a tab with its target set, e.g. the whisper tab with the name to whisper to.
	/// </summary>
	public void SetAttribute(ChatTab tab, string attr)
	{
		SwitchTab(tab);
		// SwitchTab has just made or cached the page, so this lookup returns the same object.
		UIChatLargeBase page = GetPage(tab);
		if (page != null)
			page.SetAttribute(attr);
	}

	public override void Refresh()
	{
		foreach (UIChatLargeBase page in _pages.Values)
			page.Refresh();
		if (_uiGroundChannel != null)
			_uiGroundChannel.Refresh();
	}

	#region IChat
	public void InsertChat(ChatTab tab, ChatInfo info)
	{
		UIChatLargeBase page;
		// Pages not yet made are skipped; they read the log when their tab is first shown.
		if (_pages.TryGetValue(tab, out page))
			page.InsertChat(info);
	}

	public void Destroy()
	{
		foreach (UIChatLargeBase page in _pages.Values)
		{
			if (page == null)
				continue;
			// A page registered with the UI manager is destroyed through it by name; otherwise its
			// game object is destroyed directly.
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(page._name))
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(page._name);
			else
				Destroy(page.gameObject);
		}
		_pages.Clear();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetEnableNewSecret(bool isEnable)
	{
		SetEnableNew(ChatTab.Secret, isEnable);
	}

	public void SetEnableNewGuild(bool isEnable)
	{
		SetEnableNew(ChatTab.Guild, isEnable);
	}
	#endregion

	protected void SetEnableNew(ChatTab tab, bool isEnable)
	{
		SimpleSprite imgNew = _imgNew[(int)tab];
		// A tab being read shows no mark.
		if (imgNew != null)
			imgNew.gameObject.SetActive(isEnable && _curTab != tab);
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
		SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(ChatSize.Small, true);
	}

	/// <summary>
	/// The three per-tab handlers below exist because an input delegate takes only the pointer, so
	/// each one wraps this method with its own tab.
	/// </summary>
	private void OnClickTab(ref POINTER_INFO ptr, ChatTab tab)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		SwitchTab(tab);
	}

	private void OnClickTabWorld(ref POINTER_INFO ptr)
	{
		OnClickTab(ref ptr, ChatTab.WorldChat);
	}

	private void OnClickTabGuild(ref POINTER_INFO ptr)
	{
		OnClickTab(ref ptr, ChatTab.Guild);
	}

	private void OnClickTabSecret(ref POINTER_INFO ptr)
	{
		OnClickTab(ref ptr, ChatTab.Secret);
	}
}
