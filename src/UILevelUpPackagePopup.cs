/*
 * Offers a gem package for the hero's normal level band, priced at half its table price. Create
 * returns null below level 10 or when InGamePurchaseManager's buyable flag is off, and it turns
 * that flag back on at every multiple of 10. Setup picks the data-table box whose level range
 * holds the hero's level, computes the halved price, fills in the texts and opens. Closing asks
 * for confirmation first. Buying asks for confirmation, checks the gem balance against the halved
 * price and sends a purchase request; on success it clears the flag, shows a result popup and
 * closes.
 */
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILevelUpPackagePopup : UIContainerBase
{
	private BTButton _imgPopupBg;//background
	private SpriteText _txtTitle;
	private UIButton _btnClose;
	private UIButton _btnBuy;
	private SpriteText _txtSrcGem;
	private SpriteText _txtDestGem;

	private int _code;
	private int _minLevel;
	private int _maxLevel;
	private int _srcGem;
	private int _destGem;
	private bool _isShowClosePopup;

	public static string GetDefaultName()
	{
		return "UILevelUpPackagePopup";
	}

	public static UILevelUpPackagePopup Create()
	{
		int level =
			CharacterManager.Instance._Hero._Info.GetLevel(LevelType.Normal);
		// 레벨업 패키지 나올 수 있는 최소 레벨 10
		if (10 > level)
		{
			return null;
		}

		// Level 20 turns the flag on again, while level 23 leaves it as it was, so a purchase made
		// at 23 keeps the popup away until level 30.
		if (0 == (level % 10))
		{
			// 10레벨 단위만 구매 기회 갱신
			SingletonBase<InGamePurchaseManager>.Instance.SetBuyableLevelUpPackage(true);	
		}
		// Callers must handle null here, the same as for the low-level return above.
		if (false == SingletonBase<InGamePurchaseManager>.Instance.IsBuyableLevelUpPackage)
		{
			return null;
		}

		UILevelUpPackagePopup ui =
			Create<UILevelUpPackagePopup>(
				GetDefaultName(),
				351243,
				false);
		ui.Setup();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgPopupBg =
			UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgPopupBg");
		_txtTitle =
			UIContainerRoot.FindChildComponent<SpriteText>(_imgPopupBg.transform, "_txtTitle");
		_btnClose =
			UIContainerRoot.AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);
		_btnBuy =
			UIContainerRoot.AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnBuy", OnClickBuy);
		_txtSrcGem =
			UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtSrcGem");
		_txtDestGem =
			UIContainerRoot.FindChildComponent<SpriteText>(_btnBuy.transform, "_txtDestGem");
	}

	public void Setup()
	{
		// The order matters: SetGem reads the _code found by SetBoxCode, and SetText uses the
		// level range and gem values set by the first two calls.
		SetBoxCode();
		SetGem();
		SetText();

		Open();
	}

	private void SetBoxCode()
	{
		int level = 
			CharacterManager.Instance._Hero._Info.GetLevel(LevelType.Normal);
		List<int> codes = new List<int>();
		// Collects consecutive codes from this base until the table lacks one, then takes the
		// first whose [min, max] level range contains the hero's level; with ranges 10–19 and
		// 20–29, level 25 picks the second.
		int code = 140510101;
		while (true)
		{
			if (false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
			{
				break;
			}

			codes.Add(code);
			++code;
		}

		for (int i = 0; i < codes.Count; ++i)
		{
			int minLevel =
				(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "need_min_cha_level");
			int maxLevel =
				(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "need_max_cha_level");
			if ((minLevel <= level) && (level <= maxLevel))
			{
				_code = codes[i];
				_minLevel = minLevel;
				_maxLevel = maxLevel;
				return;
			}
		}

		// When nothing matches, _code and the range keep their previous values, which are 0 on a
		// fresh instance.
		Debug.LogError("box find failed");
	}

	private void SetGem()
	{
		_srcGem =
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "price_gem");
		// Math.Round rounds halves to the even integer, so a price of 301 gives 150.5 and then
		// 150, while 303 gives 151.5 and then 152.
		_destGem = (int)System.Math.Round(_srcGem * 0.5f);
	}

	private void SetText()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920212001);
		_txtTitle.Text =
			GameUtil.InsertName(_txtTitle.Text, new string[] { _minLevel.ToString(), _maxLevel.ToString()});
		_txtSrcGem.Text = _srcGem.ToString();
		_txtDestGem.Text = _destGem.ToString();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

		// The flag stops repeated taps from stacking confirmation popups. The first callback
		// closes through ManualClose, and the second clears the flag so the confirmation can
		// appear again.
		if (false == _isShowClosePopup)
		{
			_isShowClosePopup = true;
			SystemPopupInfo info =
				new SystemPopupInfo(
					920812002,
					ManualClose,
					delegate()
					{
						_isShowClosePopup = false;
					},
					UISystemPopUp.ButtonTextCode.OK,
					UISystemPopUp.ButtonTextCode.Cancel);
			UISystemPopUp.Show(info);
		}
	}

	private void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

			SystemPopupInfo info =
				new SystemPopupInfo(
					920812004,
					delegate()
					{
						// The balance is checked against the halved price; if it is short, a
						// notice with an empty action is shown and no request is sent.
						if (GameInfo.Instance._userInfo._Gem._Value < _destGem)
						{
							SystemPopupInfo popup =
								new SystemPopupInfo(
									920801002,
									delegate()
									{
									},
									null,
									UISystemPopUp.ButtonTextCode.OK,
									UISystemPopUp.ButtonTextCode.Cancel);
							UISystemPopUp.Show(popup);

							return;
						}

						ProtocolManager.Instance.purchaseProtocol.RequestPurchaseItem(
							_code, 
							delegate(bool isSuccess)
							{
								if (true == isSuccess)
								{
									// Clearing the flag makes Create return null until the level
									// next reaches a multiple of 10.
									SingletonBase<InGamePurchaseManager>.Instance.SetBuyableLevelUpPackage(false);

									SystemPopupInfo result =
										new SystemPopupInfo(
											920812001,
											ManualClose,
											UISystemPopUp.ButtonTextCode.OK);
									UISystemPopUp.Show(result);

									Close();
								}
							});

						// The buy button is disabled as soon as the request is sent, whatever its
						// outcome, so further taps cannot send another request.
						_btnBuy.controlIsEnabled = false;
					},
					null,
					UISystemPopUp.ButtonTextCode.OK,
					UISystemPopUp.ButtonTextCode.Cancel);
			UISystemPopUp.Show(info);
		}
	}

	/// <summary>
	/// Reached from the close confirmation and from the purchase result popup; after closing, it
	/// also asks the game to show the review prompt.
	/// </summary>
	private void ManualClose()
	{
		Close();
		GameInfo.Instance.ShowAskReviewPopup();
	}
}
