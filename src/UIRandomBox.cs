/*
 * Popup that opens a random box and shows the items it gave, one page per item. Setup checks the
 * box code and item array, fills the texts and starts PlayOpening, which plays the box animation
 * and waits for the timer or a tap on the front button before starting PlayOpened. PlayOpened
 * switches to the result view, calls the complete callback and, after a short delay, enables Retry
 * according to the price type. Next steps through the pages, and the last page swaps Next for
 * Retry and OK.
 */
using UnityEngine;
using System;
using System.Collections;


public class UIRandomBox : UIContainerBase
{
	/// <summary>
	/// The price type controls the retry button in PlayOpened: FREE and POST keep it disabled, GEM
	/// and GOLD enable it, and MILEAGE enables it only while mileage boxes remain. GEM also selects
	/// the discounted retry price and the discount badge.
	/// </summary>
	public enum PRICE_TYPE
	{
		NONE		= 0,
		GEM		= 1,
		GOLD		= 2,
		MILEAGE		= 3,
		FREE		= 4,
		POST		= 5
	}
	
	#region Const param

	/// <summary>
	/// Total opening wait in seconds, counted from the start of the animation, so it includes the
	/// sound delay.
	/// </summary>
	private const float OPENING_ANIM_TIME			= 1.5f;			//	열릴 때 애니메이션 길이
	/// <summary>
	/// Seconds after the result view appears before the retry button may be enabled.
	/// </summary>
	private const float RETRY_BUTTON_ENABLE_TIME	= 0.2f;			//	retry 버튼램버트 변화시간
	private const float OPENING_SOUND_START_TIME	= 0.2f;			//	랜덤박스 소리 시작하는 시간

	#endregion

	#region Opening
	private BTButton						_imgPopupBg;

	//	opening
	private Transform						_openingContainer;

	private Animation						_animationBox;

	private PackedSprite					_imgBoxNameBg;
	private SpriteText						_txtBoxName;

	private UIButton						_btnFront;

	#endregion

	#region Opened
	
	//	opened
	private Transform						_openedContainer;
	
	private PackedSprite					_imgFrameEffect;
	
	private PackedSprite					_imgGetGrade;
	private SpriteText						_txtGetGrade;
	
	private PackedSprite					_imgItemNameBg;
	private SpriteText						_txtItemName;
	
	private PackedSprite					_imgItemSlotBg;
	private PackedSprite					_imgItemSlot;
	private UIItem							_uiItem;
	
	private UIButton						_btnRetry;
	private SpriteText						_txtRetry;
	private PackedSprite					_imgGem;
	private PackedSprite					_imgDiscountBg;
	private SpriteText						_txtDiscount;

	private UIButton						_btnOK;
	private SpriteText						_txtOK;

	private UIButton						_btnNext;
	private SpriteText						_txtNext;
	
	#endregion

	#region Effect
	
	//	Effect
	private UIParticleController			_particleEffect;
	private UIParticleController			_particleFlareEffect;
	#endregion

	#region Private status

	/// <summary>
	/// Set only by a tap on the front button; the second opening loop checks it every frame and
	/// ends the wait early.
	/// </summary>
	private bool							_isOpeningAnimContinue;

	/// <summary>
	/// _currPage indexes _items, and _lastPage holds the item count, so the last page is _lastPage
	/// - 1.
	/// </summary>
	private int								_currPage;
	private int								_lastPage;
	private int								_boxCode;
	private TempItemInfo[]					_items;

	private PRICE_TYPE						_priceType;

	private Action							_completeCallback;
	private Action							_retryCallback;

	#endregion



	public static string GetDefaultName()			{ return "UIRandomBox"; }

	public UIRandomBox() { }

	public static UIRandomBox Create(int boxCode, TempItemInfo[] items, PRICE_TYPE priceType, System.Action completeCallback, System.Action retryCallback)
	{
		UIRandomBox ui = UIContainerBase.Create<UIRandomBox>(GetDefaultName(), 351166, false, null);
		ui.Setup(boxCode, items, priceType, completeCallback, retryCallback);

		return ui;
	}

