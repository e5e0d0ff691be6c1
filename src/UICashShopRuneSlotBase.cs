/*
 * Runs a rune gacha slot with the same free-cycle rules as the black market slot. SetPrice sets
 * _coolTime and the free flag, and SetRemainTime runs at setup and on each Update to show a
 * countdown or the remaining free count. Each buy path registers OnClickRetry on the rune result
 * screen and then calls BuyRuneAction. BuyRuneAction checks rune inventory space for the product's
 * rank and count before it requests the purchase.
 */
using UnityEngine;
using System;

public class UICashShopRuneSlotBase : UICashShopSlotBase
{
	
	private int _coolTime;
	private string _freeMent;
	private bool _zeroCoolTime;
		
	public UICashShopRuneSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
	}
	
	protected override void SetInfo()
	{
		base.SetInfo();

		this.SetPriceState(this._isFree);
		this.SetRemainTime();
	}
	
	private void SetRemainTime()
	{
		// A daily free count of 0 or less hides the line and skips the timer.
		int totalFreeCount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "free_gacha_daily_count"));
		if(totalFreeCount <= 0)
		{
			this._txtDesc3.gameObject.SetActive(false);
			return;
		}
		this._txtDesc3.gameObject.SetActive(true);

		int userFreeCount = Math.Max(SingletonBase<InGamePurchaseManager>.Instance.GetUseDailyCount(this._tableCode), 0);
		int remainFreeCount = Math.Max(totalFreeCount - userFreeCount, 0);
		
		float passedTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(this._tableCode);
		// Minutes are converted to seconds, so _coolTime 5 with 120.9 s passed gives 300 - 120 =
		// 180.
		int remainTime = (this._coolTime * 60) - (int)passedTime;

		if(passedTime < 0 || remainTime <= 0 || remainFreeCount <= 0)
		{
			this._txtDesc3.Text = string.Format("{0} {1}/{2}", LocalizationUtil.GetMent(920254401), remainFreeCount, totalFreeCount);	
		}
		else
		{
			// 180 seconds splits into 0, 3 and 0 and shows as 00:03:00.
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
		// _coolTime is stored here because SetRemainTime reads it as well.
		this._coolTime = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "free_gacha_cooltime"));
		this._zeroCoolTime = this._coolTime == 0;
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
		// The slot is free on first purchase only when no purchase record exists and both event
		// checks pass.
		this._isFree = !SingletonBase<InGamePurchaseManager>.Instance.IsExistCode(this._tableCode) && isUseAbleEventTime && isUseAbleEventTimeLimit;
		
		
		//상품의 쿨타임이 0이아니고 이벤트 타임리밋이 0이 아니면서
		//이벤트가 끝나지 않았고
		//쿨타임이 지났다면
		if(!this._isFree && !this._zeroCoolTime && isUseAbleEventTime)
		{
			// Otherwise the slot is free once the cooldown is over: _coolTime 10 with 601 s
			// elapsed gives -1, which counts, but exactly 600 s does not.
			float passTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime( this._tableCode);
			int resultTime = (this._coolTime * 60) - (int)passTime;
			if (resultTime < 0)
			{
				this._isFree = true;
			}
		}
		
		//무료
		if(this._isFree)
		{
			this.SetFreeTicket();
		}
		else
		{
			//쿨타임 중
			_freeMent = LocalizationUtil.GetMent(920254402);
			base.SetPrice();	
		}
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
	
	public override void Update ()
	{
		SetRemainTime();
	}
		
	protected override void OnClickBuy()
	{
		if (_isFree)
		{
			// A free slot buys at once without checking for the cash shop.
			UIResultBuyRune._retryAction = OnClickRetry;
			BuyRuneAction(false);
		}
		else
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// A paid purchase goes ahead only while the cash shop container exists.
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
			{
				int whatReason = 920854004;
				switch(_priceType)
				{
				case PriceType.Gem:
					whatReason = 920854004;
					break;
				case PriceType.Gold:
					whatReason = 920854106;
					break;
				}
				UIResultBuyRune._retryAction = OnClickRetry;
				BuyRuneAction(false);
			}
		}
	}
	
	private void OnClickRetry()
	{
		// If relay_discount is above 0, the purchase repeats as a retry after doCheckEnough(true,
		// 1); otherwise the free flag is cleared and the base click action runs.
		if(relay_discount > 0)
		{
			//재화깎기 할인잇다면
			if(doCheckEnough(true, 1))
			{
				if(this._isFree)
				{
					UIResultBuyRune._retryAction = OnClickRetry;
					BuyRuneAction(true);
				}
				else if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
				{
					int whatReason = 920854004;
					//이미 구매하기 버튼누르고 true, 1 체크해서 들어온거 때
					//할인된 가격표시
					switch(this._priceType)
					{
					case PriceType.Gem:
						whatReason = 920854004;
						break;
					case PriceType.Gold:
						whatReason = 920854106;
						break;
					}
					UIResultBuyRune._retryAction = OnClickRetry;
					BuyRuneAction(true);
				}
			}
		}
		else
		{
			_isFree = false;
			doClickAction();
		}
	}

	public void BuyRuneAction(bool isRetry)
	{
		//룬 값뽑기 처리
		int needMileageRank = 0;
		// Rank and count are optional columns, and a missing one stays 0.
		if(SingletonGameObjectBase<ProductListManager>.Instance.IsExistData(this._tableCode, "get_rune_rank_type"))
		{
			needMileageRank = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "get_rune_rank_type"));
		}

		int needMileageCount = 0;
		if(SingletonGameObjectBase<ProductListManager>.Instance.IsExistData(this._tableCode, "gacha_count"))
		{
			needMileageCount = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "gacha_count"));
		}

		// With neither rank nor count set there is nothing to check in the rune inventory, so the
		// request goes straight out.
		if(needMileageRank == 0 && needMileageCount == 0)
		{
			if(ProtocolManager.Instance.shopProtocol == null)
				return;
			
			// The free and retry flags are sent as 1 or 0, with a fixed count of 1.
			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, this._isFree ? 1 : 0, isRetry ? 1 : 0, 1, (isSuccess) => {
				//구매 성공시
				if(isSuccess)
					this.BuyAction();
			});
		}
		else
		{
			// Otherwise there must be room for that many runes of that rank; without it a warning
			// shows and nothing is sent.
			if(SingletonBase<RuneManager>.Instance.IsEnoughRuneInven((RuneConstant.RuneRank)needMileageRank, needMileageCount))
			{
				if(ProtocolManager.Instance.shopProtocol == null)
					return;

				ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, this._isFree ? 1 : 0, isRetry ? 1 : 0, 1, (isSuccess) => {
					//구매 성공시
					if(isSuccess)
						this.BuyAction();
				});
				
			}
			else
			{
				UISystemFadeOutPopUp.Warning(920854101);
			}
		}
	}


}
