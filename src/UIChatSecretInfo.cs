/*
 * Stores up to ten recent whisper targets, newest first, as one '#'-joined player-prefs string,
 * and shows them in a scroll list for the owning UIChatLargeSecret. Refresh creates one slot per
 * stored name and routes each slot's click to OnClickItemDelegate, which closes the list and
 * passes the nickname to the parent. The static online-state dictionary is shared by all
 * instances, and assigning it asks the UI manager to refresh the large chat container. Init has to
 * run first, because it stores the parent and finds the children.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChatSecretInfo : UIContainerRoot
{
	private const int	ChatCache	= 10;
	private const string	PrefsSecretPlayers	= "PrefsSecretPlayers";
	
	private static Dictionary<string, object>	_jsonOnline;

	private UIChatLargeSecret	_parentUI;

	protected Transform	_imgScrListBg;
	protected UIScrollList	_scrollList;

	private UIButton	_btnClose;
	
	public static string
	GetDefaultName()
	{
		return("UIChatSecretinfo");
	}

	public static Dictionary<string, object>	_onlineState
	{
		get
		{
			return _jsonOnline;
		}

		set
		{
			_jsonOnline = value;

			UIControlManager.Instance.RefreshUIContainer(UIChatLarge.GetDefaultName());
		}
	}

	protected string[]
	GetSecretPlayers()
	{
		var		stringPlayers	= GameUtil.GetPlayerPrefsFromString(PrefsSecretPlayers);
		string[]	players	= null;

		// Returns null, not an empty array, when nothing is stored; Refresh checks for this.
		if (stringPlayers == string.Empty || stringPlayers == System.String.Empty)
			return players;

		players	= stringPlayers.Split('#');

		return players;
	}

	public static void
	AddSecretPlayer(string name)
	{
		var		stringPlayers	= GameUtil.GetPlayerPrefsFromString(PrefsSecretPlayers);
		List<string>	players;

		if (stringPlayers == string.Empty ||stringPlayers == string.Empty)
		{
			players = new List<string>()
				{name};
		}
		else
		{
			// Moves an existing name to the front rather than adding it twice. Example: stored
			// "a#b#c" plus "b" becomes [a,c], then [b,a,c], and is saved as "b#a#c".
			players	= new List<string>(stringPlayers.Split('#'));
			if (players.Contains(name))
				players.Remove(name);

			players.Insert(0,name);
		}

		System.Text.StringBuilder	finalPlayerList	= new System.Text.StringBuilder();
		// Keeps at most ChatCache (10) names, so the oldest drop off. A '#' is added after every
		// name except the last kept one.
		for (int i=0; i<Mathf.Min( players.Count, ChatCache); ++i)
		{
			// Empty entries are skipped, but the separator rule still checks the index, so
			// skipping can leave a stray '#'.
			if (players[i] != string.Empty)
			{
				finalPlayerList.Append( players[i] );
				if (i != players.Count -1 && i != ChatCache-1)
				{
					finalPlayerList.Append('#');
				}
			}
		}

		GameUtil.SetPlayerPrefsFromString(PrefsSecretPlayers, finalPlayerList.ToString());
	}

	public void Init(UIChatLargeSecret uiChatSecret)
	{
		_parentUI	= uiChatSecret;
		SetChild();

	}

	private void
	SetChild()
	{
		_imgScrListBg	= transform.FindChild("_imgScrListBg");
		_scrollList	= FindChildComponent<UIScrollList>(_imgScrListBg, "_scrList");
		_btnClose	= AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
	}

	public void
	OnClickItemDelegate(string nick)
	{
		// 리스트 아이템 클릭했을때 처리되는 델리게이트 함수
		_parentUI.SetListState( false );
		_parentUI.SetAttribute( nick );
	}

	public void
	Clear()
	{
		if (_scrollList != null && _scrollList.gameObject.activeInHierarchy)
			_scrollList.ClearList(true);
	}
	public void RefreshOnline()
	{
		// Updates only the slots already in the list; it does not rebuild them from player prefs.
		for (int i=0; i<_scrollList.Count; ++i)
		{
			UIChatSecretListSlotRoot uiChatSecretSlotRoot	= _scrollList.GetItem(i).gameObject.GetComponent<UIChatSecretListSlotRoot>();// secretListSlot 스크립트를 가지고있는 컴포넌트 가져옴
			if (uiChatSecretSlotRoot != null && uiChatSecretSlotRoot._itemSlot != null)
				uiChatSecretSlotRoot._itemSlot.RefreshOnline();
		}
	}
	public override void
	Refresh()
	{
		string[] players	= GetSecretPlayers();
		if (players == null)
			return;
		List<string> playerList = new List<string>();
		for (int i = 0; i < players.Length; ++i)
		{
			UIChatSecretListSlotRoot secretListSlot	= UIChatSecretListSlotRoot.Create(_scrollList);// 리스트 슬롯 만들어줌

			UIChatSecretListSlotBase _chatSecretListSlotBase	= secretListSlot._itemSlot;// secretListSlot 스크립트를 가지고있는 컴포넌트 가져옴
			// Creates a second slot when the first has no item component, and uses that one
			// instead.
			if( _chatSecretListSlotBase == null )
			{
				secretListSlot	= UIChatSecretListSlotRoot.Create(_scrollList);
				_chatSecretListSlotBase	= secretListSlot._itemSlot;
			}

			_chatSecretListSlotBase._clickDelegate	= OnClickItemDelegate;
			_chatSecretListSlotBase.InsertItem(i, players[i]);
			playerList.Add(players[i]);
		}
	}

	private void
	OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			_parentUI.SetListState( false );
		}
	}
}
