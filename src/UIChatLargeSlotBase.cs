/*
 * Fills one pooled chat row with a single message: the speaker's name, the message text, and
 * clickable name and item areas. InsertChatting stores the message and the scroll list, marks the
 * slot used and asks the base class to enable its child. SetChildObject binds the named child
 * components and calls Reset, and Initialize lays the row out through SetInfo once a message is
 * stored. DetachChildObject hands the row object back to PrefabPoolManager under the type-name key
 * that GetChildResource reads from. The two tap handlers act on the stored ChatInfo.
 */
using System;
using System.Text;
using UnityEngine;

public class UIChatLargeSlotBase : UILItemChildContainerBase
{
	public UIChatLargeSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
		// While _isSet is false, ChangePosition applies moves, and Reset sets it back to false.
		this._isSet = false;
	}

	protected override void DetachChildObject()
	{
		// The component is looked up here if SetChildObject never bound it, so the object can
		// still go back to the pool.
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIChatLargeSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIChatLargeSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIChatLargeSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		// The `as` cast yields null when the pool entry is missing or of another type, and the
		// method then returns null.
		UIChatLargeSlot uiChatLargeSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIChatLargeSlot).ToString()) as UIChatLargeSlot;
		if (uiChatLargeSlot == null)
		{
			return null;
		}
		return uiChatLargeSlot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child != null)
		{
			this._uiRoot = this._child.GetComponent<UIChatLargeSlot>();
			this._pos = UIContainerRoot.FindChildComponent<Transform>(this._child.transform, "_pos");
			this._txtChat = UIContainerRoot.FindChildComponent<SpriteText>(this._pos, "_txtChat");
			// Each button is searched for under its text object, so the prefab must nest them that
			// way.
			this._btnItem = UIContainerRoot.FindChildComponent<UIButton>(this._txtChat.transform, "_btnItem");
			this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._pos, "_txtName");
			this._btnName = UIContainerRoot.FindChildComponent<UIButton>(this._txtName.transform, "_btnName");
			this._imgSecret = UIContainerRoot.FindChildComponent<PackedSprite>(this._pos, "_imgSecret");
			this.Reset();
		}
	}

	private void Reset()
	{
		if (this._child != null)
		{
			this._isSet = false;
			this._txtChat.Text = string.Empty;
			this._imgSecret.gameObject.SetActive(false);
			// Removing each handler before adding it keeps one registration per handler when a
			// pooled object is reused, since delegates built from the same method and target
			// compare equal.
			this._btnName.RemoveInputDelegate(new EZInputDelegate(this.OnClickName));
			this._btnItem.RemoveInputDelegate(new EZInputDelegate(this.OnClickItem));
			this._btnName.AddInputDelegate(new EZInputDelegate(this.OnClickName));
			this._btnItem.AddInputDelegate(new EZInputDelegate(this.OnClickItem));
		}
	}

	protected override void Initialize()
	{
		// No layout happens until InsertChatting has stored a message.
		if (this._info != null)
		{
			this.SetInfo();
		}
	}

	public void InsertChatting(ChatInfo info, UIScrollList scr)
	{
		// Setting _isInit makes UIChatLargeSlotRoot.GetEmptySlot skip this slot.
		this._isInit = true;
		this._info = info;
		this._scr = scr;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	private void SetInfo()
	{
		if (this._scr != null)
		{
			// The row origin moves left by half the scroll's viewable width; a width of 600
			// subtracts 300 from x.
			Vector3 localPosition = this._pos.transform.localPosition;
			localPosition.x -= this._scr.viewableArea.x * 0.5f;
			this._pos.transform.localPosition = localPosition;
		}
		// Message types ordered before RankSpeaker in the enum are rendered as player chat with a
		// name prefix, and the rest as item or system notices, so this check depends on enum
		// order.
		if (this._info._Type < Chat.MessageType.RankSpeaker)
		{
			bool isMyChat = string.Compare(this._info._Name, CharacterManager.Instance._Hero._Info._Name) == 0;
			switch (this._info._Type)
			{
			case Chat.MessageType.Secret:
			case Chat.MessageType.SecretMyChat:
				this._imgSecret.gameObject.SetActive(true);
				// Animation frame 0 marks the hero's own whisper and 1 an incoming one, and the
				// chat text then moves right by the icon width plus 5.
				this._imgSecret.PlayAnim((this._info._Type != Chat.MessageType.SecretMyChat) ? 1 : 0);
				this.ChangePosition(this._txtChat.transform, new Vector3(this._txtChat.transform.localPosition.x + this._imgSecret.width + 5f, this._txtChat.transform.localPosition.y, this._txtChat.transform.localPosition.z));
				break;
			}
			if (!string.IsNullOrEmpty(this._info._Message) && !string.IsNullOrEmpty(this._info._Name))
			{
				string str;
				// From level 3 up, the bracketed name is wrapped between an orange Color and
				// white, concatenated through their string forms.
				if (this._info._Level >= 3)
				{
					Color color = new Color(1f, 0.4f, 0f);
					str = string.Concat(new object[]
					{
						color,
						'[',
						this._info._Name,
						']',
						Color.white
					});
				}
				else
				{
					str = '[' + this._info._Name + ']';
				}
				if (this._info._Type == Chat.MessageType.GuildChat)
				{
					GuildChatInfo guildChatInfo = this._info as GuildChatInfo;
					if (guildChatInfo != null)
					{
						// The grade tag is drawn in the grade colour. Below level 3 a white value
						// is inserted so the name is not drawn in that colour, while from level 3
						// up the name already carries its own colour.
						if (this._info._Level >= 3)
						{
							str = string.Concat(new object[]
							{
								ChatUtil.GetGuildGradeColor(guildChatInfo._Grade),
								'[',
								ChatUtil.GetGuildGradeText(guildChatInfo._Grade),
								"] ",
								str
							});
						}
						else
						{
							str = string.Concat(new object[]
							{
								ChatUtil.GetGuildGradeColor(guildChatInfo._Grade),
								'[',
								ChatUtil.GetGuildGradeText(guildChatInfo._Grade),
								"] ",
								Color.white,
								str
							});
						}
					}
				}
				// The hero's own lines get no sized name button, and OnClickName also ignores taps
				// on the hero's own name.
				if (!isMyChat)
				{
					this.SetNicknameButton(this._btnName, str, false);
				}
				this._txtName.Text = str;
				// The message starts where the rendered name ends, so a name 80 wide moves the
				// chat text from x 10 to x 90, and a leading space separates the two.
				Vector3 localPosition = this._txtChat.transform.localPosition;
				localPosition.x += this._txtName.TotalWidth;
				this._txtChat.transform.localPosition = localPosition;
				this._txtChat.Text = ' ' + this._info._Message;
			}
		}
		else
		{
			switch (this._info._Type)
			{
			case Chat.MessageType.GetItem:
			case Chat.MessageType.Intensify:
				if (this._info._Item != null)
				{
					int gradeInt = this._info._Item._ItemTableInfo.GradeInt;
					string itemName = this._info._Item._ItemTableInfo.ItemName;
					// An enchant suffix appears only above level 1, so level 3 gives "ItemName+3".
					if (this._info._Item._EnchantLevel > 1)
					{
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append(itemName);
						stringBuilder.Append("+");
						stringBuilder.Append(this._info._Item._EnchantLevel);
						itemName = stringBuilder.ToString();
					}
					string text = ChatUtil.SetItemColor(this._info._Message, (Constants.ItemGrade)gradeInt, Chat.ChatColor._System, "[NAME]");
					// The coloured message is cut just after the first occurrence of the player
					// name. With "Hero got [NAME]", the part "Hero" goes to the name text and "
					// got [NAME]" has its placeholder filled with the item name.
					string msg = text.Substring(0, text.IndexOf(this._info._Name) + this._info._Name.Length);
					text = text.Remove(0, msg.Length);
					text = GameUtil.InsertName(text, new string[]
					{
						itemName
					});
					this.SetNicknameButton(this._btnName, this._info._Name, true);
					// SetItemButton overwrites _txtChat.Text to measure widths, so the final text
					// must be assigned after it.
					this.SetItemButton(this._btnItem, itemName, text);
					this._txtName.Text = msg;
					Vector3 localPosition = this._txtChat.transform.localPosition;
					localPosition.x += this._txtName.TotalWidth;
					this._txtChat.transform.localPosition = localPosition;
					this._txtChat.Text = text;
					break;
				}
				// Without an item, nothing is rendered for these types.
				break;
			case Chat.MessageType.Filter:
			case Chat.MessageType.OfflineUser:
			case Chat.MessageType.MessageForMe:
			case Chat.MessageType.InvalidSquare:
			case Chat.MessageType.MaxSquare:
			case Chat.MessageType.NotifyGuild:
			case Chat.MessageType.GuildUserLogin:
			case Chat.MessageType.GuildUserLogout:
			case Chat.MessageType.GuildJoin:
			case Chat.MessageType.GuildLeave:
			case Chat.MessageType.GuildDeny:
			case Chat.MessageType.SystemMessage:
			case Chat.MessageType.BlockRule:
			case Chat.MessageType.BlockRule2:
			case Chat.MessageType.NoticeSecret:
			case Chat.MessageType.NoticeSquare:
			case Chat.MessageType.JackpotGem:
			case Chat.MessageType.JackpotGold:
			case Chat.MessageType.CreateGuild:
			case Chat.MessageType.NoticeChannel:
			case Chat.MessageType.InvalidChannel:
			case Chat.MessageType.FullChannel:
			case Chat.MessageType.PlayerBroadcast:
			case Chat.MessageType.Block:
				// Notices show the raw message with no name prefix or buttons.
				this._txtChat.Text = this._info._Message;
				break;
			}
		}
		// Wrapped text is raised by half its base height; a BaseHeight of 20 lifts it by 10.
		if (this._txtChat.GetDisplayLineCount() > 1)
		{
			this.ChangePosition(this._txtChat.transform, new Vector3(this._txtChat.transform.localPosition.x, this._txtChat.transform.localPosition.y + this._txtChat.BaseHeight * 0.5f, this._txtChat.transform.localPosition.z));
		}
	}

	private void ChangePosition(Transform target, Vector3 newPosition)
	{
		if (!this._isSet)
		{
			target.localPosition = newPosition;
		}
	}

	private void SetItemButton(UIButton btn, string itemname, string msg)
	{
		// The item name is rendered alone to measure its width, then the text before it is
		// rendered to find where it starts. The button centre is the prefix width plus half the
		// item width, so a prefix of 120 and an item of 60 give x 150. The button height is fixed
		// at 23 and it sits 3 units lower.
		this._txtChat.Text = itemname;
		Vector2 size = this._txtChat.Size;
		size.y = 23f;
		size.x = this._txtChat.TotalWidth;
		// msg must contain itemname, otherwise IndexOf returns -1 and Substring throws
		// ArgumentOutOfRangeException.
		string text = msg.Substring(0, msg.IndexOf(itemname));
		this._txtChat.Text = text;
		float x = this._txtChat.TotalWidth + size.x * 0.5f;
		this._btnItem.transform.localPosition = new Vector3(x, this._btnItem.transform.localPosition.y - 3f, this._btnItem.transform.localPosition.z);
		this._btnItem.SetSize(size.x, size.y);
		BoxCollider itemCollider = this._btnItem.GetComponent<BoxCollider>();
		itemCollider.size = size;
	}

	private void SetNicknameButton(UIButton btn, string nickname, bool isFindPosition)
	{
		// The nickname is rendered into _txtName to measure it, and for player chat SetInfo then
		// assigns the displayed string. The button moves right by half the name width, and its
		// collider spans that width at height 23.
		this._txtName.Text = nickname;
		Vector2 size = this._txtName.Size;
		size.y = 23f;
		size.x = this._txtName.TotalWidth;
		this._btnName.SetSize(this._txtName.transform.localPosition.x, size.x);
		Vector3 localPosition = this._btnName.transform.localPosition;
		localPosition.x += this._txtName.TotalWidth * 0.5f;
		this._btnName.transform.localPosition = localPosition;
		BoxCollider nameCollider = this._btnName.GetComponent<BoxCollider>();
		nameCollider.size = size;
	}

	private void OnClickName(ref POINTER_INFO ptr)
	{
		// Only taps are handled, and every other pointer event is ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// Colour tags are stripped so the comparison and search use the bare nickname, and the
		// hero's own name stops here.
		string nickname = ChatUtil.DeleteColorTag(this._info._Name);
		if (CharacterManager.Instance._Hero._Info._Name.Equals(nickname))
		{
			return;
		}
		ProtocolManager.Instance.characterProtocol.RequestSearchNick(nickname, delegate(bool isResult)
		{
			// The result arrives through the callback. On success, a puppet with that name in the
			// current channel becomes the other player, and the info popup opens from
			// OtherPlayerManager's stored search result.
			if (isResult)
			{
				Puppet puppet = SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet(nickname);
				if (puppet != null)
				{
					SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(puppet._ActorRoot);
				}
				OtherPlayerManager.SearchNickInfo searchNickInfo = SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo;
				UIChatCharacterInfo.Create(searchNickInfo._userSeq, searchNickInfo._charSeq, searchNickInfo._classCode, searchNickInfo._nickName);
			}
		});
	}

	private void OnClickItem(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// The item tooltip is shown only while the large chat container exists.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()))
		{
			SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(this._info._Item, eUI_TYPE.CHAT_ITEM, null, null);
		}
	}

	protected UIChatLargeSlot _uiRoot;

	protected SpriteText _txtChat;

	protected SpriteText _txtName;

	protected UIButton _btnItem;

	protected UIButton _btnName;

	protected PackedSprite _imgSecret;

	private Transform _pos;

	private ChatInfo _info;

	private bool _isSet;

	private UIScrollList _scr;
}
