/*
 * Runs one reward card on the stage-clear screen. Tapping the face-down card asks
 * ItemDropManager's stage-clear reward info for an item, flips the card and shows that item, and a
 * paid button can give another pick. ChangeState is the single entry point: it sends the request
 * to Hide, Show, Select or OneMore, records the new state only when that handler returns true, and
 * always releases the input lock that the tap handlers set. SetUp stores the reward, and ShowIcon
 * reveals it when the flip tween finishes. HideIcon clears the card face before the card turns
 * back. Child references are found once in Awake, and most methods return early when a child they
 * need is missing.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Text;
using UnityEngine;

public class UIStageClearRewardCard : UIContainerRoot
{
	/// <summary>
	/// None means face down and open to a tap. Show and Selected both show the front. OneMoreChance
	/// shows the paid re-pick button, and only a caller of ChangeState can set it.
	/// </summary>
	public enum eCardState
	{
		None,
		Show,
		Selected,
		OneMoreChance
	}
	private Transform _containerBase;

	private PackedSprite _imgCardBackBg;

	private UIButton _btnCardSel;

	private UIButton _btnOneMore;

	private PackedSprite _imgCardFrontBg;

	private PackedSprite _imgRewardGrade;

	private UIText _txtRewardName;

	private UIText _txtRewardCount;

	private UIText _txtBonusPrice;

	private UIIconHelper _RewardItem;

	private int _RewardGrade;

	private int _RewardCount;

	private int _BonusPrice;

	private string _RewardName;

	/// <summary>
	/// Set by a tap handler before it calls ChangeState, and cleared at the end of ChangeState, so
	/// a second tap in the same moment is ignored.
	/// </summary>
	private bool _bInputLock;

	/// <summary>
	/// Goes true after the first SetUp and is never reset here.
	/// </summary>
	private bool _SetReward;

	private UIStageClearRewardCard.eCardState _CardState = UIStageClearRewardCard.eCardState.None;

	public static string GetDefaultName()
	{
		return "UIStageClearRewardCard";
	}

	public static UIStageClearRewardCard Create(Transform parent, Vector3 position)
	{
		return UIContainerRoot.CreateChild<UIStageClearRewardCard>(parent, 351258, UIStageClearRewardCard.GetDefaultName(), position);
	}

	public bool IsSelected()
	{
		return (this._CardState != UIStageClearRewardCard.eCardState.Selected) ? false : true;
	}

	public bool IsSettingItem()
	{
		return this._SetReward;
	}

	public void SetUp(int ItemCode, int ImagePathKey, int RewardCount, int Grade, string Name)
	{
		// The icon is switched on while its data is set and then hidden again, so the reward stays
		// out of view until ShowIcon runs at the end of the flip.
		if (this._RewardItem == null)
		{
			return;
		}
		this._RewardItem.gameObject.SetActive(true);
		// A positive item code sets the icon from the item. Otherwise the image key and grade are
		// used.
		if (ItemCode > 0)
		{
			this._RewardItem.SetData(ItemCode, 1);
		}
		else
		{
			this._RewardItem.SetData(ImagePathKey, 1, Grade);
		}
		this._RewardItem.gameObject.SetActive(false);
		this._RewardName = Name;
		this._RewardCount = RewardCount;
		this._RewardGrade = Grade;
		this._SetReward = true;
	}

	public void ChangeState(UIStageClearRewardCard.eCardState eState)
	{
		bool succeeded = false;
		switch (eState)
		{
		case UIStageClearRewardCard.eCardState.None:
			succeeded = this.Hide();
			break;
		case UIStageClearRewardCard.eCardState.Show:
			succeeded = this.Show();
			break;
		case UIStageClearRewardCard.eCardState.Selected:
			succeeded = this.Select();
			break;
		case UIStageClearRewardCard.eCardState.OneMoreChance:
			succeeded = this.OneMore();
			break;
		}
		// A failed handler leaves the old state in place. For example, if Select finds no item,
		// the card stays in None and can be tapped again, because the lock is still released
		// below.
		if (succeeded)
		{
			this._CardState = eState;
		}
		this._bInputLock = false;
	}

	public bool Select()
	{
		// This guard blocks selecting twice. Coming from OneMoreChance is allowed, which is how a
		// paid re-pick fetches a new reward.
		if (this._CardState == UIStageClearRewardCard.eCardState.Selected)
		{
			return false;
		}
		int rewardShowCode;
		int rewardEffectCode;
		int itemGrade;
		int amount;
		string agentName;
		if (!SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo.GetSelectItem(out rewardShowCode, out rewardEffectCode, out amount, out itemGrade, out agentName))
		{
			return false;
		}
		// Grades above 3 play the other open sound: grade 4 plays effect_cardopenb and grade 3
		// plays effect_cardopena.
		if (itemGrade > 3)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_cardopenb, 1f, false);
		}
		else
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_cardopena, 1f, false);
		}
		this.SetUp(rewardShowCode, rewardEffectCode, amount, itemGrade, agentName);
		// Show is called directly instead of through ChangeState, so the state becomes Selected
		// only when this method returns true.
		this.Show();
		return true;
	}

	public bool OneMore()
	{
		this.SetBtnOneMoreActive(true);
		return true;
	}

	public bool Show()
	{
		if (this._RewardItem == null)
		{
			return false;
		}
		if (this._containerBase == null)
		{
			return false;
		}
		// Turns the card base 180 degrees on Y over 0.2 seconds. ShowIcon fills in the front once
		// the turn completes, so the face is never filled in while still hidden.
		Tweener tweener = HOTween.To(this._containerBase.transform, 0.2f, new TweenParms().Prop("localRotation", new Vector3(0f, 180f, 0f)).Ease(EaseType.EaseInOutExpo).OnComplete(new TweenDelegate.TweenCallback(this.ShowIcon)));
		this._hotweenList.Add(tweener);
		this.SetBtnOneMoreActive(false);
		return true;
	}

	public bool Hide()
	{
		if (this._containerBase == null)
		{
			return false;
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_cardturn, 1f, false);
		// The front is cleared before the card turns back to 0 degrees, so old reward text never
		// shows during the turn.
		this.HideIcon();
		Tweener tweener = HOTween.To(this._containerBase.transform, 0.2f, new TweenParms().Prop("localRotation", new Vector3(0f, 0f, 0f)));
		this._hotweenList.Add(tweener);
		return true;
	}

	public void ShowIcon()
	{
		if (this._RewardItem != null)
		{
			this._RewardItem.gameObject.SetActive(true);
		}
		this.SetNameText(this._RewardName, this._RewardGrade);
		this.SetCountText(this._RewardCount);
		this.SetImgGradeActive(this._RewardGrade);
	}

	private void HideIcon()
	{
		this.SetBtnOneMoreActive(false);
		if (this._RewardItem != null)
		{
			this._RewardItem.gameObject.SetActive(false);
		}
		if (this._txtRewardName != null)
		{
			this._txtRewardName.gameObject.SetActive(false);
		}
		if (this._txtRewardCount != null)
		{
			this._txtRewardCount.gameObject.SetActive(false);
		}
		if (this._imgRewardGrade != null)
		{
			this._imgRewardGrade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the name and tints it with the grade colour.
	/// </summary>
	private void SetNameText(string name, int colorGrade)
	{
		if (this._txtRewardName == null)
		{
			return;
		}
		this._txtRewardName.gameObject.SetActive(true);
		this._txtRewardName.Append(name);
		this._txtRewardName.Apply();
		this._txtRewardName.SetColor(UIConstants.UIConst.GetItemGradeColor(colorGrade, true));
	}

	private void SetCountText(int Count)
	{
		if (this._txtRewardCount == null)
		{
			return;
		}
		this._txtRewardCount.gameObject.SetActive(true);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Length = 0;
		stringBuilder.AppendFormat("X {0}", Count);
		this._txtRewardCount.Append(stringBuilder.ToString());
		this._txtRewardCount.Apply();
	}

	private void SetBtnOneMoreActive(bool bActive)
	{
		if (this._btnOneMore == null)
		{
			return;
		}
		this._btnOneMore.gameObject.SetActive(bActive);
		if (bActive)
		{
			// The price is read again each time the button appears and cached in _BonusPrice.
			// OnClickOneMore checks and charges this cached value.
			this._BonusPrice = this.GetBonusPrice();
			if (this._txtBonusPrice != null)
			{
				this._txtBonusPrice.Append(this._BonusPrice.ToString());
				this._txtBonusPrice.Apply();
			}
		}
	}

	/// <summary>
	/// Looks up the re-pick cost from the remaining select count. A count of 2 or more uses the
	/// first table row, exactly 1 uses the second, and 0 or less costs nothing. The float value is
	/// cut to an int when returned.
	/// </summary>
	private int GetBonusPrice()
	{
		int remainSelectCount = SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo.GetRemainSelectCount();
		float price = 0f;
		if (remainSelectCount >= 2)
		{
			price = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800405301, "value");
		}
		else if (remainSelectCount == 1)
		{
			price = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800405302, "value");
		}
		else if (remainSelectCount <= 0)
		{
			price = 0f;
		}
		return (int)price;
	}

	private void SetImgGradeActive(int Grade)
	{
		if (this._imgRewardGrade == null)
		{
			return;
		}
		// Grades start at 1 and animation indices at 0. With three animations, grade 1 plays index
		// 0, while grade 4 (index 3) and grade 0 (index -1) fall outside the range and hide the
		// image.
		int gradeIndex = Grade - 1;
		if (gradeIndex < 0 || gradeIndex >= this._imgRewardGrade.animations.Length)
		{
			this._imgRewardGrade.gameObject.SetActive(false);
		}
		else
		{
			this._imgRewardGrade.gameObject.SetActive(true);
			this._imgRewardGrade.PlayAnim(gradeIndex);
		}
	}

	protected void Awake()
	{
		this.SetChild();
	}

	/// <summary>
	/// Both buttons sit under the card back, and the grade image, texts and icon sit under the card
	/// front. A missing parent leaves all its children null.
	/// </summary>
	protected void SetChild()
	{
		this._containerBase = base.transform.FindChild("_Base");
		if (this._containerBase != null)
		{
			this._imgCardBackBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._containerBase, "_imgCardBack");
			if (this._imgCardBackBg != null)
			{
				this._btnCardSel = UIContainerRoot.AddInputDelegate<UIButton>(this._imgCardBackBg.transform, "_btnSelectCard", new EZInputDelegate(this.OnClickCardSel));
				this._btnOneMore = UIContainerRoot.AddInputDelegate<UIButton>(this._imgCardBackBg.transform, "_btnOneMore", new EZInputDelegate(this.OnClickOneMore));
				if (this._btnOneMore != null)
				{
					this._txtBonusPrice = UIContainerRoot.FindChildComponent<UIText>(this._btnOneMore.transform, "_txtPrice");
				}
			}
			this._imgCardFrontBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._containerBase, "_imgCardFront");
			if (this._imgCardFrontBg != null)
			{
				this._imgRewardGrade = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgCardFrontBg.transform, "_imgGradeBg");
				this._txtRewardName = UIContainerRoot.FindChildComponent<UIText>(this._imgCardFrontBg.transform, "_txtRewardName");
				this._txtRewardCount = UIContainerRoot.FindChildComponent<UIText>(this._imgCardFrontBg.transform, "_txtRewardCount");
				if (this._txtRewardName != null)
				{
					this._txtRewardName.Text = string.Empty;
				}
				if (this._txtRewardCount != null)
				{
					this._txtRewardCount.Text = string.Empty;
				}
				this._RewardItem = UIIconHelper.Create(this._imgCardFrontBg.transform, new Vector2(0f, -8f), 1f);
				if (this._RewardItem != null)
				{
					this._RewardItem.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
				}
			}
		}
	}

	private void OnClickCardSel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Other UI targets are released before the state checks, so even an ignored tap clears
		// them.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		// Only a face-down card with no tap in progress can start a selection.
		if (this._CardState != UIStageClearRewardCard.eCardState.None)
		{
			return;
		}
		if (this._bInputLock)
		{
			return;
		}
		this._bInputLock = true;
		this.ChangeState(UIStageClearRewardCard.eCardState.Selected);
	}

	private void OnClickOneMore(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		// Click feedback plays before the checks, so the button responds even when the tap is
		// ignored.
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		if (this._CardState != UIStageClearRewardCard.eCardState.OneMoreChance)
		{
			return;
		}
		if (this._bInputLock)
		{
			return;
		}
		// If there are too few gems, nothing is spent and the state stays OneMoreChance. The
		// popup's callback opens the gem tab of the cash shop.
		if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < this._BonusPrice)
		{
			UISystemPopUp.ShowNotEnoughGem(delegate
			{
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem, null);
			});
			return;
		}
		// Gems are taken before the new pick is requested. If Select then fails, the state stays
		// OneMoreChance and the gems are not returned here.
		this._bInputLock = true;
		SingletonBase<GameInfo>.Instance._userInfo.DelGem(this._BonusPrice);
		this.ChangeState(UIStageClearRewardCard.eCardState.Selected);
	}
}
