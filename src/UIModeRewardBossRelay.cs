/*
 * Shows the rewards from a list of boss-relay pockets one page at a time: pocket art, title, item
 * icon, grade and amount. Setup stores the list and shows page 0, Next moves forward, and on the
 * last page OK runs the close callback and closes. Closing also destroys the container. A flare
 * particle is created once under the item slot when the popup opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIModeRewardBossRelay : UIContainerBase
{
	#region Variables
	private PackedSprite _imgFrameEffect;
	private PackedSprite _imgPocket;
	private PackedSprite _imgPocketLevel;
	private SpriteText _txtTitle;
	private PackedSprite _imgItemSlot;
	private PackedSprite _imgGrade;
	private SimpleSprite _imgItem;
	private SpriteText _txtAmount;
	private SpriteText _txtItemName;
	private UIButton _btnOK;
	private SpriteText _txtOK;
	private UIButton _btnNext;
	private SpriteText _txtNext;

	/// <summary>
	/// League of the hero when the children are bound; it decides which of the two pocket images is
	/// used.
	/// </summary>
	private LeagueType _leagueType;
	private int _currPage;
	/// <summary>
	/// Number of pages, equal to the pocket count; valid pages run from 0 to _lastPage − 1.
	/// </summary>
	private int _lastPage;
	private List<BossRelayPocket> _pockets;
	private System.Action _closeCallback;

	private UIParticleController _particleFlareEffect;
	#endregion

	public static string GetDefaultName()
	{
		return "UIModeRewardBossRelay";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// The back key follows whichever button is visible: Next while pages remain, OK on the last
	/// page.
	/// </summary>
	public override void OnInputBack()
	{
		if (_btnNext.gameObject.activeInHierarchy)
			OnClickNext();
		else if (_btnOK.gameObject.activeInHierarchy)
			OnClickOK();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		// Destroys the container on close, so a new Create call builds a fresh popup.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIModeRewardBossRelay Create(List<BossRelayPocket> pockets, System.Action closeCallback)
	{
		UIModeRewardBossRelay popup = UIContainerBase.Create<UIModeRewardBossRelay>(UIModeRewardBossRelay.GetDefaultName(), 351246, false, null);
		popup.Setup(pockets, closeCallback);

		return popup;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgFrameEffect = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgFrameEffect");

		// League decides which pouch art is shown; Junior and below use the junior art, the
		// other is hidden.
		_leagueType = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLeagueType();
		PackedSprite pocket = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrameEffect.transform, "_imgPocketBg");
		if (_leagueType <= LeagueType.Junior)
		{
			_imgPocket = UIContainerRoot.FindChildComponent<PackedSprite>(pocket.transform, "_imgPocketJunior");
			UIContainerRoot.FindChildComponent<PackedSprite>(pocket.transform, "_imgPocketVeteran").gameObject.SetActive(false);
		}
		else
		{
			_imgPocket = UIContainerRoot.FindChildComponent<PackedSprite>(pocket.transform, "_imgPocketVeteran");
			UIContainerRoot.FindChildComponent<PackedSprite>(pocket.transform, "_imgPocketJunior").gameObject.SetActive(false);
		}

		_imgPocketLevel = UIContainerRoot.FindChildComponent<PackedSprite>(_imgPocket.transform, "_imgPocketLevel");
		BTButton imgTitle = UIContainerRoot.FindChildComponent<BTButton>(_imgFrameEffect.transform, "_imgTitle");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(imgTitle.transform, "_txtTitle");
		_imgItemSlot = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrameEffect.transform, "_imgItemSlot");
		_imgGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_imgItemSlot.transform, "_imgGrade");
		_imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgGrade.transform, "_imgItem");
		_txtAmount = UIContainerRoot.FindChildComponent<SpriteText>(_imgItem.transform, "_txtAmount");
		PackedSprite imgItemNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrameEffect.transform, "_imgItemNameBg");
		_txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(imgItemNameBg.transform, "_txtItemName");
		_btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgFrameEffect.transform, "_btnOK", new EZInputDelegate(OnClickOK));
		_txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");
		_btnNext = UIContainerRoot.AddInputDelegate<UIButton>(_imgFrameEffect.transform, "_btnNext", new EZInputDelegate(OnClickNext));
		_txtNext = UIContainerRoot.FindChildComponent<SpriteText>(_btnNext.transform, "_txtNext");
	}

	public void Setup(List<BossRelayPocket> pockets, System.Action closeCallback)
	{
		if (pockets == null)
		{
			Debug.LogError("pockets is null");
			return;
		}

		_pockets = pockets;
		_closeCallback = closeCallback;

		_currPage = 0;
		// An empty list makes _lastPage 0, so SetPage(0) returns at once and no page content or
		// button state is set.
		_lastPage = pockets.Count;

		_txtOK.Text = LocalizationUtil.GetMent(920235404); // "확인"
		_txtNext.Text = LocalizationUtil.GetMent(920235405); // "다음"

		SetPage(_currPage);
		DisplayFlareEffect(true);
		Open();
	}

	/// <summary>
	/// Requests past the last page are ignored, so extra Next presses do nothing.
	/// </summary>
	private void SetPage(int page)
	{
		if (_lastPage <= page)
			return;

		_currPage = page;

		SetPocket();
		SetItem();
		SetButton();
	}

	private void SetPocket()
	{
		// Pocket level is 1-based; level 1 or more shows frame level − 1 plus a badge at _Index −
		// 1 (e.g. level 3, index 2 gives frames 2 and 1), while level 0 or less shows frame 0 and
		// hides the badge.
		int level = _pockets[_currPage]._Level - 1;
		if (level < 0)
		{
			_imgPocket.PlayAnim(0);
			_imgPocketLevel.gameObject.SetActive(false);
		}
		else
		{
			_imgPocket.PlayAnim(level);
			int index = _pockets[_currPage]._Index - 1;
			_imgPocketLevel.PlayAnim(index);
		}
		
		int nameID = _pockets[_currPage]._PocketCode;
		_txtTitle.Text = LocalizationUtil.FindName(nameID);
		UIContainerRoot.PlayClickAction(_imgPocket.transform);
	}

	private void SetItem()
	{
		if (_pockets[_currPage]._Item == null)
		{
			Debug.LogError("item is null");
			return;
		}

		// Grade frames are 0-based, so GradeInt − 1 is played below.
		ItemTableInfo info = new ItemTableInfo(_pockets[_currPage]._Item._ItemCode);
		if (info == null)
		{
			Debug.LogError("info is null");
			return;
		}

		_txtItemName.Text = info.ItemName;
        _imgGrade.PlayAnim(info.GradeInt - 1);
        _txtItemName.SetColor(info.GradeColor());
		_txtAmount.Text = _pockets[_currPage]._Item._Amount.ToString();

		int itemImageKey = UIConstants.UIConst.GetItemImagePathKey(info._ItemCode);
		// A key of zero or less logs and returns before the icon swap and the reveal sound.
		if (itemImageKey <= 0)
		{
			Debug.LogError("pathKey : " + itemImageKey);
			return;
		}
		ChangeSimpleSprite(_imgItem, itemImageKey, 83, 83, false);
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1.0f, false);
	}

	private void SetButton()
	{
		// The last page shows OK and every earlier page shows Next; e.g. with 3 pockets, pages 0
		// and 1 show Next and page 2 shows OK.
		if (_lastPage - 1 <= _currPage)
		{
			_btnOK.gameObject.SetActive(true);
			_btnNext.gameObject.SetActive(false);
		}
		else
		{
			_btnOK.gameObject.SetActive(false);
			_btnNext.gameObject.SetActive(true);
		}
	}

	private void OnClickOK(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickOK();
		}
	}

	private void OnClickNext(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickNext();
		}
	}

	private void OnClickOK()
	{
		UIContainerRoot.PlayClickAction(_btnOK.transform);
		UIContainerRoot.PlayUISound(global::UIConstants.UISound.button_basic, 1.0f, false);

		// The callback runs before Close, so it sees the popup still open.
		if (_closeCallback != null)
			_closeCallback();

		Close();
	}

	private void OnClickNext()
	{
		UIContainerRoot.PlayClickAction(_btnNext.transform);
		UIContainerRoot.PlayUISound(global::UIConstants.UISound.button_basic, 1.0f, false);

		SetPage(_currPage + 1);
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

	/// <summary>
	/// Creates the particle only once; it is registered with the same path key so it is unloaded
	/// along with the popup. Its depth is forced to 30 and it is turned −90° around Y.
	/// </summary>
	private void CreateFlareEffect()
	{
		if (_particleFlareEffect == null)
		{
			_particleFlareEffect = UIContainerRoot.CreateChild<UIParticleController>(_imgItemSlot.transform, 567734, "UIRuneComposeResultEffect", new Vector3(0, 0, 30.0f));
			_UnloadPathKeyParticle.Add(_particleFlareEffect, 567734);
			Vector3 pos = _particleFlareEffect.transform.localPosition;
			_particleFlareEffect.transform.localPosition = new Vector3(pos.x, pos.y, 30.0f);
			_particleFlareEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particleFlareEffect.transform.localEulerAngles = new Vector3(0, -90, 0);
		}
	}
}
