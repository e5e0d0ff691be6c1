/*
 * Builds the weekly or seasonal reward panel. Setup picks the reward code list and heading by tab,
 * places two background sprites around the heading, and creates the player's own rank slot once.
 * It then resizes the slot list to the code count and fills each slot with its code and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAsyncPvpTermRewardSlot : UIContainerRoot
{
	private SpriteText _txtReward;
	private SpriteText _txtCurRank;

	private PackedSprite _imgLeftBg;
	private PackedSprite _imgRightBg;

	private UIAsyncPvpRewardSlot _myRank;
	private List<UIAsyncPvpRewardSlot> _slots;

	public static string GetDefaultName()
	{
		return "UIAsyncPvpTermRewardSlot";
	}

	public static UIAsyncPvpTermRewardSlot Create(Transform parent, Vector3 position)
	{
		return CreateChild<UIAsyncPvpTermRewardSlot>(parent, 4681, GetDefaultName(), position);
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_txtReward = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_txtReward");
		_txtCurRank = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_txtCurRank");

		_imgLeftBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgLeftBg");
		_imgRightBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgRightBg");
	}

	public void Setup(UIAsyncPvpReward.TabState tabState)
	{
		List<int> rewardCodes = null;

		// Only Week and Season assign rewardCodes, so Setup is meant to be called with one of
		// them.
		switch (tabState)
		{
			case UIAsyncPvpReward.TabState.Week:
				rewardCodes = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetRewardWeekCodeList();
				_txtReward.Text = LocalizationUtil.GetMent(920291035);
				SetLeagueText(tabState, SingletonGameObjectBase<AsyncPvpManager>.Instance._CurRank);
			break;

			case UIAsyncPvpReward.TabState.Season:
				rewardCodes = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetRewardSeasonCodeList();
				_txtReward.Text = LocalizationUtil.GetMent(920291037);
				SetLeagueText(tabState, SingletonGameObjectBase<AsyncPvpManager>.Instance._CurRank);
			break;
		}

		// Half the heading width plus a 10 unit margin. A 200-wide heading puts the sprites at
		// -105 and +105 on the heading's y.
		float rewardTextLength = (_txtReward.TotalWidth + 10f) * .5f;
		float txtRewardY = _txtReward.transform.localPosition.y;
		_imgLeftBg.transform.localPosition = new Vector3(-rewardTextLength, txtRewardY, -10);
		_imgRightBg.transform.localPosition = new Vector3(rewardTextLength, txtRewardY, -10);

		if (_myRank == null)
		{
			_myRank = UIAsyncPvpRewardSlot.Create(transform, new Vector3(0f, 0f, 0f));
		}
		_myRank.SetupMyRank(tabState);

		var rewardCount = rewardCodes.Count;

		BalanceList(rewardCount);

		// Slots are filled only when BalanceList produced exactly one slot per code.
		if (_slots.Count == rewardCount)
		{
			for (int i = 0; i < rewardCount; i++)
			{
				_slots[i].Setup(tabState, rewardCodes[i], i);
			}
		}
	}

	public void SetLeagueText(UIAsyncPvpReward.TabState tabState, int curRank)
	{
		// A rank of 0 or less shows "-". Otherwise it is grouped, so 1234 becomes "1,234".
		var curRankText = curRank > 0 ? curRank.ToString("N0") : "-";

		switch (tabState)
		{
			case UIAsyncPvpReward.TabState.Week:
				var strWeek = new Constants.StringReplace(LocalizationUtil.GetMent(920291034), new string[] { curRankText });
				_txtCurRank.Text = strWeek._NewText;
			break;

			case UIAsyncPvpReward.TabState.Season:
				var strSeason = new Constants.StringReplace(LocalizationUtil.GetMent(920291036), new string[] { curRankText });
				_txtCurRank.Text = strSeason._NewText;
			break;

			default:
				_txtCurRank.Text = string.Empty;
			break;
		}
	}

	/// <summary>
	/// Slots are trimmed from the end, destroying both the object and the component, or new slots
	/// are appended at the origin. For example, going from 5 slots to 3 removes indices 4 and 3,
	/// and equal counts change nothing.
	/// </summary>
	public void BalanceList(int count)
	{
		// 초기화
		if (_slots == null)
			_slots = new List<UIAsyncPvpRewardSlot>();

		// 많은 목록
		if (_slots.Count > count)
		{
			int old = _slots.Count;
			for (int i = old-1; i >= count; --i)
			{
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_slots[i].gameObject, 0.0f);
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_slots[i], 0.0f);
				_slots.RemoveAt(i);
			}
		}
		// 적은 목록
		else if (_slots.Count < count)
		{
			int code = count - _slots.Count;
			for (int i = 0; i < code; ++i)
			{
				var slot = UIAsyncPvpRewardSlot.Create(transform, new Vector3(0f, 0f, 0f));
				_slots.Add(slot);
			}
		}
	}

}