	#region Override function
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		// Back input acts like whichever of Next or OK is visible; during the opening, when the
		// result view is inactive, it does nothing.
		if (_btnNext.gameObject.activeInHierarchy == true)
			OnClickNext();
		else if (_btnOK.gameObject.activeInHierarchy == true)
			OnClickOK();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgPopupBg = UIContainerRoot.FindChildComponent< BTButton >(transform, "_imgPopupBg");

		_openingContainer = UIContainerRoot.FindChildComponent< Transform >(_imgPopupBg.transform, "_openingContainer");
		_animationBox = UIContainerRoot.FindChildComponent< Animation >(_openingContainer, "_animationBox");
		_imgBoxNameBg = UIContainerRoot.FindChildComponent< PackedSprite >(_openingContainer, "_imgBoxNameBg");
		_txtBoxName = UIContainerRoot.FindChildComponent< SpriteText >(_imgBoxNameBg.transform, "_txtBoxName");
		_btnFront = UIContainerRoot.AddInputDelegate< UIButton >(_openingContainer, "_btnFront", OnClickFront);


		_openedContainer = UIContainerRoot.FindChildComponent< Transform >(_imgPopupBg.transform, "_openedContainer");
		_imgFrameEffect = UIContainerRoot.FindChildComponent< PackedSprite >(_openedContainer, "_imgFrameEffect");
		_imgGetGrade = UIContainerRoot.FindChildComponent< PackedSprite >(_imgFrameEffect.transform, "_imgGetGrade");
		_txtGetGrade = UIContainerRoot.FindChildComponent< SpriteText >(_imgGetGrade.transform, "_txtGetGrade");
		_imgItemNameBg = UIContainerRoot.FindChildComponent< PackedSprite >(_imgFrameEffect.transform, "_imgItemNameBg");
		_txtItemName = UIContainerRoot.FindChildComponent< SpriteText >(_imgItemNameBg.transform, "_txtItemName");
		_imgItemSlotBg = UIContainerRoot.FindChildComponent< PackedSprite >(_imgFrameEffect.transform, "_imgItemSlotBg");
		_imgItemSlot = UIContainerRoot.FindChildComponent< PackedSprite >(_imgItemSlotBg.transform, "_imgItemSlot");
		_btnRetry = UIContainerRoot.AddInputDelegate< UIButton >(_imgFrameEffect.transform, "_btnRetry", OnClickRetry);
		_txtRetry = UIContainerRoot.FindChildComponent< SpriteText >(_btnRetry.transform, "_txtRetry");
		_imgGem = UIContainerRoot.FindChildComponent< PackedSprite >(_btnRetry.transform, "_imgGem");
		_imgDiscountBg = UIContainerRoot.FindChildComponent< PackedSprite >(_btnRetry.transform, "_imgDiscountBg");
		_txtDiscount = UIContainerRoot.FindChildComponent< SpriteText >(_imgDiscountBg.transform, "_txtDiscount");
		_btnOK = UIContainerRoot.AddInputDelegate< UIButton >(_imgFrameEffect.transform, "_btnOK", OnClickOK);
		_txtOK = UIContainerRoot.FindChildComponent< SpriteText >(_btnOK.transform, "_txtOK");
		_btnNext = UIContainerRoot.AddInputDelegate< UIButton >(_imgFrameEffect.transform, "_btnNext", OnClickNext);
		_txtNext = UIContainerRoot.FindChildComponent< SpriteText >(_btnNext.transform, "_txtNext");

