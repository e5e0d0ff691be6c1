/*
 * Popup showing another player's characters, their guild or name, their VIP level and a friend
 * request button. Create calls Setup, which stores the user, the selected character and the guild,
 * opens the window and hides its background. Content appears only once SetOtherCharacterInfos
 * supplies the character list and runs SetUIs. SetVip and SetRepresentCharSeq have to come before
 * that call, because SetTexts and SetSlots read their values during SetUIs. A guild whose name is
 * null or empty counts as no guild, which changes the name field, the picture and the state badge.
 */
using UnityEngine;
using System.Text;

public class UIOtherPlayerCharactersInfo : UIContainerBase 
{
	protected BTButton _imgBg;
	protected PackedSprite _imgPictureBg;
	protected SimpleSprite _imgPicture;
	protected UIButton _btnVIP;
	protected SpriteText _txtVip;
	// CharactersInfo
	protected SpriteText _txtSNSName;
	protected BTButton _imgCharactersInfoBg;
	protected UIScrollList _scrList;
	// BottomMenu
	protected UIButton _btnRequestFriend;
	protected SpriteText _txtRequestFriend;

	protected SpriteText _txtGuildName;
	protected SpriteText _txtGuildUserCount;
	protected PackedSprite _imgGuildState;
	
	private int _characterSeq;
	private int _userSeq;
	private int _vip;
	private OtherCharacterInfo[] _otherCharacterInfos;
	public int _representSeq;
	private GuildUtil.GuildInfo _guildInfo;

	public static string GetDefaultName() { return "UIOtherPlayerCharactersInfo"; }
	protected override void SetActivatedInputBack() { _IsActivatedInputBack = false; }

	/// <summary>
	/// Destroys the container by name after the base close steps, so reopening needs a new Create.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	#region Create & Close & Destroy
	/// <summary>
	/// Uses a default-constructed GuildInfo, for callers without guild data.
	/// </summary>
	public static UIOtherPlayerCharactersInfo Create(int userSeq, int characterSeq)
	{
		UIOtherPlayerCharactersInfo wnd = UIContainerBase.Create<UIOtherPlayerCharactersInfo>( GetDefaultName(), 351148, false, null );
		wnd.Setup(userSeq, characterSeq, new GuildUtil.GuildInfo());
		
		return wnd;
	}

	public static UIOtherPlayerCharactersInfo Create(int userSeq, int characterSeq, GuildUtil.GuildInfo guildInfo)
	{
		UIOtherPlayerCharactersInfo wnd = UIContainerBase.Create<UIOtherPlayerCharactersInfo>( GetDefaultName(), 351148, false, null );
		wnd.Setup(userSeq, characterSeq, guildInfo);
		
		return wnd;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");

		_imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgPictureBg");
		_imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
		_btnVIP = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnVIP", this.OnClickVIP);
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_btnVIP.transform, "_txtVip");
		
