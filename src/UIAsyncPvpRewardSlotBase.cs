/*
 * Fills one reward row of the async PvP reward list from a data table row. InsertItem stores the
 * tab state and row code, which Initialize later reads to choose the battle-point or battle-grade
 * fill. The other overrides take the row prefab from PrefabPoolManager, bind its widgets, and hand
 * it back to the pool under the same type-name key. Both fill methods read a gem amount and two
 * item codes from the row. The gem reward turns on slot 1 and the first item found goes to the
 * next free slot. The reward state from AsyncPvpManager then decides whether the got-reward marks
 * show.
 */
using UnityEngine;
using System.Text;

public class UIAsyncPvpRewardSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Component on the pooled child prefab; it is returned to the pool on detach, and the
	/// battle-grade tier sprite is loaded through it.
	/// </summary>
	protected UIAsyncPvpRewardSlot _uiRoot;

	private UIButton _btn;
	private SimpleSprite _imgBattleGrade;
	private SpriteText _txtReward;
	private SpriteText _txtRank;
	private PackedSprite _imgRank;

	private BTButton _btDescriptionBg;
	private SpriteText _txtDescription;
	
	private UIItem _rewardSlot1;
	private UIItem _rewardSlot2;

	private PackedSprite _imgGotReward1;
	private PackedSprite _imgGotReward2;

	/// <summary>
	/// Set together with _curTableCode by InsertItem and read by Initialize; while _curTableCode
	/// stays 0 Initialize fills nothing.
	/// </summary>
	private UIAsyncPvpReward.TabState _curState;
	private int _curTableCode = 0;

	/// <summary>
	/// Result of the latest AsyncPvpManager reward check, which SetFromRewardState turns into
	/// got-reward marks.
	/// </summary>
	private AsyncPvpManager.RewardState _rewardState;

	public UIAsyncPvpRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
		: base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Looks _uiRoot up again in case SetChildObject never bound it, then stores it in the pool
	/// under its type name, the same key GetChildResource reads, so another row can reuse the
	/// prefab.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
			_uiRoot = _child.GetComponent<UIAsyncPvpRewardSlot>();

		if (_uiRoot != null)
		{
			// 인스턴스 캐싱하는 리소스, 스크립트
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIAsyncPvpRewardSlot).ToString(), _uiRoot);	
			// 리소스 Unload()
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIAsyncPvpRewardSlot.GetPrefabPathKey();
	}

	/// <summary>
	/// Returns null when the pool has nothing under the key, or when the pooled object is not a
	/// UIAsyncPvpRewardSlot, since the "as" cast yields null.
	/// </summary>
	protected override GameObject GetChildResource()
	{
		UIAsyncPvpRewardSlot rewardSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIAsyncPvpRewardSlot).ToString()) as UIAsyncPvpRewardSlot;

		if (rewardSlot == null)
			return null;

		return rewardSlot.gameObject;
	}

	/// <summary>
	/// Every lookup after _btn searches under _btn, so the prefab must contain it. _txtDescription
	/// is searched under _btDescriptionBg.
	/// </summary>
	protected override void SetChildObject()
	{
		if (_child == null)
			return;

		_uiRoot = _child.GetComponent<UIAsyncPvpRewardSlot>();
		_btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn" );
		_imgBattleGrade = UIContainerRoot.FindChildComponent<SimpleSprite>(_btn.transform, "_imgBattleGrade");
		_txtReward = UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtReward" );
		_txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtRank");
		_imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgRank");

		_btDescriptionBg = UIContainerRoot.FindChildComponent<BTButton>(_btn.transform, "_btDescriptionBg");
		_txtDescription = UIContainerRoot.FindChildComponent<SpriteText>(_btDescriptionBg.transform, "_txtDescription");
		
		Transform slot1 = UIContainerRoot.FindChildComponent<Transform>(_btn.transform, "_slot1");
		_rewardSlot1 = UIContainerRoot.FindChildComponent<UIItem>(slot1, "UIItem");
		// A fresh prefab has no UIItem under the slot, so one is made at the slot origin with
		// scale 1 and registered with the item root. A pooled prefab keeps that UIItem, so later
		// binds find it and create no second one.
		if (_rewardSlot1 == null)
		{
			_rewardSlot1 = UIItem.Create(slot1, Vector2.zero, 1f);
			_uiLitemRoot.AddChildren(_rewardSlot1.gameObject);
		}

		Transform slot2 = UIContainerRoot.FindChildComponent<Transform>(_btn.transform, "_slot2");
		_rewardSlot2 = UIContainerRoot.FindChildComponent<UIItem>(slot2, "UIItem");
		if (_rewardSlot2 == null)
		{
			_rewardSlot2 = UIItem.Create(slot2, Vector2.zero, 1f);
			_uiLitemRoot.AddChildren(_rewardSlot2.gameObject);
		}

		_imgGotReward1 = UIContainerRoot.FindChildComponent<PackedSprite>(slot1.transform, "_imgGotReward1");
		_imgGotReward2 = UIContainerRoot.FindChildComponent<PackedSprite>(slot2.transform, "_imgGotReward2");

		// Hides the icons and marks so that a reused prefab shows none of the previous row's
		// rewards before it is filled.
		ResetBtnState();
	}

	protected override void Initialize()
	{
		// A code of 0 or less means no row has been inserted. Any tab other than BattlePoint or
		// Grade gets its reward slots hidden.
		if (_curTableCode > 0)
		{
			// 승급보상 탭
			if (_curState == UIAsyncPvpReward.TabState.BattlePoint)
				SetBattlePointState();
			else if (_curState == UIAsyncPvpReward.TabState.Grade)
				SetBattleGradeState();
			else
				ResetBtnState();
		}
	}

	#region 보상 정보 세팅
	/// <summary>
	/// The state and code are stored before EnableChildObject because the fill methods read them.
	/// The clip rect is then refreshed for the newly enabled content.
	/// </summary>
	public void InsertItem(UIAsyncPvpReward.TabState tabState, int tableCode)
	{
		_curState = tabState;
		_curTableCode = tableCode;
		
		_isInit = true;
		EnableChildObject();

		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// 승급보상 배틀 Point
	/// </summary>
	public void SetBattlePointState()
	{
		_imgBattleGrade.gameObject.SetActive(false);
		_imgRank.gameObject.SetActive(false);
		_btDescriptionBg.gameObject.SetActive(false);

		_txtReward.gameObject.SetActive(true);
		_txtReward.transform.localPosition = new Vector3(-190, 0, -10);

		// Localized suffix added after each count. For gems of 50 plus item 1 with count 3, the
		// text becomes 50+suffix, a newline, then the item name, 3 and the suffix.
		string str = LocalizationUtil.GetMent(920291052);
		int gemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_gem");
		int item1Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_code");
		int item2Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_code");

		StringBuilder strBuilder = new StringBuilder();
		if (gemCount > 0)
		{
			strBuilder.Append(gemCount);
			strBuilder.Append(str);
			_rewardSlot1.gameObject.SetActive(true);

			// Item 1 takes precedence. When gems are present, item 2 shows only if item 1 is
			// absent, because slot 2 is the only one left.
			if (item1Code > 0)
			{
				strBuilder.Append("\n");

				_rewardSlot2.gameObject.SetActive(true);
				int item1Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
				ItemTableInfo itemInfo = new ItemTableInfo(item1Code);
				strBuilder.Append(itemInfo.ItemName);
				strBuilder.Append(item1Count);
				strBuilder.Append(str);

				// The icon loads asynchronously. Its callback checks _uiLitemRoot because the root
				// may be gone by the time it runs.
				_rewardSlot2.SetData(itemInfo.IconPathKey, item1Count, itemInfo.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else if (item2Code > 0)
			{
				strBuilder.Append("\n");

				_rewardSlot2.gameObject.SetActive(true);
				int item2Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
				ItemTableInfo itemInfo = new ItemTableInfo(item2Code);
				strBuilder.Append(itemInfo.ItemName);
				strBuilder.Append(item2Count);
				strBuilder.Append(str);

				_rewardSlot2.SetData(itemInfo.IconPathKey, item2Count, itemInfo.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else
			{
				// No second reward: slot 2 and its mark are hidden so that a reused row does not
				// keep them.
				_rewardSlot2.gameObject.SetActive(false);
				_imgGotReward2.gameObject.SetActive(false);
			}
		}
		else if (item1Code > 0)
		{
			_rewardSlot1.gameObject.SetActive(true);

			int item1Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
			ItemTableInfo itemInfo = new ItemTableInfo(item1Code);
			strBuilder.Append(itemInfo.ItemName);
			strBuilder.Append(item1Count);
			strBuilder.Append(str);

			_rewardSlot1.SetData(itemInfo.IconPathKey, item1Count, itemInfo.GradeInt, delegate (bool isSuccess)
			{
				if (isSuccess && _uiLitemRoot != null)
					_uiLitemRoot.RefreshClipedRect();
			});

			if (item2Code > 0)
			{
				strBuilder.Append("\n");

				_rewardSlot2.gameObject.SetActive(true);
				int item2Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
				ItemTableInfo itemInfo2 = new ItemTableInfo(item2Code);
				strBuilder.Append(itemInfo2.ItemName);
				strBuilder.Append(item2Count);
				strBuilder.Append(str);

				_rewardSlot2.SetData(itemInfo2.IconPathKey, item2Count, itemInfo2.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else
			{
				_rewardSlot2.gameObject.SetActive(false);
				_imgGotReward2.gameObject.SetActive(false);
			}
		}
		else
		{
			// No rewards at all: both slots and both marks are hidden and the reward text stays
			// empty.
			_rewardSlot1.gameObject.SetActive(false);
			_rewardSlot2.gameObject.SetActive(false);
			_imgGotReward1.gameObject.SetActive(false);
			_imgGotReward2.gameObject.SetActive(false);
		}

		_txtReward.Text = strBuilder.ToString();
		strBuilder.Length = 0;

		// The row's required point value both drives the reward check and is shown as the rank
		// text.
		int battlePoint = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "need_point");
		_rewardState = SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckBattlePointReward(battlePoint);
		SetFromRewardState();

		_txtRank.gameObject.SetActive(true);
		_txtRank.transform.localPosition = new Vector3(-270, 0, -10);
		_txtRank.SetColor(new Color(0,1,0.6392157f));
		_txtRank.SetCharacterSize(52f);
		_txtRank.Text = battlePoint.ToString();
	}
	#endregion

	#region 보상매칭 보상현황
	// 보상매칭 보상현황
	public void SetGotRewardState(bool isOnOff)
	{
		// Marks appear only over slots active in the hierarchy, so a hidden slot, or one under an
		// inactive parent, never gets a mark. Turning off always clears both marks.
		if (isOnOff)
		{
			if (_rewardSlot1.gameObject.activeInHierarchy)
				_imgGotReward1.gameObject.SetActive(true);

			if (_rewardSlot2.gameObject.activeInHierarchy)
				_imgGotReward2.gameObject.SetActive(true);
		}
		else
		{
			_imgGotReward1.gameObject.SetActive(false);
			_imgGotReward2.gameObject.SetActive(false);
		}
	}

	// 보상매칭 상태
	public void SetFromRewardState()
	{
		// NotYet and Enable both clear the marks. Only GotReward shows them, and any other value
		// leaves the marks unchanged.
		switch (_rewardState)
		{
			case AsyncPvpManager.RewardState.NotYet:
				SetGotRewardState(false);
				break;

			case AsyncPvpManager.RewardState.Enable:
				SetGotRewardState(false);
				break;

			case AsyncPvpManager.RewardState.GotReward:
				SetGotRewardState(true);
				break;
		}
	}
	#endregion

	#region 승급보상 세팅
	/// <summary>
	/// 승급보상 배틀 등급
	/// </summary>
	public void SetBattleGradeState()
	{
		_imgRank.gameObject.SetActive(false);
		_txtRank.gameObject.SetActive(false);

		_txtReward.gameObject.SetActive(true);
		_txtReward.transform.localPosition = new Vector3(-190, 20, -10);

		_btDescriptionBg.gameObject.SetActive(true);
		_txtDescription.gameObject.SetActive(true);
		_txtDescription.transform.localPosition = new Vector3(10, 0, -10);

		_imgBattleGrade.gameObject.SetActive(true);
		// A key above 0 loads the tier sprite at 100 by 100 and refreshes clipping once the load
		// finishes; otherwise the sprite is cleared.
		int imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "tier_img_key");

		if (imgKey > 0)
		{
			_uiRoot.ChangeSimpleSprite(_imgBattleGrade, imgKey, 100, 100, false, delegate (bool isSuccess)
			{
				_uiLitemRoot.RefreshClipedRect();
			}, false);
		}
		else
		{
			_uiRoot.ClearSimpleSprite(_imgBattleGrade);
		}

		// Template filled with an item name and a grouped count. For gems the name argument is
		// empty, so 1500 gems fill in as "" and "1,500".
		string str = LocalizationUtil.GetMent(920291053);
		StringBuilder strBuilder = new StringBuilder();
		int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "name_code");
		strBuilder.Append(LocalizationUtil.GetName(nameCode));

		// Counts the rewards shown, 0 to 2, which is later used to shrink the description
		// background.
		int rewardCount = 0;
		int gemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_gem");
		int item1Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_code");
		int item2Code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_code");
		if (gemCount > 0)
		{
			Constants.StringReplace replaceText = new Constants.StringReplace(str, new string[] { string.Empty, gemCount.ToString("N0") });
			strBuilder.Append(replaceText._NewText);
			rewardCount += 1;

			_rewardSlot1.gameObject.SetActive(true);

			if (item1Code > 0)
			{
				rewardCount += 1;
				_rewardSlot2.gameObject.SetActive(true);
				int item1Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
				ItemTableInfo itemInfo = new ItemTableInfo(item1Code);
				Constants.StringReplace replaceText2 = new Constants.StringReplace(str, new string[] { itemInfo.ItemName, item1Count.ToString("N0") });
				strBuilder.Append(replaceText2._NewText);
				_rewardSlot2.SetData(itemInfo.IconPathKey, item1Count, itemInfo.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else if (item2Code > 0)
			{
				rewardCount += 1;
				_rewardSlot2.gameObject.SetActive(true);
				int item2Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
				ItemTableInfo itemInfo = new ItemTableInfo(item2Code);
				Constants.StringReplace replaceText2 = new Constants.StringReplace(str, new string[] { itemInfo.ItemName, item2Count.ToString("N0") });
				strBuilder.Append(replaceText2._NewText);
				_rewardSlot2.SetData(itemInfo.IconPathKey, item2Count, itemInfo.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else
			{
				_rewardSlot2.gameObject.SetActive(false);
			}
		}
		else if (item1Code > 0)
		{
			rewardCount += 1;
			_rewardSlot1.gameObject.SetActive(true);

			int item1Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
			ItemTableInfo itemInfo = new ItemTableInfo(item1Code);
			Constants.StringReplace replaceText = new Constants.StringReplace(str, new string[] { itemInfo.ItemName, item1Count.ToString("N0") });
			strBuilder.Append(replaceText._NewText);

			_rewardSlot1.SetData(itemInfo.IconPathKey, item1Count, itemInfo.GradeInt, delegate (bool isSuccess)
			{
				if (isSuccess && _uiLitemRoot != null)
					_uiLitemRoot.RefreshClipedRect();
			});

			if (item2Code > 0)
			{
				rewardCount += 1;
				_rewardSlot2.gameObject.SetActive(true);

				int item2Count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
				ItemTableInfo itemInfo2 = new ItemTableInfo(item2Code);
				Constants.StringReplace replaceText2 = new Constants.StringReplace(str, new string[] { itemInfo2.ItemName, item2Count.ToString("N0") });
				strBuilder.Append(replaceText2._NewText);

				_rewardSlot2.SetData(itemInfo2.IconPathKey, item2Count, itemInfo2.GradeInt, delegate (bool isSuccess)
				{
					if (isSuccess && _uiLitemRoot != null)
						_uiLitemRoot.RefreshClipedRect();
				});
			}
			else
			{
				_rewardSlot2.gameObject.SetActive(false);
				_imgGotReward2.gameObject.SetActive(false);
			}
		}
		else
		{
			_rewardSlot1.gameObject.SetActive(false);
			_rewardSlot2.gameObject.SetActive(false);
			_imgGotReward1.gameObject.SetActive(false);
			_imgGotReward2.gameObject.SetActive(false);
		}

		_txtReward.Text = strBuilder.ToString();
		strBuilder.Length = 0;


		// Each reward icon takes 90 units from a 530 width. Two rewards give 350, one gives 440
		// and none gives 530.
		float newWidth = 530 - (rewardCount * 90);
		_btDescriptionBg.SetSize(newWidth, 32);
		_btDescriptionBg.UpdateUVs();

		// The description is the row's own ment placed between two fixed ments. Its text is sized
		// to the same width as the background.
		int ment = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "ment_code");

		strBuilder.Append(LocalizationUtil.GetMent(920291054));
		strBuilder.Append(LocalizationUtil.GetMent(ment));
		strBuilder.Append(LocalizationUtil.GetMent(920291055));
		_txtDescription.Text = strBuilder.ToString();
		GameUtil.AutoChangeSpriteText(_txtDescription, newWidth, 26f, 1f);
		strBuilder.Length = 0;

		// Grade rewards are checked by row code, whereas battle-point rewards are checked by
		// required points.
		_rewardState = SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckBattleGradeReward(_curTableCode);
		SetFromRewardState();
	}

	public void ResetBtnState()
	{
		// The reward slots are null-checked, but the got-reward marks are not, so they must have
		// been bound already.
		if (_rewardSlot1 != null)
			_rewardSlot1.gameObject.SetActive(false);

		if (_rewardSlot2 != null)
			_rewardSlot2.gameObject.SetActive(false);

		_imgGotReward1.gameObject.SetActive(false);
		_imgGotReward2.gameObject.SetActive(false);
	}
	#endregion
}
