/*
 * Drives one mailbox row in a scrolling list: it binds a pooled UIPostBoxSlot prefab's widgets,
 * fills them from a PostInfo, and runs the claim when the get button is tapped. InsertSlot stores
 * the post, and Initialize then calls SetInfo, which fills the text and remaining time and picks a
 * claim handler into _getAction based on the post's kind and icon type. OnClickGet clears
 * _getAction before calling it, so a tap runs at most one claim. Each Get* handler either puts
 * itself back for a later tap or calls GetResult, which asks PostManager to accept the post.
 */
using OBTARIX;
using System;
using UnityEngine;
public class UIPostBoxSlotBase : UILItemChildContainerBase
{
	protected UIPostBoxSlot _uiRoot;

	protected BTButton _imgBg;

	protected BTButton _imgContentsBg;

	protected SpriteText _txtTitle;

	protected SpriteText _txtContents;

	protected SpriteText _txtRemainTime;

	protected PackedSprite _imgPictureBg;

	protected SimpleSprite _imgPicture;

	private UIIconHelper _uiIcon;

	protected UIButton _btnGet;

	protected SpriteText _txtGet;

	private PostInfo _info;

	private Action _getAction;

	private Transform _slotIcon;

	public PostInfo _Info
	{
		get
		{
			return _info;
		}
	}

