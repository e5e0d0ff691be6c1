/*
 * Drives one row of the recommendation reward list, built on a pooled prefab. InsertItem stores a
 * localization table code for the description and an index, from which SetRewardFromIndex picks a
 * fixed reward. SetBtnState then uses CheckGetReward to show a claim button, a disabled button or
 * the already-claimed mark. OnClickReward updates the user's reward-state string through
 * GameUtil.ChangeIndemnity and sends it to the server together with the reward.
 */
using System.Text;
using OBTARIX;
using UnityEngine;

public class UIFriendRecommendedSlotBase : UILItemChildContainerBase
{
	protected UIFriendRecommendedSlot _uiRoot;

	protected UIButton _btnBg;

	protected BTButton _btnSlotBg;

	protected UIButton _btnReward;

	protected SpriteText _txtReward;

	protected SpriteText _txtRewardCount;

	protected SimpleSprite _imgReward;

	protected BTButton _btnTxtBg;

	protected SpriteText _txtDescription;

	protected BTButton _btnGotReward;

	/// <summary>
	/// Reward tier 0 to 4. It picks the reward, sets the requirement of (_curIndex + 1) * 10 total
	/// recommends, and indexes the reward-state string.
	/// </summary>
	protected int _curIndex;

	protected int _curTableCode;

	protected bool _isEnableReward;

	protected int _itemType;

	protected int _itemCode;

	protected int _itemAmount;

	protected bool _isAccumulated;

