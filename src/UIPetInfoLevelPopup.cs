/*
 * A popup for choosing how many experience items to feed a pet, with a preview of the resulting
 * level and experience bar, that sends the chosen count as a level-up request. Create builds the
 * container and calls Setup, which stores the pet and item state, fills the fixed texts and calls
 * SetItemCount. Setup relies on the child references that SetChild looks up. Each plus or minus
 * button changes _useItemCount and calls SetItemCount again, which re-enables the buttons and
 * redraws the preview through SetExpProgressValue. Confirm passes the pet, item and count to
 * PetManager and then closes the popup.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using Holoville.HOTween;
using ExtensionMethod;

public class UIPetInfoLevelPopup : UIContainerBase
{
	private SpriteText _txtTitle;
	private SpriteText _txtUsingTip;
	private UIButton _btnClose;

	private SpriteText _txtUseTitle;
	private SpriteText _txtUseValue;

	private PackedSprite _imgExpItem;
	private UIButton _btnItemPlus;
	private UIButton _btnItemMinus;
	private UIButton _btnItemPlus10;
	private UIButton _btnItemMinus10;

	private SpriteText _txtLevel;
	private UIProgressBar _imgProgressCurValue;
	private UIProgressBar _imgProgressNextValue;

	private UIButton _btnConfirm;
	private UIButton _btnCancel;

	private int _curPetCode;
	private int _curPetExp;
	private int _curPetLv;
	private int _itemCode;
	private int _itemCount;
	/// <summary>
	/// Number of items picked so far. It starts at zero and is only changed by the four count
	/// buttons.
	/// </summary>
	private int _useItemCount;
	private int _useItemValue;

	public static UIPetInfoLevelPopup Create(int itemCode, int itemCount, int petCode, int petExp)
	{
		UIPetInfoLevelPopup ui = Create<UIPetInfoLevelPopup>(GetDefaultName(), 351274, false, null);
		ui.Setup(itemCode, itemCount, petCode, petExp);

		return ui;
	}

	public static string GetDefaultName()
	{
		// unawake gameobject search를 위해 Create함수에서 이름을 하드코딩함. 이름 변경 시 수정할 것.
		string name = "UIPetInfoLevelPopup";
		return name;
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
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// Acts only on TAP_UP. DetargetAllExcept clears every other pointer target before the popup
	/// closes.
	/// </summary>
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		// The click animation always plays on the close button, even when Cancel or the back input
		// triggered the close.
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Title
		Transform trPopup = UIContainerRoot.FindChildComponent<Transform>(transform, "_bgPopup");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(trPopup, "_txtTitle");
		_txtUsingTip = UIContainerRoot.FindChildComponent<SpriteText>(trPopup, "_txtUsingTip");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(trPopup, "_btnClose", OnClickClose);

		Transform trFrame = UIContainerRoot.FindChildComponent<Transform>(trPopup, "_bgFrame");

		// Use Count
		Transform trBgItemCountText = UIContainerRoot.FindChildComponent<Transform>(trFrame, "_bgUseCount");
		_txtUseTitle = UIContainerRoot.FindChildComponent<SpriteText>(trBgItemCountText, "_txtUseTitle");
		_txtUseValue = UIContainerRoot.FindChildComponent<SpriteText>(trBgItemCountText, "_txtUseCount");

		// Level
		Transform trBgItem = UIContainerRoot.FindChildComponent<Transform>(trFrame, "_bgExpItem");
		_imgExpItem = UIContainerRoot.FindChildComponent<PackedSprite>(trBgItem, "_imgExpItem");
		_btnItemPlus = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnItemPlus", OnClickItemPlus);
		_btnItemMinus = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnItemMinus", OnClickItemMinus);
		_btnItemPlus10 = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnItemPlus10", OnClickItemPlus10);
		_btnItemMinus10 = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnItemMinus10", OnClickItemMinus10);

		// Exp Progress Bar
		_txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(trFrame, "_txtLevel");
		Transform trBgExp = UIContainerRoot.FindChildComponent<Transform>(trFrame, "_imgExpProgressBg");
		_imgProgressCurValue = UIContainerRoot.FindChildComponent<UIProgressBar>(trBgExp, "_imgProgressCurExp");
		_imgProgressNextValue = UIContainerRoot.FindChildComponent<UIProgressBar>(trBgExp, "_imgProgressNextExp");

		// Button
		_btnConfirm = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnConfirm", OnClickConfirm);
		_btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(trFrame, "_btnCancel", OnClickClose);
		// Confirm starts disabled. SetItemCount enables it once at least one item is picked.
		_btnConfirm.controlIsEnabled = false;
	}

	public void Setup(int itemCode, int itemCount, int petCode, int petExp)
	{
		_curPetCode = petCode;
		_curPetExp = petExp;
		// The starting level is kept so SetExpProgressValue can tell whether the preview has
		// crossed into a new level.
		_curPetLv = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(_curPetExp);
		_itemCode = itemCode;
		_itemCount = itemCount;

		StringBuilder sb = new StringBuilder();

		_txtTitle.Text = LocalizationUtil.GetMent(920222501);
		_txtUsingTip.Text = LocalizationUtil.GetMent(920222502);

		_txtUseTitle.Text = LocalizationUtil.GetMent(920222503);
		_txtLevel.Text = sb.Concat(LocalizationUtil.GetMent(920250011), SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(petExp));

		_btnConfirm.spriteText.Text = LocalizationUtil.GetMent(920800001);
		_btnCancel.spriteText.Text = LocalizationUtil.GetMent(920800002);

		// The sprite frame is the item code's offset from 100250001.
		_imgExpItem.SetFrame(itemCode - 100250001);

		SetItemCount();

		Open();
	}

	private void SetItemCount()
	{
		// Experience one item grants. The table value is cast through float and then to int.
		int useValueForOneItem = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_itemCode, "use_value");
		// Entry 0 checks adding one item and entry 1 checks adding ten. An entry is true when the
		// pet's level after that step stays at or below the hero's normal level. For example, with
		// use_value 100, pet exp 950 and two items picked, the +1 check tests 950 + 100 × 3 = 1250
		// exp.
		bool[] arrOverLv = { true, true };

		for (int i = 0; i < 2; ++i)
		{
			int nextUseItemCount = _useItemCount + ((i == 0) ? 1 : 10);
			int petExpAfterUseItem = _curPetExp + useValueForOneItem * nextUseItemCount;
			int petLvAfterUseItem = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(petExpAfterUseItem);
			arrOverLv[i] = (SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel >= petLvAfterUseItem);
		}
		
		_txtUseValue.Text = _useItemCount + "/" + _itemCount;

		// The minus buttons are disabled whenever a step would take the count below zero.
		_btnItemMinus.controlIsEnabled = (_useItemCount > 0);
		_btnItemMinus10.controlIsEnabled = (_useItemCount >= 10);
		_btnItemPlus.controlIsEnabled = _useItemCount < _itemCount && arrOverLv[0];
		// +10 is allowed only if ten more items still fit. With 15 owned and 5 picked, 5 <= 15 −
		// 10, so it is enabled and can reach exactly 15.
		_btnItemPlus10.controlIsEnabled = _useItemCount <= _itemCount - 10 && arrOverLv[1];

		// The preview adds the experience of all picked items to the pet's current experience.
		SetExpProgressValue(useValueForOneItem * _useItemCount);

		_btnConfirm.controlIsEnabled = (_useItemCount > 0);
	}

	void SetExpProgressValue(int addExp=0)
	{
		StringBuilder sb = new StringBuilder();

		int petExpAfterUseItem = _curPetExp + addExp;
		int nextPetLv = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(petExpAfterUseItem);
		int curExpWithNextLv = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(petExpAfterUseItem);
		int maxExpUpToNextLv = SingletonGameObjectBase<PetManager>.Instance.GetPetExpForNextLevelFromExp(petExpAfterUseItem);
		int curLvCurExp = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(_curPetExp);

		// The current-exp bar shows the pet's existing progress only while the preview stays in
		// the same level. Once the preview reaches a higher level, that bar drops to 0 and only
		// the next-exp bar shows progress. Both bars are divided by the experience needed in the
		// resulting level.
		_imgProgressCurValue.Value = (_curPetLv == nextPetLv) ? ((float)curLvCurExp / (float)maxExpUpToNextLv) : 0.0f;
		_imgProgressNextValue.Value = (float)curExpWithNextLv / (float)maxExpUpToNextLv;

		_imgProgressCurValue.spriteText.Text = sb.Concat(curExpWithNextLv, "/", maxExpUpToNextLv);
		// Shows the level the pet would reach with the picked items.
		_txtLevel.Text = sb.Concat(LocalizationUtil.GetMent(920250011), nextPetLv);
	}

	private void OnClickItemPlus(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			// The handler adds without a bounds check. The limits come from the button enablement
			// set in SetItemCount.
			_useItemCount++;
			SetItemCount();
		}
	}

	private void OnClickItemMinus(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			_useItemCount--;
			SetItemCount();
		}
	}
	
	private void OnClickItemPlus10(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			_useItemCount += 10;
			SetItemCount();
		}
	}

	private void OnClickItemMinus10(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			_useItemCount -= 10;
			SetItemCount();
		}
	}

	private void OnClickConfirm(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			// The request is sent and the popup closes at once, without waiting for any reply.
			SingletonGameObjectBase<PetManager>.Instance.RequestPetLevelUp(_curPetCode, _itemCode, _useItemCount);
			OnClickClose();
		}
	}
}
