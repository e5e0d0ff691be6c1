using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clear reward of a stage: a row of face-down cards, one per reward, in the shuffled order of
/// ItemDropManager's StageClearRewardInfo. The first pick is free; after it the other cards offer a
/// paid pick while picks remain (UpdateUI, called by GetSelectItem). The OK button reveals the rest
/// and ends the screen, running the action given to Create.
/// </summary>
public class UIStageRewardNew : UIContainerBase
{
	protected const int MaxCardCount = 6;
	protected const float CardSpace = 180f;

	protected BTButton _btnOutBg;
	protected Transform _cardContainer;
	protected UIButton _btnOk;
	protected SpriteText _txtRemainCount;

	protected List<UIStageClearRewardCard> _cards = new List<UIStageClearRewardCard>();
	protected Action _completeAction;

	public static string GetDefaultName()
	{
		return "UIStageRewardNew";
	}

	public static UIStageRewardNew Create(Action completeAction)
	{
		UIStageRewardNew container = UIContainerBase.Create<UIStageRewardNew>(GetDefaultName(), 351257);
		if (container != null)
			container.Setup(completeAction);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_cardContainer = _btnOutBg.transform.FindChild("_cardContainer");
		if (_cardContainer == null)
			_cardContainer = _btnOutBg.transform;
		_btnOk = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnOk", OnClickOk);
		_txtRemainCount = FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtRemainCount");
	}

	public void Setup(Action completeAction)
	{
		_completeAction = completeAction;

		ItemDropManager.StageClearRewardInfo rewardInfo = SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo;
		int cardCount = 0;
		while (cardCount < MaxCardCount)
		{
			int itemCode, imageKey, count, grade;
			string name;
			rewardInfo.GetShowItem(cardCount, out itemCode, out imageKey, out count, out grade, out name);
			if (itemCode == 0 && imageKey == 0)
				break;
			cardCount++;
		}

		float left = -(cardCount - 1) * CardSpace * 0.5f;
		for (int i = 0; i < cardCount; i++)
		{
			UIStageClearRewardCard card = UIStageClearRewardCard.Create(_cardContainer, new Vector3(left + i * CardSpace, 0f, -10f));
			if (card != null)
				_cards.Add(card);
		}

		_btnOk.gameObject.SetActive(false);
		SetRemainCount(rewardInfo.GetRemainSelectCount());
		Open();
	}

	/// <summary>
	/// After each pick: the cards not picked offer a paid pick while picks remain; the OK button
	/// shows once the free pick is made.
	/// </summary>
	public void UpdateUI(int selectCount)
	{
		int remain = SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo.GetRemainSelectCount();
		SetRemainCount(remain);

		for (int i = 0; i < _cards.Count; i++)
		{
			if (_cards[i] == null || _cards[i].IsSelected())
				continue;
			if (remain > 0)
				_cards[i].ChangeState(UIStageClearRewardCard.eCardState.OneMoreChance);
		}

		_btnOk.gameObject.SetActive(selectCount > 0);
	}

	protected void SetRemainCount(int remain)
	{
		if (_txtRemainCount != null)
			_txtRemainCount.Text = remain.ToString();
	}

	/// <summary>
	/// Turns up the cards not picked, showing what they held.
	/// </summary>
	protected void RevealRest()
	{
		ItemDropManager.StageClearRewardInfo rewardInfo = SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo;
		for (int i = 0; i < _cards.Count; i++)
		{
			if (_cards[i] == null || _cards[i].IsSelected())
				continue;

			int itemCode, imageKey, count, grade;
			string name;
			rewardInfo.GetShowItem(i, out itemCode, out imageKey, out count, out grade, out name);
			_cards[i].SetUp(itemCode, imageKey, count, grade, name);
			_cards[i].ChangeState(UIStageClearRewardCard.eCardState.Show);
		}
	}

	private void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		_btnOk.controlIsEnabled = false;

		RevealRest();

		Action completeAction = _completeAction;
		_completeAction = null;
		Close();
		if (completeAction != null)
			completeAction();
	}
}