	public UIFriendRecommendedSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// The instance goes back to the pool under its type-name key, the same key GetChildResource
	/// reads.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			_uiRoot = _child.GetComponent<UIFriendRecommendedSlot>();
		}
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIFriendRecommendedSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIFriendRecommendedSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIFriendRecommendedSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIFriendRecommendedSlot).ToString()) as UIFriendRecommendedSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	/// <summary>
	/// Lookups are chained through parent transforms, so the prefab's names and nesting must match;
	/// ResetBtnState then blanks a reused instance.
	/// </summary>
	protected override void SetChildObject()
	{
		if (!(_child == null))
		{
			_uiRoot = _child.GetComponent<UIFriendRecommendedSlot>();
			_btnBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnBg");
			_btnSlotBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnSlotBg");
			_btnReward = UIContainerRoot.FindChildComponent<UIButton>(_btnSlotBg.transform, "_btnReward");
			_btnReward.SetInputDelegate(OnClickReward);
			_txtReward = UIContainerRoot.FindChildComponent<SpriteText>(_btnReward.transform, "_txtReward");
			_txtRewardCount = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRewardCount");
			_imgReward = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtRewardCount.transform, "_imgReward");
			_btnTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnTxtBg");
			_txtDescription = UIContainerRoot.FindChildComponent<SpriteText>(_btnTxtBg.transform, "_txtDescription");
			_btnGotReward = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnGotReward");
			ResetBtnState();
		}
	}

	/// <summary>
	/// A table code of zero or less counts as no data, leaving the slot as ResetBtnState left it.
	/// </summary>
	protected override void Initialize()
	{
		if (_curTableCode > 0)
		{
			SetBtnState();
		}
	}

	/// <summary>
	/// CheckGetReward gives three outcomes. Claimable shows an enabled reward button. A state char
	/// of 0 with too few recommends shows the same button disabled with another label. Anything
	/// else shows _btnGotReward.
	/// </summary>
	public void SetBtnState()
	{
		if (!(_child == null))
		{
			Constants.FontReplace fontReplace = new Constants.FontReplace(LocalizationUtil.GetMent(_curTableCode), "[#FFFFFF]");
			_txtDescription.Text = fontReplace._NewText;
			SetRewardFromIndex();
			if (CheckGetReward(out var isIndemnity))
			{
				_btnReward.gameObject.SetActive(true);
				_btnReward.controlIsEnabled = true;
				_txtReward.Text = LocalizationUtil.GetMent(920215106);
				_btnGotReward.gameObject.SetActive(false);
			}
			else if (isIndemnity)
			{
				_btnGotReward.gameObject.SetActive(false);
				_btnReward.gameObject.SetActive(true);
				_btnReward.controlIsEnabled = false;
				_txtReward.Text = LocalizationUtil.GetMent(920215108);
			}
			else
			{
				_btnGotReward.gameObject.SetActive(true);
				_btnReward.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Indexes 0 to 4 map to a fixed reward type, code, amount and image. Any other index keeps the
	/// previous values and leaves the image key at 0, so the image is cleared.
	/// </summary>
	public void SetRewardFromIndex()
	{
		int rewardImgKey = 0;
		switch (_curIndex)
		{
		case 0:
			_itemType = 1;
			_itemCode = 0;
			_itemAmount = 30;
			rewardImgKey = 160001;
			break;
		case 1:
			_itemType = 1;
			_itemCode = 0;
			_itemAmount = 50;
			rewardImgKey = 160001;
			break;
		case 2:
			_itemType = 12;
			_itemCode = 140510913;
			_itemAmount = 1;
			rewardImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(140510913, "item_img_key");
			break;
		case 3:
			_itemType = 12;
			_itemCode = 140510905;
			_itemAmount = 1;
			rewardImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(140510905, "item_img_key");
			break;
		case 4:
			_itemType = 12;
			_itemCode = 140510906;
			_itemAmount = 1;
			rewardImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(140510906, "item_img_key");
			break;
		}
		if (rewardImgKey > 0)
		{
			_uiRoot.ChangeSimpleSprite(_imgReward, rewardImgKey, -1, 60, false, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					_uiLitemRoot.RefreshClipedRect();
				}
			});
		}
		else
		{
			_uiRoot.ClearSimpleSprite(_imgReward);
		}
		// For type 12 the item table decides _isAccumulated, which is true when the item is not
		// equipment; every other type sends false.
		if (_itemType == 12)
		{
			ItemTableInfo itemTableInfo = new ItemTableInfo(_itemCode);
			_isAccumulated = !itemTableInfo.IsEquipmentItem;
		}
		else
		{
			_isAccumulated = false;
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("X ");
		stringBuilder.Append(_itemAmount);
		_txtRewardCount.Text = stringBuilder.ToString();
		stringBuilder.Length = 0;
		// Places the image to the left of the count text, so a TotalWidth of 40 puts it at x =
		// -50.
		_imgReward.transform.localPosition = new Vector3(0f - (_txtRewardCount.TotalWidth + 10f), 0f, -10f);
		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// Example: index 2 needs 30 recommends. With state string 1101 the char at 2 is 0, so
	/// isIndemnity is true, and 35 recommends make it claimable while 25 do not. An empty state
	/// string, or one shorter than index + 1, makes isIndemnity false.
	/// </summary>
	public bool CheckGetReward(out bool isIndemnity)
	{
		bool enoughRecommends = SingletonBase<GameInfo>.Instance._userInfo._TotalRecommend >= (_curIndex + 1) * 10;
		string recommendRewardState = SingletonBase<GameInfo>.Instance._userInfo._RecommendRewardState;
		if (!string.IsNullOrEmpty(recommendRewardState) && _curIndex < recommendRewardState.Length && recommendRewardState[_curIndex] == '0')
		{
			isIndemnity = true;
		}
		else
		{
			isIndemnity = false;
		}
		return enoughRecommends && isIndemnity;
	}

	/// <summary>
	/// Hides only _btnGotReward; whether _btnReward shows is left for SetBtnState to decide.
	/// </summary>
	public void ResetBtnState()
	{
		if (!(_child == null))
		{
			_btnGotReward.gameObject.SetActive(false);
			_txtRewardCount.Text = string.Empty;
			_txtDescription.Text = string.Empty;
			_uiRoot.ClearSimpleSprite(_imgReward);
		}
	}

	/// <summary>
	/// Initialize reads _curTableCode and SetBtnState reads _curIndex, so both are assigned before
	/// EnableChildObject.
	/// </summary>
	public void InsertItem(int tableCode, int index)
	{
		_curTableCode = tableCode;
		_curIndex = index;
		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	protected void OnClickReward(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			string recommendRewardState = SingletonBase<GameInfo>.Instance._userInfo._RecommendRewardState;
			bool changed = false;
			// ChangeIndemnity returns the updated state string and reports through changed whether
			// this index was updated. With no change, the whole UIFriend container is refreshed so
			// the row redraws from current data.
			recommendRewardState = GameUtil.ChangeIndemnity(recommendRewardState, _curIndex, out changed);
			if (changed)
			{
				// Disabled before the request so further taps on this row do not send it again.
				_btnReward.controlIsEnabled = false;
				// The title fills in the recommend threshold, so index 4 gives 50; the message
				// fills in the item name and amount.
				string textTitle = new Constants.StringReplace(LocalizationUtil.GetSubTitle(920910021), ((_curIndex + 1) * 10).ToString("N0"))._NewText;
				string itemName = null;
				// Type 1 uses a fixed localized name, type 12 the item table's name, and other
				// types an empty name.
				switch (_itemType)
				{
				case 1:
					itemName = LocalizationUtil.GetMent(920254101);
					break;
				case 12:
					itemName = ItemTableInfo.GetItemInfo(_itemCode).ItemName;
					break;
				default:
					itemName = string.Empty;
					break;
				}
				string textMent = new Constants.StringReplace(LocalizationUtil.GetMent(920910021), itemName, _itemAmount.ToString("N0"))._NewText;
				ProtocolManager.Instance.characterProtocol.RequestRewardRecommend(recommendRewardState, textTitle, textMent, _itemType, _itemCode, _itemAmount, _isAccumulated, delegate(bool isSuccess)
				{
					if (isSuccess)
					{
						// The success popup code is offset by the index, so index 2 shows
						// 920815103.
						UISystemPopUp.Show(new SystemPopupInfo(920815101 + _curIndex));
					}
				});
			}
			else
			{
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
			}
		}
	}
}
