/*
 * Shows the fishing HUD and the catch log. SetChild caches the child widgets and wires the
 * buttons. Setup fills the fixed texts, anchors the two corner containers and calls OpenUI, which
 * resets FishingManager's accumulated catch list, hides the log window and gauge, and reads the
 * maximum log count. The accumulated list is shared with FishingManager and read here like a
 * stack: ShowGetFish shows one entry, and "next" removes the last entry and shows the one before
 * it. Back input pauses fishing, while the back button runs CloseUI, which pauses, returns the
 * village to active mode and destroys the container.
 */
using UnityEngine;
using System;
using OBTARIX;

/// <summary>
/// 1.Phase 낚시 로그 화면
/// </summary>
public class UIFishingLog : UIContainerBase
{
	#region 변수	
	protected SpriteText		_txtAccumulate;
	protected UIButton			_btnNext;
	protected UIButton			_btnConfirm;
	protected SpriteText		_txtNext;
	protected SpriteText		_txtConfirm;

	protected BTButton			_btnBG;
	protected BTButton			_btnBG2;
	protected SpriteText		_txtFishName;
	protected SpriteText		_txtFishDesc;
	protected SimpleSprite		_imgGetItem;
	protected PackedSprite		_imgFish;
	protected SimpleSprite		_imgFishRod;
	protected SpriteText		_txtFishRod;
	protected SpriteText		_txtDurability;
	protected PackedSprite		_imgBait;
	protected SimpleSprite		_imgBaitImg;
	protected SpriteText		_txtBaitCount;
	protected SpriteText		_txtBaitText;
	protected Transform			_lowerRightContainer;

	protected UIProgressBar		_gaugeBar;
	protected PackedSprite		_iconFishingBar;
	/// <summary>
	/// Resting local position of the gauge icon, captured in SetChild. UpdateGaugeBar always
	/// offsets from this value and not from the icon's current position, so repeated updates do not
	/// add up.
	/// </summary>
	protected Vector3			_fishingBarOriPos;


	protected UIButton			_btnBack;
	protected SpriteText		_txtBack;
	protected Transform			_topLeftContainer;

	/// <summary>
	/// Code of the fish currently shown in the log window.
	/// </summary>
	protected int				_itemCode;
	#endregion

	#region 함수
	// 대표 정적 함수 처리 
	public static string GetDefaultName()
	{
		return "UIFishLog";
	}

	public static UIFishingLog Create()
	{
		// Setup reads fields that SetChild caches, so those widgets must already be found when it
		// runs here.
		UIFishingLog ret = Create<UIFishingLog>(GetDefaultName(), 0567916);
		ret.Setup();
		return (ret);
	}

	protected override void SetActivatedInputBack()
	{
		// Turns on back-input handling for this screen. OnInputBack then pauses fishing instead of
		// closing the screen.
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		SingletonGameObjectBase<FishingManager>.Instance.FishingPause();
	}

	/// <summary>
	/// 4.Phase 정적 UI 요소들 비활성화 처리
	/// </summary>
	protected override void SetChild()
	{
		// The base setup runs first. Each lookup below searches under a parent found just above
		// it, so _btnBG must be found before _btnBG2, and _btnNext before _txtNext.
		base.SetChild();

		_lowerRightContainer = UIContainerRoot.FindChildComponent<Transform>(transform, "_lowerRightContainer");

		// 구입하기 버튼에 대한 락차트 팝업
		_btnBG			= UIContainerRoot.FindChildComponent<BTButton>(_lowerRightContainer, "_btnBG");
		_btnBG2			= UIContainerRoot.FindChildComponent<BTButton>(_btnBG.transform, "_btnBG2");
		_txtFishName	= UIContainerRoot.FindChildComponent<SpriteText>(_btnBG2.transform, "_txtFishName");
		_txtFishDesc	= UIContainerRoot.FindChildComponent<SpriteText>(_btnBG2.transform, "_txtFishDesc");
		_imgGetItem		= UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBG2.transform, "_imgGetItem");		
		_txtAccumulate	= UIContainerRoot.FindChildComponent<SpriteText>(_btnBG.transform, "_txtAccumulate");
		// AddInputDelegate both finds the named button and registers the handler that is called on
		// its input events.
		_btnNext		= UIContainerRoot.AddInputDelegate<UIButton>(_btnBG.transform, "_btnLogNext", OnClickLogNext);
		_btnConfirm		= UIContainerRoot.AddInputDelegate<UIButton>(_btnBG.transform, "_btnConfirm", OnClickConfirm);
		_txtNext		= UIContainerRoot.FindChildComponent<SpriteText>(_btnNext.transform, "_txtNext");
		_txtConfirm		= UIContainerRoot.FindChildComponent<SpriteText>(_btnConfirm.transform, "_txtConfirm");