		_uiItem = UIItem.Create(_imgItemSlot.transform, Vector2.zero, 1.2f);
	}

	public void Setup(int boxCode, TempItemInfo[] items, PRICE_TYPE priceType, System.Action completeCallback, System.Action retryCallback)
	{
		// Each failed check logs and returns before Open, so the popup is never shown for bad
		// input.
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(boxCode) == false)
		{
			Debug.LogError("don't have code ! code : " + boxCode);
			return;
		}

		if (items == null)
		{
			Debug.LogError("items is null");
			return;
		}

		if (items.Length == 0)
		{
			Debug.LogError("items.Length is zero");
			return;
		}

		_currPage = 0;
		_lastPage = items.Length;
		_boxCode = boxCode;
		_items = items;
		_priceType = priceType;
		_completeCallback = completeCallback;
		_retryCallback = retryCallback;

		// The fields must be assigned first because SetItem and the text setters read them. All
		// buttons are enabled here, and PlayOpened later narrows the retry button.
		SetItem();
		SetText();
		SetBoxName();
		SetButtonEnableAll(true);
		SetActiveDiscount();
		StartCoroutine(PlayOpening());

		Open();
	}

	#endregion

	#region Play opening animation

	private IEnumerator PlayOpening()
	{
		// 변수 초기화
		_openingContainer.gameObject.SetActive(true);
		_openedContainer.gameObject.SetActive(false);

		DisplayEffect(true);
		DisplayFlareEffect(false);

		// 애니메이션 시작
		_animationBox.Play();

		float time = 0;

		// 사운드 시간까지 대기
		while (time < OPENING_SOUND_START_TIME)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// 사운드 재생
		PlayOpeningSound();

		// OPENING_ANIM_TIME 까지 대기
		while (time <= OPENING_ANIM_TIME)
		{
			if (_isOpeningAnimContinue == true)
				break;

			time += Time.deltaTime;
			yield return null;
		}

		// Starts PlayOpened as a separate coroutine, and this one ends.
		StartCoroutine(PlayOpened());
	}

	#endregion

	#region Play Opened Animation

	private IEnumerator PlayOpened()
	{
		_openingContainer.gameObject.SetActive(false);
		_openedContainer.gameObject.SetActive(true);

		// 콜백 호출
		if (_completeCallback != null)
			_completeCallback();

		SetOpenedButtonEnable();
		DisplayEffect(false);
		DisplayFlareEffect(true);
		PlayItemSound();
		// Retry stays disabled during the delay, whatever SetOpenedButtonEnable decided.
		_btnRetry.controlIsEnabled = false;

		float time = 0;

		// RETRY_BUTTON_ENABLE_TIME 까지 대기
		while (time < RETRY_BUTTON_ENABLE_TIME)
		{
			time += Time.deltaTime;
			yield return null;
		}

		switch (_priceType)
		{
			case PRICE_TYPE.FREE:
			case PRICE_TYPE.POST:
				_btnRetry.controlIsEnabled = false;
				break;

			case PRICE_TYPE.GEM:
			case PRICE_TYPE.GOLD:
				_btnRetry.controlIsEnabled = true;
				break;

			case PRICE_TYPE.MILEAGE:
				int index = SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxIndex(_boxCode);
				// The box's mileage index is looked up first, and retry is enabled only when that
				// index's count is above zero.
				_btnRetry.controlIsEnabled = (0 < SingletonBase<InGamePurchaseManager>.Instance.GetEquipMileageBoxCount(index));
				break;
		}
	}

	#endregion

	#region Set state UI function

	private void SetItem()
	{
		// Each guard logs and returns, leaving the previous item's name and grade on screen.
		if (_items.Length <= _currPage)
		{
			Debug.LogError("_items.Length <= _currPage");
			return;
		}

		if (_items[_currPage] == null)
		{
			Debug.LogError("_items[_currPage] is null");
			return;
		}

		TempItemInfo item = _items[_currPage];

		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(item._ItemCode) == false)
		{
			Debug.LogError("item._Code not has code. code : " + item._ItemCode);
			return;
		}

		ItemTableInfo itemTableInfo = new ItemTableInfo(item._ItemCode);
		SetItemName(itemTableInfo);
		SetGrade(itemTableInfo);
	}

	private void SetItemName(ItemTableInfo item)
	{
		_txtItemName.Text = item.ItemName;
	}

	private void SetGrade(ItemTableInfo item)
	{
		if (item == null)
		{
			Debug.LogError("item is null");
			return;
		}

		int grade = item.GradeInt;
		Color itemGradeColor = item.GradeColor(true);

		// The grade text code is the base plus the grade, e.g. grade 3 reads 920204003.
		string itemGrade = LocalizationUtil.GetMent(920204000 + grade);	
		string getMent = LocalizationUtil.GetMent(920241003);

		_txtGetGrade.Text = GameUtil.InsertName(getMent, itemGrade);
		_txtItemName.SetColor(itemGradeColor);
		_txtGetGrade.SetColor(itemGradeColor);
		_uiItem.SetData(item._ItemCode);
	}

	private void SetText()
	{
		_txtOK.Text = LocalizationUtil.GetMent(920241005);
		_txtNext.Text = LocalizationUtil.GetMent(920241006);
		_txtDiscount.Text = LocalizationUtil.GetMent(920241007);

		if (_priceType == PRICE_TYPE.GEM)
		{
			// When relay_discount is 1, the retry label shows the gem price cut by 10 percent and
			// rounded, e.g. 150 gives 135 and 200 gives 180. Otherwise it shows a localized label.
			int relay = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_boxCode, "relay_discount");

			if (relay == 1)
			{
				int priceGem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_boxCode, "price_gem");

				// 반올림
				priceGem = (int)System.Math.Round(priceGem * 0.9f);
				_txtRetry.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
				_txtRetry.Text = priceGem.ToString();
			}
			else
			{
				_txtRetry.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
				_txtRetry.Text = LocalizationUtil.GetMent(920241004);
			}
		}
		else
		{
			_txtRetry.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			_txtRetry.Text = LocalizationUtil.GetMent(920241004);
		}
	}

	private void SetBoxName()
	{
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_boxCode) == false)
		{
			Debug.LogError("boxCode not has code. code : " + _boxCode);
			return;
		}

		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_boxCode, "name_code") == false)
		{
			Debug.LogError("boxCode not has nameCode. code : " + _boxCode);
			return;
		}

		int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_boxCode, "name_code");

		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(nameCode, "title") == false)
		{
			Debug.LogError("boxCode not has name. code : " + _boxCode);
			return;
		}

		_txtBoxName.Text = LocalizationUtil.GetName(nameCode);
	}

	private void SetOpenedButtonEnable()
	{
		// Next is shown while pages remain; e.g. with 3 items, pages 0 and 1 show Next, and page 2
		// shows Retry and OK.
		bool isUsedRetryButton = (_currPage + 1 < _lastPage);

		_btnNext.gameObject.SetActive(isUsedRetryButton);
		_btnRetry.gameObject.SetActive(!isUsedRetryButton);
		_btnOK.gameObject.SetActive(!isUsedRetryButton);

		// Without a retry callback, the retry button is disabled at this point.
		if (_retryCallback == null)
			_btnRetry.controlIsEnabled = false;
	}

	private void SetButtonEnableAll(bool isEnable)
	{
		_btnFront.controlIsEnabled = isEnable;
		_btnNext.controlIsEnabled = isEnable;
		_btnOK.controlIsEnabled = isEnable;
		_btnRetry.controlIsEnabled = isEnable;
	}

	private void SetActiveDiscount()
	{
		if (_priceType == PRICE_TYPE.GEM)
		{
			// The discount badge and gem icon appear only for GEM boxes whose relay column is 1;
			// in every other case both are hidden.
			int relay = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_boxCode, "relay");

			if (relay == 1)
			{
				_imgDiscountBg.gameObject.SetActive(true);
				_imgGem.gameObject.SetActive(true);
				return;
			}
		}

		_imgDiscountBg.gameObject.SetActive(false);
		_imgGem.gameObject.SetActive(false);
	}

	private void SetNextPage()
	{
		_currPage++;
		SetItem();
		SetOpenedButtonEnable();
	}

	#endregion

	#region Play Sound

	private void PlayOpeningSound()
	{
		UIContainerRoot.PlayUISound( UIConstants.UISound.effect_randombox);
	}

	private void PlayItemSound()
	{
		// Grades above 3 play the legend sound, and grade 3 or below plays the normal sound.
		int itemGrade = ItemTableInfo.GetItemInfo(_items[_currPage]._ItemCode).GradeInt;

		if (3 < itemGrade)
		{
			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_legend);
		}
		else
		{
			UIContainerRoot.PlayUISound( UIConstants.UISound.effect_normal);
		}
	}

	#endregion

	#region Button click event

	private void OnClickRetry(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// Close comes first, then the buttons are disabled, then the retry callback runs.
			Close();
			SetButtonEnableAll(false);

			if (_retryCallback != null)
				_retryCallback();
		}
	}

	private void OnClickOK(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			OnClickOK();
		}
	}

	private void OnClickOK()
	{
		UIContainerRoot.PlayClickAction(_btnOK.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// A confirmation popup appears only while retry is visible and enabled and the discount
		// badge is showing. Confirming disables the buttons and closes, and the null cancel action
		// leaves this popup open.
		if (_btnRetry.gameObject.activeInHierarchy == true && _btnRetry.controlIsEnabled == true && _imgDiscountBg.gameObject.activeInHierarchy == true)
		{
			//	닫기시 재시도 한번 더
			SystemPopupInfo info = new SystemPopupInfo
				(
				 /*title*/ 920841003, 
					() => {
					SetButtonEnableAll(false);
					Close();
				},
					null,
					UISystemPopUp.ButtonTextCode.OK,
					UISystemPopUp.ButtonTextCode.Cancel
				 );
			
			UISystemPopUp.Show(info, false);	
		}
		else
		{
			SetButtonEnableAll(false);
			Close();
		}
	}

	private void OnClickNext(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			OnClickNext();
		}
	}

	private void OnClickNext()
	{
		UIContainerRoot.PlayClickAction(_btnNext.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// Advances to the next item without replaying the opening, then plays that item's grade
		// sound.
		SetNextPage();
		PlayItemSound();
	}

	private void OnClickFront(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_isOpeningAnimContinue = true;
		}
	}
	#endregion

	#region Display Effect

	private void DisplayEffect(bool isShow)
	{
		if (isShow)
		{
			// Each particle effect is created the first time it is shown and then only toggled. On
			// creation it is registered in _UnloadPathKeyParticle with its resource key.
			if (_particleEffect == null)
				CreateEffect();

			_particleEffect.gameObject.SetActive(true);
			_particleEffect.Play();
		}
		else
		{
			if (_particleEffect != null)
				_particleEffect.gameObject.SetActive(false);
		}
	}

	private void CreateEffect()
	{
		if (_particleEffect == null)
		{
			_particleEffect = UIContainerRoot.CreateChild< UIParticleController >(_imgPopupBg.transform, 567737, "UIRandomBoxEffect", new Vector3(0, 15, -10f));
			_UnloadPathKeyParticle.Add(_particleEffect, 567737);
			_particleEffect.transform.localScale = new Vector3(1, 1, 1);
			_particleEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

	private void DisplayFlareEffect(bool isShow)
	{
		if (isShow)
		{
			if (_particleFlareEffect == null)
				CreateFlareEffect();

			_particleFlareEffect.gameObject.SetActive(true);
			_particleFlareEffect.Play();
		}
		else
		{
			if (_particleFlareEffect != null)
				_particleFlareEffect.gameObject.SetActive(false);
		}
	}

	private void CreateFlareEffect()
	{
		if (_particleFlareEffect == null)
		{
			_particleFlareEffect = UIContainerRoot.CreateChild< UIParticleController >(_imgItemSlotBg.transform, 567738, "UIRandomBoxFlareEffect", new Vector3(0, 0, -10f));
			_UnloadPathKeyParticle.Add(_particleFlareEffect, 567738);
			_particleFlareEffect.transform.localScale = new Vector3(1, 1, 1);
			_particleFlareEffect.transform.localEulerAngles = new Vector3(0, -90, 0);
		}
	}

	#endregion
}