	public UIPostBoxSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Returns the bound prefab to the pool under its type name, the same key GetChildResource
	/// reads from, so a later row can reuse it.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIPostBoxSlot>();
		}
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIPostBoxSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIPostBoxSlot.GetPrefabPathKey();
	}

	/// <summary>
	/// Gives null when the pool holds nothing under the type-name key.
	/// </summary>
	protected override GameObject GetChildResource()
	{
		UIPostBoxSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIPostBoxSlot).ToString()) as UIPostBoxSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	/// <summary>
	/// Finds every widget by name under the child's hierarchy, starting from _imgBg. If the slot
	/// has no UIIconHelper yet, one is created under _slotItem and registered with the list root.
	/// Reset then clears any text left over from a previous use of a pooled object.
	/// </summary>
	protected override void SetChildObject()
	{
		if (!(_child != null))
		{
			return;
		}
		_uiRoot = _child.GetComponent<UIPostBoxSlot>();
		if (_uiRoot == null)
		{
			return;
		}
		_imgBg = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_imgBg");
		if (!(_imgBg == null))
		{
			_imgContentsBg = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_imgContentsBg");
			_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgContentsBg.transform, "_txtTitle");
			_txtContents = UIContainerRoot.FindChildComponent<SpriteText>(_imgContentsBg.transform, "_txtContents");
			_slotIcon = UIContainerRoot.FindChildComponent<Transform>(_imgBg.transform, "_slotItem");
			// _uiIcon stays null when _slotItem is absent, and every icon method checks for that.
			_uiIcon = UIContainerRoot.FindChildComponent<UIIconHelper>(_slotIcon, "UIIconHelper");
			if (_uiIcon == null && _slotIcon != null)
			{
				_uiIcon = UIIconHelper.Create(_slotIcon, Vector2.zero);
				_uiLitemRoot.AddChildren(_uiIcon.gameObject);
			}
			_imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgPictureBg");
			_imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
			_txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtRemainTime");
			_btnGet = UIContainerRoot.FindChildComponent<UIButton>(_imgBg.transform, "_btnGet");
			_txtGet = UIContainerRoot.FindChildComponent<SpriteText>(_btnGet.transform, "_txtGet");
			Reset();
		}
	}

	/// <summary>
	/// Does nothing unless the child and all four text widgets are bound. Setting _getAction to
	/// null means a tap does nothing until SetInfo assigns a handler.
	/// </summary>
	protected virtual void Reset()
	{
		if (!(_child != null) || !(_txtContents != null) || !(_txtGet != null) || !(_txtRemainTime != null) || !(_txtTitle != null))
		{
			return;
		}
		SpriteText spriteText = _txtContents;
		// The chained assignment sets all four texts to the empty string.
		string text = (_txtTitle.Text = (_txtRemainTime.Text = (_txtGet.Text = string.Empty)));
		spriteText.Text = text;
		_getAction = null;
		if (_imgPicture != null)
		{
			_imgPicture.gameObject.SetActive(false);
		}
		if (_btnGet != null)
		{
			// The handler is removed and then set again on every reset, since the child object may
			// be a reused one.
			_btnGet.RemoveInputDelegate(OnClickGet);
			_btnGet.SetInputDelegate(OnClickGet);
		}
	}

	protected override void Initialize()
	{
		if (_info != null)
		{
			SetInfo();
		}
	}

	/// <summary>
	/// Setting _isInit marks the slot as taken, so UIPostBoxSlotRoot.GetEmptySlot skips it.
	/// Refreshing the clip rect afterwards lets the list re-clip the newly filled row.
	/// </summary>
	public virtual void InsertSlot(PostInfo info)
	{
		_isInit = true;
		_info = info;
		EnableChildObject();
		if (_uiLitemRoot != null)
		{
			_uiLitemRoot.RefreshClipedRect();
		}
	}

	/// <summary>
	/// Title and body come from the same ment code: the subtitle entry becomes the title and the
	/// ment entry becomes the body.
	/// </summary>
	private void SetInfo()
	{
		if (_txtGet != null)
		{
			_txtGet.Text = LocalizationUtil.GetMent(920262002);
		}
		string[] mentReplaceValues = _info._MentReplaceValues;
		string title = LocalizationUtil.GetSubTitle(_info._MentCode);
		string contents = LocalizationUtil.GetMent(_info._MentCode);
		// Both strings go through StringReplace together, and the results come back in the same
		// order: index 0 is the title and index 1 the contents.
		if (mentReplaceValues != null && mentReplaceValues.Length >= 0)
		{
			Constants.StringReplace stringReplace = new Constants.StringReplace();
			string[] oriTexts = new string[2] { title, contents };
			string[] replacedTexts = stringReplace.ChangeOriTexts(oriTexts, mentReplaceValues);
			title = replacedTexts[0];
			contents = replacedTexts[1];
		}
		if (_txtTitle != null)
		{
			_txtTitle.Text = title;
		}
		if (_txtContents != null)
		{
			_txtContents.Text = contents;
		}
		if (_btnGet != null)
		{
			// The button shows only when the amount is positive and the kind's integer value is
			// above 1.
			_btnGet.gameObject.SetActive(!(_info._Amount <= 0 || (int)_info._Type <= 1));
		}
		SetRemainTime();
		// Only the kinds listed here get a claim handler. Custom and any unlisted kind leave
		// _getAction null, so tapping does nothing.
		switch (_info._Type)
		{
		case PostInfo.KindType.Gold:
		case PostInfo.KindType.FreeCash_Gem:
		case PostInfo.KindType.HeroCoin:
		case PostInfo.KindType.GuildCoin:
		case PostInfo.KindType.FreeStammina:
		case PostInfo.KindType.FairyPowder:
		case PostInfo.KindType.LuxuryFairyPowder:
		case PostInfo.KindType.SyncPVP_Coin:
		case PostInfo.KindType.AsyncPVP_LeagueCoin:
		case PostInfo.KindType.AsyncPVP_StealCoin:
		case PostInfo.KindType.FriendCoin:
		case PostInfo.KindType.DungeonSkip:
			SetMoneyInfo();
			break;
		case PostInfo.KindType.Item_Equip:
		case PostInfo.KindType.Item_Piece:
		case PostInfo.KindType.Item_Material:
		case PostInfo.KindType.Item_Consumable:
		case PostInfo.KindType.Costume:
		case PostInfo.KindType.Rune:
		case PostInfo.KindType.Pet_Piece:
		case PostInfo.KindType.EquipBox:
		case PostInfo.KindType.PetBox:
		case PostInfo.KindType.RuneBox:
			SetItemInfo();
			break;
		case PostInfo.KindType.Custom:
			break;
		}
		SetPicture();
	}

	/// <summary>
	/// _LimitTime is read as seconds since 1970-01-01. Subtract ignores DateTimeKind, so it is
	/// compared directly with UtcNow. The text uses the largest whole unit. For example, 2.7 days
	/// shows 2 days, 5.5 hours shows 5 hours, and 30 seconds (0.5 minutes, truncated to 0) shows 1
	/// minute. A negative remaining time only logs, which leaves the text Reset cleared.
	/// </summary>
	private void SetRemainTime()
	{
		string text = LocalizationUtil.GetMent(920262008);
		text += '\n';
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		DateTime time = epoch.AddSeconds(_info._LimitTime);
		TimeSpan remainTime = time.Subtract(DateTime.UtcNow);
		if (1.0 <= remainTime.TotalDays)
		{
			string dayMent = LocalizationUtil.GetMent(920262005);
			if (_txtRemainTime != null)
			{
				_txtRemainTime.Text = text + (int)remainTime.TotalDays + dayMent;
			}
		}
		else if (1.0 <= remainTime.TotalHours)
		{
			string hourMent = LocalizationUtil.GetMent(920262006);
			if (_txtRemainTime != null)
			{
				_txtRemainTime.Text = text + (int)remainTime.TotalHours + hourMent;
			}
		}
		else if (0.0 <= remainTime.TotalMinutes)
		{
			string minuteMent = LocalizationUtil.GetMent(920262007);
			if (_txtRemainTime != null)
			{
				_txtRemainTime.Text = text + (((int)remainTime.TotalMinutes == 0) ? 1 : (int)remainTime.TotalMinutes) + minuteMent;
			}
		}
		else
		{
			Debug.LogError("time over post?");
		}
	}

	/// <summary>
	/// Each currency is shown as a fixed item icon code with the post amount. SetMoney runs after
	/// the switch no matter which case matched, so every money kind claims through GetMoney.
	/// </summary>
	private void SetMoneyInfo()
	{
		switch (_info._Type)
		{
		case PostInfo.KindType.Gold:
			SetItemImage(100210001, _info._Amount);
			break;
		case PostInfo.KindType.FreeCash_Gem:
			SetItemImage(100210002, _info._Amount);
			break;
		case PostInfo.KindType.HeroCoin:
			SetItemImage(100210003, _info._Amount);
			break;
		case PostInfo.KindType.GuildCoin:
			SetItemImage(100210024, _info._Amount);
			break;
		case PostInfo.KindType.FreeStammina:
			SetItemImage(100210027, _info._Amount);
			break;
		case PostInfo.KindType.FairyPowder:
			SetItemImage(100210020, _info._Amount);
			break;
		case PostInfo.KindType.LuxuryFairyPowder:
			SetItemImage(100210021, _info._Amount);
			break;
		case PostInfo.KindType.SyncPVP_Coin:
			SetItemImage(100210022, _info._Amount);
			break;
		case PostInfo.KindType.AsyncPVP_LeagueCoin:
		// Both async PVP coin kinds share one icon.
		case PostInfo.KindType.AsyncPVP_StealCoin:
			SetItemImage(100210023, _info._Amount);
			break;
		case PostInfo.KindType.DungeonSkip:
			// The one-argument overload still shows _info._Amount.
			SetItemImage(880036);
			break;
		case PostInfo.KindType.FriendCoin:
			SetItemImage(100210025, _info._Amount);
			break;
		}
		SetMoney();
	}

	/// <summary>
	/// The icon type decides the handler, so the claim path depends on how UIIconHelper classifies
	/// the code, not on the post kind alone.
	/// </summary>
	private void SetItemInfo()
	{
		SetItemImage(_info._ItemCode, _info._Amount);
		if (_uiIcon.GetIconType() == eIconType.eItem)
		{
			// If the sort type is 0 or below, or is not Equip, Consumable or Material, no handler
			// is set.
			int sortType = ItemTableInfo.GetItemInfo(_info._ItemCode).SortType;
			if (sortType <= 0)
			{
				return;
			}
			switch ((Constants.ItemSortType)sortType)
			{
			case Constants.ItemSortType.Equip:
				SetEquipItem();
				break;
			case Constants.ItemSortType.Consumable:
				// The box kinds get their box handlers only when the item's sort type is
				// Consumable, because SetCommonItem is where they are told apart.
				SetCommonItem();
				break;
			case Constants.ItemSortType.Material:
				SetMaterialItem();
				break;
			}
		}
		else if (_uiIcon.GetIconType() == eIconType.eRune)
		{
			SetRune();
		}
		else if (_uiIcon.GetIconType() == eIconType.ePet)
		{
			SetPet();
		}
		else if (_uiIcon.GetIconType() == eIconType.eCostume)
		{
			SetCostume();
		}
	}

	private void SetItemImage(int pathKey)
	{
		if (!(_uiIcon == null))
		{
			_uiIcon.SetData(pathKey, _info._Amount);
			string iconDefaultName = _uiIcon.GetIconDefaultName();
			// The icon object is added to the list root only when no child with the icon's default
			// name exists under the root transform yet, so a reused row does not add the same icon
			// twice.
			if (!(iconDefaultName == string.Empty) && !(_uiLitemRoot == null) && !(_uiLitemRoot.transform.FindChild(iconDefaultName) != null))
			{
				GameObject icon = _uiIcon.GetIcon();
				if (!(icon == null) && _uiLitemRoot != null)
				{
					_uiLitemRoot.AddChildren(icon);
				}
			}
		}
	}

	private void SetItemImage(int code, int count)
	{
		if (!(_uiIcon == null))
		{
			_uiIcon.SetData(code, count);
			string iconDefaultName = _uiIcon.GetIconDefaultName();
			if (!(iconDefaultName == string.Empty) && !(_uiLitemRoot == null) && !(_uiLitemRoot.transform.FindChild(iconDefaultName) != null))
			{
				GameObject icon = _uiIcon.GetIcon();
				if (!(icon == null))
				{
					_uiLitemRoot.AddChildren(icon);
				}
			}
		}
	}

	private void SetMoney()
	{
		_getAction = GetMoney;
	}

	private void SetEquipItem()
	{
		_getAction = GetEquipItem;
	}

	private void SetCommonItem()
	{
		if (_info._Type == PostInfo.KindType.EquipBox)
		{
			_getAction = GetEquipBox;
		}
		else if (_info._Type == PostInfo.KindType.PetBox)
		{
			_getAction = GetPetBox;
		}
		else if (_info._Type == PostInfo.KindType.RuneBox)
		{
			_getAction = GetRuneBox;
		}
		else
		{
			_getAction = GetCommonItem;
		}
	}

	private void SetMaterialItem()
	{
		_getAction = GetMaterialItem;
	}

	private void SetCostume()
	{
		_getAction = GetCostume;
	}

	private void SetRune()
	{
		_getAction = GetRune;
	}

	private void SetPet()
	{
		_getAction = GetPet;
	}

	/// <summary>
	/// The thumbnail is found in two table steps: the post's code gives an npc_code, and that code
	/// gives an icon_thumbnail_key. The lookup stops at the first missing entry or at a key of 0 or
	/// below, and the picture stays hidden.
	/// </summary>
	private void SetPicture()
	{
		if (_imgPictureBg == null)
		{
			if (_imgPicture != null)
			{
				_imgPicture.gameObject.SetActive(false);
			}
		}
		else
		{
			if (_info == null || !SingletonGameObjectBase<DataTable>.Instance.HasData(_info._Code, "npc_code"))
			{
				return;
			}
			int code = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_info._Code, "npc_code");
			if (!SingletonGameObjectBase<DataTable>.Instance.HasData(code, "icon_thumbnail_key"))
			{
				return;
			}
			int thumbnailKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "icon_thumbnail_key");
			if (thumbnailKey > 0 && !(_uiRoot == null) && !(_imgPicture == null))
			{
				// The picture is shown and the list re-clipped only after the sprite loads
				// successfully, so a failed load leaves it hidden as Reset set it.
				_uiRoot.ChangeSimpleSprite(_imgPicture, thumbnailKey, 108, 108, false, delegate(bool isSuccess)
				{
					if (isSuccess)
					{
						_imgPicture.gameObject.SetActive(true);
						if (_uiLitemRoot != null)
						{
							_uiLitemRoot.RefreshClipedRect();
						}
					}
				});
			}
		}
	}

	/// <summary>
	/// Only stamina posts are checked against the ticket cap read from the table. For example, with
	/// a cap of 10, 8 tickets held and 5 in the post: 13 is more than 10, so the player must
	/// confirm first. At 10 tickets held, a warning appears instead. In both refusal cases the
	/// handler is put back so the button works again.
	/// </summary>
	private void GetMoney()
	{
		if (_info != null && _info._Type == PostInfo.KindType.FreeStammina && SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
			int ticketCount = stamina._TicketCount;
			float maxTicketCount = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800401010, "value");
			if (ticketCount >= (int)maxTicketCount)
			{
				UISystemFadeOutPopUp.Warning(920854304);
				_getAction = GetMoney;
			}
			else if (ticketCount + _info._Amount > (int)maxTicketCount)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920854305, delegate
				{
					GetResult(true);
				}, delegate
				{
					_getAction = GetMoney;
				}));
			}
			else
			{
				GetResult(true);
			}
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetEquipItem()
	{
		// When the check returns true, the claim is skipped and the handler is put back. When it
		// returns false, the post is accepted.
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_info._Amount))
		{
			_getAction = GetEquipItem;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetCommonItem()
	{
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount))
		{
			_getAction = GetCommonItem;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetEquipBox()
	{
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_info._Amount))
		{
			_getAction = GetEquipBox;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetRuneBox()
	{
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount))
		{
			_getAction = GetRuneBox;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetPetBox()
	{
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount))
		{
			_getAction = GetPetBox;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetMaterialItem()
	{
		if (_info != null && SingletonBase<ItemManager>.Instance.CheckExpendInvenAndFullAmount(_info._ItemCode, _info._Amount))
		{
			_getAction = GetMaterialItem;
		}
		else
		{
			GetResult(true);
		}
	}

	private void GetCostume()
	{
		GetResult(true);
	}

	/// <summary>
	/// After the accept, the callback clears the hero's cached pet list, asks again for the pet
	/// inventory, and then updates the summon achievement with the new count. That order means the
	/// count is read from the refreshed list.
	/// </summary>
	private void GetPet()
	{
		GetResult(true, delegate
		{
			SingletonGameObjectBase<PetManager>.Instance.RemovePetList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			ProtocolManager.Instance.petProtocol.RequestPetInvenList(delegate
			{
				int summonPetCount = SingletonGameObjectBase<PetManager>.Instance.GetSummonPetCount();
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Summon, summonPetCount);
			});
		});
	}

	private void GetRune()
	{
		bool hasSpace = false;
		RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;
		int runeCount = 0;
		// Six item codes map to a rank and a count for the inventory space check. For example, the
		// rank C code with count 10 checks for room for ten C runes. Any other code is accepted
		// without a check.
		switch (_Info._ItemCode)
		{
		case 250410001:
			rank = RuneConstant.RuneRank.D;
			runeCount = 1;
			break;
		case 250410002:
			rank = RuneConstant.RuneRank.D;
			runeCount = 10;
			break;
		case 250410101:
			rank = RuneConstant.RuneRank.C;
			runeCount = 1;
			break;
		case 250410102:
			rank = RuneConstant.RuneRank.C;
			runeCount = 10;
			break;
		case 250410201:
			rank = RuneConstant.RuneRank.B;
			runeCount = 1;
			break;
		case 250410202:
			rank = RuneConstant.RuneRank.B;
			runeCount = 10;
			break;
		default:
			GetResult(true, delegate(bool isSuccess)
			{
			});
			return;
		}
		hasSpace = SingletonBase<RuneManager>.Instance.IsEnoughRuneInven(rank, runeCount);
		if (!hasSpace)
		{
			// Like the other checks, a full rune inventory re-arms the handler for another tap.
			UISystemFadeOutPopUp.Warning(920854104);
			_getAction = GetRune;
		}
		else
		{
			GetResult(true, delegate(bool isSuccess)
			{
			});
		}
	}

	/// <summary>
	/// Every caller passes true, so the post is accepted whenever _info is set. The optional
	/// callback is passed on to AcceptPost.
	/// </summary>
	private void GetResult(bool isSuccess, Action<bool> callback = null)
	{
		if (isSuccess && _info != null)
		{
			SingletonGameObjectBase<PostManager>.Instance.AcceptPost(_info._PostSeq, callback);
		}
	}

	protected void OnClickGet(ref POINTER_INFO ptr)
	{
		// Only a TAP runs the claim. Other targets are detargeted first, then the click animation
		// and sound play whether or not a handler is armed.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (_getAction != null)
			{
				Action getAction = _getAction;
				_getAction = null;
				getAction();
			}
		}
	}
}