		// 미끼 이미지
		_imgBait		= UIContainerRoot.FindChildComponent<PackedSprite>(_lowerRightContainer, "_imgBait");
		_txtBaitCount	= UIContainerRoot.FindChildComponent<SpriteText>(_imgBait.transform, "_txtBaitCount");
		_txtBaitText	= UIContainerRoot.FindChildComponent<SpriteText>(_imgBait.transform, "_txtBaitText");
		_imgBaitImg		= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBait.transform, "_imgBaitImg");

		// 낚시대 이미지
		_imgFish		= UIContainerRoot.FindChildComponent<PackedSprite>(_lowerRightContainer, "_imgFish");
		_txtFishRod		= UIContainerRoot.FindChildComponent<SpriteText>(_imgFish.transform, "_txtFishRod");
		_txtDurability	= UIContainerRoot.FindChildComponent<SpriteText>(_imgFish.transform, "_txtDurability");
		_imgFishRod		= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgFish.transform, "_imgFishRod");


		_topLeftContainer	= UIContainerRoot.FindChildComponent<Transform>(transform, "_topLeftContainer");
		_btnBack			= UIContainerRoot.AddInputDelegate<UIButton>(_topLeftContainer, "_btnBack", OnClickBack);
		_txtBack			= UIContainerRoot.FindChildComponent<SpriteText>(_btnBack.transform, "_txtBack");

		// 상단 게이지바
		_gaugeBar			= UIContainerRoot.FindChildComponent<UIProgressBar>(_topLeftContainer.transform, "_gaugeBar");
		_iconFishingBar		= UIContainerRoot.FindChildComponent<PackedSprite>(_gaugeBar.transform, "_icon_fishing_bar");
		// Captured once, while the icon is still at its starting point.
		_fishingBarOriPos	= _iconFishingBar.transform.localPosition;
	}

	public void Setup()
	{
		// 낚시 비화성 보정 텍스츠 설정
		_txtAccumulate.Text = LocalizationUtil.GetMent(920277004);
		_txtNext.Text		= LocalizationUtil.GetMent(920277005);
		_txtConfirm.Text	= LocalizationUtil.GetMent(920277006);
		_txtBaitText.Text	= LocalizationUtil.FindName(100210017);

		UIContainerBase.SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Right);

		_txtBack.Text = LocalizationUtil.GetMent(920201001);
		UIContainerBase.SetAnchorPosition(_topLeftContainer, UIConstants.Anchor.Upper_Left);

		OpenUI();
	}

	private void OpenUI()
	{
		// 이전 낚시 리스트 클리어
		SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.Clear();

		// 낚시 로그 창 비활성화
		LogWindowOff();

		// 낚시 아이틈 Max 값
		SingletonGameObjectBase<FishingManager>.Instance._maxLogCount = Convert.ToInt32((float)SingletonGameObjectBase<DataTable>.Instance.GetData(800200003, "value"));

		// 낚시 게이지바 비활성화
		ShowGaugeBar(false);
	}
	#endregion


	/// <summary>
	/// 2.Phase 동적 UI 요소들 비활성화 처리
	/// </summary>
	public void CloseUI()
	{
		// Fishing is paused before the village is set back to active mode and this container is
		// destroyed.
		SingletonGameObjectBase<FishingManager>.Instance.FishingPause();		// #50002
		SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);	
		// 3.Phase 팝업 온/오프 여부 처리   <주의 - active값 꼭해주어야 됨 코루틴>
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	public void LogWindowOn()
	{
		_btnBG.transform.gameObject.SetActive(true);
		// Shows the window and plays the click action on it with a 0.9 scale.
		UIContainerRoot.PlayClickAction(_btnBG.transform, new Vector3(0.9f, 0.9f, 1));
	}

	public void LogWindowOff()
	{
		_btnBG.transform.gameObject.SetActive(false);
	}

	public void SetBaitAmount(int amount)
	{
		// 미끼 개수 갱신
		_txtBaitCount.Text = string.Format("{0} {1}", amount, LocalizationUtil.GetMent(920277002));

		// 아이템 획득 UI 처리
		UIContainerRoot.PlayClickAction(_imgBait.transform, new Vector3(0.9f, 0.9f, 1));

		// 미끼 이미지 교체
		int keyHash = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(100210017, "item_img_key");
		ChangeSimpleSprite(_imgBaitImg, keyHash, 56, 56, false, null, false);
	}

	public void UpdateGaugeBar(float percent)
	{
		// Values outside 0 to 1 are ignored, so the bar and the icon keep their last state.
		if (percent < 0f || percent > 1f) return;
		_gaugeBar.Value = percent;

		Vector3 pos		= _fishingBarOriPos;
		// The icon moves up to 288 units to the right of its resting x; for example, 0.5 moves it
		// 144 units.
		pos.x			= _fishingBarOriPos.x + (300f - 12f) * percent;
		_iconFishingBar.transform.localPosition = pos;
	}

	public void ShowGaugeBar(bool show = true)
	{
		// The bar and its icon are always shown or hidden together.
		_gaugeBar.transform.gameObject.SetActive(show);
		_iconFishingBar.transform.gameObject.SetActive(show);
	}

	public void SetFishRodBuff(int code, int durability)
	{
		// A code of zero or below returns early and leaves the rod panel as it was.
		if (code <= 0) return;
		_imgFish.transform.gameObject.SetActive(true);
		int keyHash = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "prefab_key");
		ChangeSimpleSprite(_imgFishRod, 4244, 56, 56, false, null, false);
		_txtFishRod.Text	= LocalizationUtil.FindName(code);
		_txtDurability.Text = string.Format("{0} : {1}", LocalizationUtil.GetMent(920277001), durability);
	}

	#region 낚시 로그
	public void ShowGetFish(FishingRewardData data)
	{
		// Kept in a field as the code of the fish now on screen.
		_itemCode			= data._fishCode;
		_txtFishName.Text	= ItemTableInfo.GetItemInfo(_itemCode).ItemName;
		int imgKey			= (int)(SingletonGameObjectBase<DataTable>.Instance.GetData(_itemCode, "fish_img_key"));
		ChangeSimpleSprite(_imgGetItem, imgKey, 64, 64, false, null, false);

		string nameKey		= LocalizationUtil.FindMent(_itemCode);
		
		// 누적 아이템 개수
		int count = SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.Count;

		// 아이템 명 설정
		string acquiredItemType = string.Empty;
		// A reward type with no case leaves the name empty, and the description still gets the
		// formatted count.
		switch (data._t)
		{
			case FishingManager.eREWARD_TYPE.STAMINA:	acquiredItemType = LocalizationUtil.GetName(902101010);	break;
			case FishingManager.eREWARD_TYPE.GEM:		acquiredItemType = LocalizationUtil.GetName(902101001);	break;
			case FishingManager.eREWARD_TYPE.GOLD:		acquiredItemType = LocalizationUtil.GetName(902101002);	break;
			case FishingManager.eREWARD_TYPE.HERO_COIN:	acquiredItemType = LocalizationUtil.GetName(902101003);	break;
			case FishingManager.eREWARD_TYPE.POWDER: acquiredItemType = LocalizationUtil.GetName(902101004); break;
			case FishingManager.eREWARD_TYPE.ITEM:		acquiredItemType = ItemTableInfo.GetItemInfo(data._code).ItemName;	break;
		}

		_txtFishDesc.Text = string.Format("{0} {1}", ItemTableInfo.GetItemInfo(_itemCode).Description, 
			GameUtil.InsertName(LocalizationUtil.GetMent(920277008), acquiredItemType, data._count.ToString()));

		// With one entry or none, the button shows the 920277007 text; with more entries it shows
		// the 920277005 text.
		if (count <= 1)
			_txtNext.Text = LocalizationUtil.GetMent(920277007);
		else
			_txtNext.Text = LocalizationUtil.GetMent(920277005);
	}
	#endregion

	#region 인풋 리스너 처리
	protected void OnClickLogNext(ref POINTER_INFO ptr)
	{
		// Both log buttons react to PRESS, while the popup handlers in this program react to TAP.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			int count = SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.Count;
			// Example: with 3 entries, index 2 is removed and index 1 is shown, and ShowGetFish
			// then sees 2 entries. With one entry or none, the list is cleared and the window is
			// hidden.
			if (count <= 1)
			{
				SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.Clear();
				_btnBG.transform.gameObject.SetActive(false);
			}

			else
			{
				UIContainerRoot.PlayClickAction(_btnBG.transform, new Vector3(0.9f, 0.9f, 1));
				SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.RemoveAt(count - 1);
				ShowGetFish(SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem[count - 2]);

				if (count <= 2)
					_txtNext.Text = LocalizationUtil.GetMent(920277007);
			}
		}
	}

	protected void OnClickConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// Other pointer targets are released before the click action plays. Then the shared
			// list is cleared and the window is hidden.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			SingletonGameObjectBase<FishingManager>.Instance._listAccumulatedItem.Clear();
			_btnBG.transform.gameObject.SetActive(false);
		}
	}

	protected void OnClickBack(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			// Leaves the screen completely through CloseUI instead of only hiding it.
			CloseUI();
		}
	}
	#endregion
}
