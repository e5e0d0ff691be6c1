/*
 * Drives a black market gacha slot in the cash shop. Table data supplies the daily free count, the
 * free cooldown in minutes and the retry discount flag, and purchase records supply the free state
 * and elapsed time. SetPrice sets _coolTime and decides whether the slot is free. SetRemainTime
 * reads _coolTime on setup and on every Update to show either a countdown or the remaining free
 * count. A click requests the purchase at once when the slot is free, otherwise after a
 * confirmation popup, and the retry action registered on the result screen repeats the purchase
 * with a discounted price shown when the table allows it.
 */
using UnityEngine;
using System;

public class UICashShopBlackMarcketSlotBase : UICashShopSlotBase
{
	/// <summary>
	/// Free cooldown in minutes, set by SetPrice from free_gacha_cooltime; 0 means there is no free
	/// cycle.
	/// </summary>
	private int _coolTime;
	private string _freeMent;
	private bool _zeroCoolTime;

	public UICashShopBlackMarcketSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
	}
	
	protected override void SetInfo()
	{
		base.SetInfo();
		
		// The buy count comes from the table's gacha_count column.
		this.SetBuyCount("gacha_count");
		this.SetTransform();
		this.SetPriceState(this._isFree);
		// This reads _coolTime, so before SetPrice has set it the value is 0 and the text falls
		// back to the free count.
		this.SetRemainTime();
	}
	private void SetRemainTime()
	{
		// A daily free count of 0 or less hides the third description line, so neither a timer nor
		// a count is shown.
		int totalFreeCount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "free_gacha_daily_count"));
		if(totalFreeCount <= 0)
		{
			this._txtDesc3.gameObject.SetActive(false);
			return;
		}
		this._txtDesc3.gameObject.SetActive(true);

		// The used count is clamped at 0, and the remaining count is clamped so it never goes
		// negative when more were used than allowed.
		int userFreeCount = Math.Max(SingletonBase<InGamePurchaseManager>.Instance.GetUseDailyCount(this._tableCode), 0);
		int remainFreeCount = Math.Max(totalFreeCount - userFreeCount, 0);
		
		float passedTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(this._tableCode);
		// The cooldown is held in minutes and the elapsed time in seconds: with _coolTime 30 and
		// 600.7 s passed, remainTime is 1800 - 600 = 1200.
		int remainTime = (this._coolTime * 60) - (int)passedTime; 
		// A negative elapsed time, an ended cooldown or no free uses left shows remaining/total
		// instead of a timer.
		if(passedTime < 0 || remainTime <= 0 || remainFreeCount <= 0)
		{
			this._txtDesc3.Text = string.Format("{0} {1}/{2}", LocalizationUtil.GetMent(920254401), remainFreeCount, totalFreeCount);	
		}
		else
		{
			// Seconds are split into hours, minutes and seconds, so 1200 gives 0, 20 and 0, padded
			// below to 00:20:00; 100 hours or more keep all their digits.
			string[] timeInfo = new String[]{(remainTime/(60*60)).ToString(), (remainTime%(60*60)/60).ToString(), (remainTime%60).ToString()};
			for (int index = 0; index < timeInfo.Length; ++index)
			{
				if (timeInfo[index].Length < 2)
					timeInfo[index] = "0" + timeInfo[index];
			}
			this._txtDesc3.Text = string.Format("{0} {1}:{2}:{3}", LocalizationUtil.GetMent(920254402), timeInfo[0], timeInfo[1], timeInfo[2]);
		}	
	}
	protected override void SetPrice()
	{
		// The cooldown is read first because both the free check below and SetRemainTime depend on
		// it.
		this._coolTime = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "free_gacha_cooltime"));
		this._zeroCoolTime = this._coolTime == 0;
		// Without a cooldown there is no free cycle, so the normal price display is used.
		if(this._zeroCoolTime)
		{
			base.SetPrice();	
			return;
		}

		//첫 구매이고 무료이고
		//시간 제한 이벤트라면
		//둘다 검사해야함
		bool isUseAbleEventTime = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTimeLimit(this._tableCode);
		bool isUseAbleEventTimeLimit = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTime(this._tableCode);
		// The slot is free on first purchase when there is no purchase record for this code and
		// both event time checks pass.
		this._isFree = !SingletonBase<InGamePurchaseManager>.Instance.IsExistCode(this._tableCode) && isUseAbleEventTime && isUseAbleEventTimeLimit;


		//상품의 쿨타임이 0이아니고 이벤트 타임리밋이 0이 아니면서
		//이벤트가 끝나지 않았고
		//쿨타임이 지났다면
		if(!this._isFree && !this._zeroCoolTime && isUseAbleEventTime)
		{
			// Otherwise the slot is free again once the cooldown has fully passed: with _coolTime
			// 10 (600 s) and 650 s elapsed, resultTime is -50 and the slot turns free, while at
			// exactly 600 s it stays paid.
			float passTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(this._tableCode);
			int resultTime = (this._coolTime * 60) - (int)passTime; 
			if (resultTime < 0)
			{
				this._isFree = true;
			}
		}

		//무료
		if(this._isFree)
		{
			// A free slot shows the free label in the price text in place of the price.
			this.SetFreeTicket();
		}
		else
		{
			//쿨타임 중
			this._freeMent = LocalizationUtil.GetMent(920254402);
			base.SetPrice();	
		}
	}
	private void SetTransform()
	{
		if(this._imgItem != null)
		{
			// Only y is moved, to 11, keeping the item image's x and z.
			this._imgItem.transform.localPosition = new Vector3(this._imgItem.transform.localPosition.x, 11.0f, this._imgItem.transform.localPosition.z);	
		}
	}
	public override void Update ()
	{
		// The countdown text is recomputed on every Update call so the timer ticks down.
		this.SetRemainTime();
	}

	/// <summary>
	/// free 표시
	/// </summary>
	private void SetFreeTicket()
	{
		if(this._txtPrice != null)
		{
			this._txtPrice.Text = LocalizationUtil.GetMent(920254403);
		}
	}


	public override void Refresh()
	{
		base.Refresh();

		// After the base refresh, the mileage window is refreshed too, but only if it is currently
		// open.
		string defaultName = UIBlackMarketMileage.GetDefaultName();
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName).Refresh();
		}
	}
	private void Buy(bool isRetry)
	{
		// Only one currency is spent: the price goes to the gem or gold amount matching
		// _priceType, and the other stays 0.
		int cashExpend = this._priceType == PriceType.Gem ? this._intPrice : 0;
		int gameExpend = this._priceType == PriceType.Gold ? this._intPrice : 0;
		int point = 0;

		int needMileage = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "need_gacha_mileage"));

		//재화깎기 할인
		int relayDiscount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "relay_discount"));
		// Retry purchases whose relay_discount is 1 pay 90 percent, rounded, so 250 gems become
		// 225.
		if(isRetry && relayDiscount == 1)
		{
			cashExpend =(int)Math.Round(cashExpend * 0.9f);
			gameExpend =(int)Math.Round(gameExpend * 0.9f);	
		}

		UIRandomBox.PRICE_TYPE randomBoxPriceType = UIRandomBox.PRICE_TYPE.GEM;
		if (this._priceType == PriceType.Gold)
		{
			randomBoxPriceType = UIRandomBox.PRICE_TYPE.GOLD;
			// The gold check is skipped when no hero exists; when gold is short, a popup offers
			// the gold shop and the purchase stops.
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
			{
				if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value < gameExpend)
				{
					UISystemPopUp.ShowNotEnoughGold(() => {
						SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);});
					return;
				}
			}
		}
		else if (this._priceType == PriceType.Gem)
		{
			randomBoxPriceType = UIRandomBox.PRICE_TYPE.GEM;
			// The gem check needs user info; when gems are short, the gem shop is offered and the
			// purchase stops.
			if (GameInfo.Instance._userInfo != null && GameInfo.Instance._userInfo._Gem._Value < cashExpend)
			{
				UISystemPopUp.ShowNotEnoughGem(() => {
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);});
			    return;
			}
		}
		else
		{
			// Any other price type stops here without sending a request.
			Debug.LogError("not defined price type");
			return;
		}

		//장비 인벤토리 체크
		if(ItemManager.Instance.CheckEquipInvenAmount(this._buyCount))
			return;

		// The box contents are rolled from table code, count and price, sent in the request and
		// shown afterwards.
		TempItemInfo[] items = ItemManager.Instance.GetRandomBoxItems(this._tableCode, this._buyCount, this._intPrice);

		if(ProtocolManager.Instance.itemProtocol == null)
			return;
		
		// The same point value fills both point arguments, and on success the box result screen
		// opens with a retry callback that calls Buy(true), so retries get the discount.
		ProtocolManager.Instance.itemProtocol.RequestBuyItems(items, cashExpend, gameExpend, point, this._tableCode, ItemProtocol.BuyType.CashGacha, needMileage, point, (isSuccess) => {
			//구매 성공시
			if(isSuccess)
			{
				UIRandomBox.Create(this._tableCode, items, randomBoxPriceType, null, () => {
					this.Buy(true);
				});

				for (int i = 0; i < items.Length; ++i)
				{
					// Each rolled item is announced to chat as equipment, so every rolled item
					// must be an EquipmentItem or the cast throws.
					EquipmentItem item = new EquipmentItem((EquipmentItem)items[i]);
					if (item != null)
					{
						SingletonGameObjectBase<ChatManager>.Instance.SendGetItem(this._tableCode.ToString(), item);
					}
				}
								
				this.Refresh();
				this.BuyAction();
			}
		});
	}
	private void Free()
	{
		if(ItemManager.Instance.CheckEquipInvenAmount(this._buyCount))
			return;
	}
	protected override void OnClickBuy()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// A free slot skips the confirmation popup and requests the purchase right away.
		if(this._isFree)
		{
			this.doBuyAction(false);
		}
		else
		{
			// The confirmation message is picked by price type; hero coin, gacha coin and any
			// unlisted type leave it 0, so the click does nothing.
			int whatReason = 0;
			switch(this._priceType)
			{
			case PriceType.Gem:
				whatReason = 920841001;
				break;
			case PriceType.Gold:
				whatReason = 920841002;
				break;
			case PriceType.Red_Ticket:
				whatReason = 920841004;
				break;

			case PriceType.HeroCoin:
			case PriceType.Consumable_Gacha_Coin:
				break;
			}
			if(whatReason == 0)
			{
				return;
			}

			// The popup shows the full price, and the purchase runs only when it is confirmed.
			UISystemPopUp.Show(new SystemPopupInfo(whatReason, () => {
				this.doBuyAction(false);
			}
			                                       ,texts:new string[]{ this._price.ToString()})
			                   , false);
		}
	}
	private void doBuyAction(bool isRetry = false)
	{
		//장비 인벤토리 체크
		if(ItemManager.Instance.CheckEquipInvenAmount(this._buyCount))
			return;
		
		// The retry is registered on the result screen before the request so that the result popup
		// can call OnClickRetry.
		UIResultBuyItem._retryAction = OnClickRetry;

		if(ProtocolManager.Instance.itemProtocol == null)
			return;

		// The free flag and isRetry are sent as 1 or 0, with a fixed count of 1.
		ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, this._isFree ? 1 : 0 ,isRetry ? 1 : 0, 1, (isSuccess) => {
			//구매 성공시
			if(isSuccess)
				this.BuyAction();
		});
	}
	private void OnClickRetry()
	{
		// With a retry discount, the retry first needs doCheckEnough(true, 1) to pass; without
		// one, the retry falls back to the base click action.
		if(relay_discount > 0)
		{
			//재화깎기 할인잇다면
			if(doCheckEnough(true, 1))
			{
				if(this._isFree)
				{
					this.doBuyAction(true);
				}
				else
				{
					// The confirmation message is chosen for gem or gold, and other price types
					// keep the gold message.
					int whatReason = 920841002;
					//이미 구매하기 버튼누르고 true, 1 체크해서 들어온거 때
					//할인된 가격표시
					switch(this._priceType)
					{
					case PriceType.Gem:
						whatReason = 920841001;
						break;
					case PriceType.Gold:
						whatReason = 920841002;
						break;
					}

					// The popup shows the price with 10 percent off, rounded up, so 95 shows as
					// 86.
					UISystemPopUp.Show(new SystemPopupInfo(whatReason, () => {
						//구매하기 실행시니까 할인 오바라이드 되어서 true하고 
						doBuyAction(true);
					}
					                                       ,texts:new string[]{	Mathf.CeilToInt(_price * 0.9f).ToString()})
					                   , false);
				}
			}
		}
		else
		{
			doClickAction();
		}
	}
}
