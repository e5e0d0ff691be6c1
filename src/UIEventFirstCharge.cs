/*
 * Panel for a single-product purchase event. It shows the event's background image and name, up to
 * four reward icons for the product, and a receive button that is enabled only while the product's
 * status is 1. Create loads the prefab, adds this component and calls Setup, which stores the
 * event code and runs SetSlot. SetSlot picks the product code and SetRewardSlot fills the icons
 * from that product's data-table columns. OnClickReceive sends the claim and reruns SetSlot on
 * success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEventFirstCharge : UIContainerRoot, INewBadgeChecker
{
	private SimpleSprite _imgBG;

	private Transform[] _posItems;

	private UIButton _btnRecieve;

	private SpriteText _txtBuy;

	private SpriteText _txtTitle;

	private UIIconHelper[] _icons;

	private int _eventCode;

	private int _productCode;

	public static UIEventFirstCharge Create(Transform parent, int EventCode)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351405, null, true) as GameObject;
		UIEventFirstCharge newObject = prefab.AddComponent<UIEventFirstCharge>();
		newObject.Setup(parent, EventCode);
		return newObject;
	}

	protected void Awake()
	{
		this.SetChild();
	}

	protected void SetChild()
	{
		this._imgBG = UIContainerRoot.FindChildComponent<SimpleSprite>(base.transform, "_imgBg");
		// Icon positions are the children _ItemContainer01 to _ItemContainer04 of the background;
		// without a background sprite both arrays keep null entries.
		if (this._posItems == null)
		{
			this._posItems = new Transform[4];
		}
		if (this._icons == null)
		{
			this._icons = new UIIconHelper[4];
		}
		for (int i = 0; i < 4; i++)
		{
			if (!(this._imgBG == null))
			{
				this._posItems[i] = this._imgBG.transform.FindChild("_ItemContainer0" + (i + 1).ToString());
				this._icons[i] = UIIconHelper.Create(this._posItems[i], new Vector2(0f, 0f), 1f);
			}
		}
		this._btnRecieve = UIContainerRoot.FindChildComponent<UIButton>(this._imgBG.transform, "_btnBuy");
		this._txtBuy = UIContainerRoot.FindChildComponent<SpriteText>(this._btnRecieve.transform, "_txtBuy");
		this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBG.transform, "_txtTitle");
		if (this._btnRecieve)
		{
			this._btnRecieve.SetInputDelegate(new EZInputDelegate(this.OnClickReceive));
		}
	}

	public override void Refresh()
	{
		this.SetSlot();
	}

	private void SetSlot()
	{
		int imgEventKey = EventDataTable.GetData(this._eventCode).ImgEventKey;
		if (imgEventKey > 0)
		{
			// A positive image key loads the background at 764 by 764; any other value clears the
			// sprite.
			this.ChangeSimpleSprite(this._imgBG, imgEventKey, 764, 764, false, null, false);
		}
		else
		{
			this.ClearSimpleSprite(this._imgBG);
		}
		this._txtTitle.Text = EventDataTable.GetData(this._eventCode).GetName;
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		if (info == null)
		{
			return;
		}
		if (info._dicItemList.Count <= 0)
		{
			return;
		}
		Dictionary<int, EventItemInfo>.Enumerator enumerator = info._dicItemList.GetEnumerator();
		// Takes the first positive key in enumeration order as the product; if no key is positive,
		// _productCode ends as the last key seen.
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, EventItemInfo> current = enumerator.Current;
			this._productCode = current.Key;
			if (this._productCode > 0)
			{
				break;
			}
		}
		// A null entry for the product clears all four icons and disables the button without
		// filling any rewards.
		if (info._dicItemList[this._productCode] == null)
		{
			for (int i = 0; i < 4; i++)
			{
				this._icons[i].Clear();
			}
			this._btnRecieve.controlIsEnabled = false;
			return;
		}
		this.SetRewardSlot();
		this._txtBuy.Text = LocalizationUtil.GetMent(920205102);
		EventItemInfo eventItemInfo = info._dicItemList[this._productCode];
		if (eventItemInfo._status == 1)
		{
			this._btnRecieve.controlIsEnabled = true;
		}
		else
		{
			this._btnRecieve.controlIsEnabled = false;
		}
	}

	private void SetRewardSlot()
	{
		// A non-positive product code has no reward columns to read, so every icon is cleared.
		if (this._productCode <= 0)
		{
			for (int i = 0; i < 4; i++)
			{
				this._icons[i].Clear();
			}
			return;
		}
		int iconIndex = 0;
		// These three arrays are read with the same index: the reward column, its matching count
		// column (empty for currencies), and the reward type.
		string[] rewardColumns = new string[]
		{
			"get_gem",
			"get_gold",
			"get_herocoin",
			"get_item1_code",
			"get_item2_code",
			"get_item3_code"
		};
		string[] countColumns = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			"get_item1_count",
			"get_item2_count",
			"get_item3_count"
		};
		Constants.RewardType[] rewardTypes = new Constants.RewardType[]
		{
			Constants.RewardType.Gem,
			Constants.RewardType.Gold,
			Constants.RewardType.HeroCoin,
			Constants.RewardType.Item,
			Constants.RewardType.Item,
			Constants.RewardType.Item
		};
		// Gem and gold add their bonus columns before the positive check. Each positive value
		// takes the next free icon: items by code and count, currencies by the type's path key and
		// amount. For example, gem 100 plus bonus 20 fills icon 0 with 120, zero gold is skipped,
		// item1 code 5001 with count 3 fills icon 1, and icons 2 and 3 are cleared below.
		for (int j = 0; j < rewardColumns.Length; j++)
		{
			int rewardValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._productCode, rewardColumns[j]);
			if (rewardTypes[j] == Constants.RewardType.Gem)
			{
				rewardValue += (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._productCode, "get_bonus_gem");
			}
			else if (rewardTypes[j] == Constants.RewardType.Gold)
			{
				rewardValue += (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._productCode, "get_bonus_gold");
			}
			if (rewardValue > 0)
			{
				if (rewardTypes[j] == Constants.RewardType.Item)
				{
					int itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._productCode, countColumns[j]);
					this._icons[iconIndex].SetData(rewardValue, itemCount);
				}
				else
				{
					int pathKey = UIIconHelper.GetPathKey(rewardTypes[j]);
					this._icons[iconIndex].SetData(pathKey, rewardValue, 0);
				}
				iconIndex++;
				// Only four icons exist, so any rewards left after they are full are not shown.
				if (iconIndex >= 4)
				{
					break;
				}
			}
		}
		if (iconIndex < 4)
		{
			for (int k = iconIndex; k < 4; k++)
			{
				this._icons[k].Clear();
			}
		}
	}

	protected void OnEnable()
	{
	}

	public void Setup(Transform parent, int EventCode)
	{
		base.transform.name = "UIEventFirstCharge";
		base.transform.parent = parent;
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		base.transform.localPosition = new Vector3(0f, 0f, -10f);
		this._eventCode = EventCode;
		this.SetSlot();
	}

	protected void OnClickReceive(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// Tap feedback plays even when the button is disabled. The button is then disabled before
		// the request, so repeated taps send one claim. After a failed request it stays disabled
		// until SetSlot runs again.
		if (!this._btnRecieve.controlIsEnabled)
		{
			return;
		}
		this._btnRecieve.controlIsEnabled = false;
		SingletonGameObjectBase<EventManager>.Instance.SendEventReward(this._eventCode, this._productCode, delegate(bool res)
		{
			if (res)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920805004, null, UISystemPopUp.ButtonTextCode.OK), false);
				this.SetSlot();
			}
		});
	}

	public bool NeedNewBadge()
	{
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		Dictionary<int, EventItemInfo>.Enumerator enumerator = info._dicItemList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, EventItemInfo> current = enumerator.Current;
			if (current.Value._status == 1)
			{
				return true;
			}
		}
		return false;
	}
}