		_txtSNSName = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtSNSName");
		_imgCharactersInfoBg = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_imgCharactersInfoBg");
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgCharactersInfoBg.transform, "_scrList");
		_btnRequestFriend = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnRequestFriend", this.OnClickRequestFriend);
		_txtRequestFriend = UIContainerRoot.FindChildComponent<SpriteText>(_btnRequestFriend.transform, "_txtRequestFriend");

		_txtGuildName = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtGuildName");
		_txtGuildUserCount = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtGuildUserCount");
		_imgGuildState = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgGuildState");
	}
	
	#endregion

	public void Setup(int userSeq, int characterSeq, GuildUtil.GuildInfo guildInfo)
	{
		_characterSeq = characterSeq;
		_userSeq = userSeq;
		_guildInfo = guildInfo;

		Open();
		// Stays hidden until SetUIs runs, since nothing is filled before the character list
		// arrives.
		_imgBg.gameObject.SetActive(false);
	}
		
	public void SetOtherCharacterInfos(OtherCharacterInfo[] otherCharacterInfos)
	{
		_otherCharacterInfos = otherCharacterInfos;

		SetUIs();
	}

	public void SetVip(int vip)
	{
		_vip = vip;
	}

	public void SetRepresentCharSeq(int representSeq)
	{
		_representSeq = representSeq;
	}

	/// <summary>
	/// SetThumbnail, SetTexts and SetSlots all read _otherCharacterInfos, so it must be set before
	/// this runs.
	/// </summary>
	void SetUIs()
	{
		_imgBg.gameObject.SetActive(true);
		CheckGuildInfo();
		SetThumbnail();
		SetTexts();
		SetButton();
		SetSlots();
	}

	/// <summary>
	/// With a guild the picture is the guild emblem icon, otherwise the selected character's class
	/// thumbnail; if the selected character is not in the list, the picture is left unchanged.
	/// </summary>
	void SetThumbnail()
	{
		int resourceNo = 0;
		for(int i = 0; i < _otherCharacterInfos.Length; i++)
		{
			if(_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
			{
				if(!string.IsNullOrEmpty(_guildInfo._name))
					resourceNo = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_guildInfo._emblemCode, "icon_img_key");
				else
					resourceNo = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_otherCharacterInfos[i]._ClassCode, "thumbnail_key");
				
				ChangeSimpleSprite(_imgPicture, resourceNo, 64, 64, false);
				break;
			}
		}
	}

	void CheckGuildInfo()
	{
		if(string.IsNullOrEmpty(_guildInfo._name))
		{
			SetGuildState(false);
			_txtSNSName.gameObject.SetActive(true);
			_txtGuildName.gameObject.SetActive(false);
			_txtGuildUserCount.gameObject.SetActive(false);
		}
		else
		{
			SetGuildState(true);
			_txtSNSName.gameObject.SetActive(false);
			_txtGuildName.gameObject.SetActive(true);
			_txtGuildUserCount.gameObject.SetActive(true);
		}
	}

	void SetTexts()
	{
		// The button text differs when this character is already in the friend list that is
		// waiting for confirmation.
		int mentCode = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.IsExistFriend(_characterSeq) ? 
			920268003 : 920268002;
		for(int i = 0; i < _otherCharacterInfos.Length; i++)
		{
			if(_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
			{
				if(string.IsNullOrEmpty(_guildInfo._name))
					_txtSNSName.Text = _otherCharacterInfos[i]._Name;
				else
				{
					_txtGuildName.Text = _guildInfo._name;
					SetGuildMemberCount(_guildInfo._memberCount, SingletonBase<GuildManager>.Instance.GetMaxMemberCount());
				}
				break;
			}
		}
		_txtVip.Text = _vip == 0 ? "0" : _vip.ToString();
		_txtRequestFriend.Text = LocalizationUtil.GetMent(mentCode);
	}

	/// <summary>
	/// Shows the count as current over max, for example "12/30".
	/// </summary>
	void SetGuildMemberCount(int current, int max)
	{
		_txtGuildUserCount.gameObject.SetActive(true);
		StringBuilder sbTemp = new StringBuilder();
		sbTemp.Append(current.ToString());
		sbTemp.Append("/");
		sbTemp.Append(max.ToString());
		_txtGuildUserCount.Text = sbTemp.ToString();
	}

	/// <summary>
	/// The guild state value is used directly as the badge's animation frame.
	/// </summary>
	void SetGuildState(bool isActive)
	{
		_imgGuildState.gameObject.SetActive(isActive);
		if(isActive)
			_imgGuildState.PlayAnim(_guildInfo._state);
	}
	
	/// <summary>
	/// Friend requests are allowed only for a character that is not already a friend and belongs to
	/// a different user than the local one.
	/// </summary>
	void SetButton()
	{
		bool isMyFriend = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(_characterSeq);
		bool isNotMy = SingletonBase<GameInfo>.Instance._userInfo._Sequence != _userSeq;

		if(!isMyFriend && isNotMy)
			_btnRequestFriend.controlIsEnabled = true;
		else
			_btnRequestFriend.controlIsEnabled = false;
	}
	
	/// <summary>
	/// Adds one slot per character in list order, marking the selected character with a select line
	/// and the represented character with its represent flag; both marks can land on the same slot.
	/// </summary>
	void SetSlots()
	{
		for(int i = 0; i < _otherCharacterInfos.Length; i++)
		{
			UIOtherPlayerCharactersInfoSlotBase tempSlot = InsertSlot(_otherCharacterInfos[i]);
			
			if(_otherCharacterInfos[i]._CharacterSeq == _characterSeq)
				tempSlot.SetActiveSelectLine(true);
			
			if(_otherCharacterInfos[i]._CharacterSeq == _representSeq)
				tempSlot.SetRepresent(true);
		}
	}

	/// <summary>
	/// Creates a new slot root in the scroll list for every character and fills its empty slot.
	/// </summary>
	UIOtherPlayerCharactersInfoSlotBase InsertSlot(OtherCharacterInfo info)
	{
		UIOtherPlayerCharactersInfoSlotRoot slotRoot = UIOtherPlayerCharactersInfoSlotRoot.Create(_scrList);
		UIOtherPlayerCharactersInfoSlotBase target = slotRoot.GetEmptySlot();
		target.InsertSlot(info);

		return target;
	}
	
	/// <summary>
	/// Only clears the targeting of other controls; the VIP value is not used here.
	/// </summary>
	protected void OnClickVIP(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
	}

	/// <summary>
	/// On a tap, plays click feedback and a sound, then sends the friend request for the selected
	/// character.
	/// </summary>
	protected void OnClickRequestFriend(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);
		
		SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(_characterSeq, 0);
	}
}
