/*
 * Shows the result popup after a single shop purchase of an item or pet, or after a piece purchase
 * that shows a source next to its result. Create reuses a registered container or builds a new
 * one, and either way calls Setup. Setup stores the inputs, chooses which slots and title frame to
 * show, starts the slot-filling coroutine, sets up the rebuy button and opens the popup. Each
 * filled slot plays a rank-based sound and can receive the particle effect. The OK button and the
 * back key close and destroy the popup; rebuy checks the balance, sends a purchase request and
 * closes.
 */
using OBTARIX;
using HS.EZ.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIResultBuyOneItem : UIContainerBase 
{
	#region [UI 오브젝트 이름은 따로 분리하여 관리]
	
	protected PackedSprite _imgBg = null;
	protected BTButton _btnFrame = null;
	protected PackedSprite _imgTitle = null;
	protected UIButton _btnBg = null;

	protected Transform _rebuyableContainer = null;
	/// <summary>
	/// Slot roots are found as "_imgSlot0" to "_imgSlot2" in SetChild. Index 0 holds the single
	/// result, and indexes 1 and 2 hold the source and the result in piece mode.
	/// </summary>
	private Transform[] _imgSlotArr = new Transform[3];
	private static readonly float _SlotW = 200f;
	protected UIButton _btnOK = null;
	protected SpriteText _txtOK = null;

	protected UIButton _btnRebuy = null;
	protected SpriteText _txtRebuy = null;
	protected PackedSprite _imgCurrency = null;
	protected PackedSprite _imgArrow = null;

	protected SpriteText _txtHint = null;
	
	protected Transform _closeonlyContainer = null;
	protected UIButton _btnCloseOK = null;
	protected SpriteText _txtCloseOK = null;

	#endregion

	/// <summary>
	/// _tableCode picks rebuy eligibility and price and is sent with the rebuy request; _sourceCode
	/// is the data-table code of the source shown in slot 1 in piece mode.
	/// </summary>
	private int _tableCode;
	private int _sourceCode;

	private List<ItemBase> _Items;
	private List<PetInfo> _Pets;

	private bool _IsPiece = false;
	/// <summary>
	/// Derived in Setup rather than passed in: true whenever the item list is null or empty.
	/// </summary>
	private bool _IsPet = false;

	// 임시 캐릭터 UI 아이템
	private UIItem _uiItem = null;

	/// <summary>
	/// Checked and stopped, when non-null, before a new rank sound plays; this class only reads
	/// them.
	/// </summary>
	private OBTARIX.Audio _normalAudio = null;
	private OBTARIX.Audio _legendAudio = null;

	/// <summary>
	/// Once set, later CreateEffect calls add nothing. In piece mode the source slot gets the
	/// effect and the result slot does not.
	/// </summary>
	private UIParticleController _particle = null;

	public static string GetDefaultName()
	{
		return "UIResultBuyOneItem";
	}

	/// <summary>
	/// Both paths end in Setup, which also opens the popup, so callers get a shown container.
	/// Because an existing container is reused, at most one of these popups exists under the
	/// default name.
	/// </summary>
	public static UIResultBuyOneItem Create(int tableCode, int src_code, bool isPiece = false, List<ItemBase> items = null, List<PetInfo> pets = null)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var b = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyOneItem;
			b.Setup(tableCode, src_code, isPiece, items, pets);
			return b;
		}

		var uicontainer = UIContainerBase.Create<UIResultBuyOneItem>(GetDefaultName(), 351377);
		uicontainer.Setup(tableCode, src_code, isPiece, items, pets);
		
		return uicontainer;
	}
	/// <summary>
	/// 뒤로가기 키 사용 설정
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// 뒤로가기 Input
	/// </summary>
	public override void OnInputBack()
	{
		OnClickOK();
	}

	/// <summary>
	/// Besides the base close, the manager is asked to destroy the container registered under
	/// _name.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// _imgBg and _btnFrame must resolve first because the later lookups search beneath them. The
	/// OK buttons of both containers route to the same OnClickOK.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
		_btnFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");
		_imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_btnFrame.transform, "_imgTitle");
		_imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(_btnFrame.transform, "_imgArrow");

		_txtHint = UIContainerRoot.FindChildComponent<SpriteText>(_btnFrame.transform, "_txtHint");

		for(int i = 0 ; i < 3 ; i++)
		{
			_imgSlotArr[i] = UIContainerRoot.FindChildComponent<Transform>(_btnFrame.transform, "_imgSlot" + i);
		}

		// Rebuyable
		_rebuyableContainer = UIContainerRoot.FindChildComponent<Transform>(transform, "_imgBg/_rebuyableContainer");
		_btnOK = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_imgBg/_rebuyableContainer/_btnOK", OnClickOK);
		_txtOK = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_imgBg/_rebuyableContainer/_btnOK/_txtOK");

		_btnRebuy = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_imgBg/_rebuyableContainer/_btnRebuy", OnClickRebuy);
		_txtRebuy = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_imgBg/_rebuyableContainer/_btnRebuy/_txtRebuy");
		_imgCurrency = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg/_rebuyableContainer/_btnRebuy/_imgCurrency");

		// Close Only
		_closeonlyContainer = UIContainerRoot.FindChildComponent<Transform>(transform, "_imgBg/_closeonlyContainer");
		_btnCloseOK = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_imgBg/_closeonlyContainer/_btnOK", OnClickOK);
		_txtCloseOK = UIContainerRoot.FindChildComponent<SpriteText>(transform, "_imgBg/_closeonlyContainer/_btnOK/_txtOK");
	}

	/// <summary>
	/// Precondition: when items is null or empty, the result is treated as a pet and the coroutine
	/// reads _Pets[0], so pets needs at least one entry. Order matters: state and _IsPet are set
	/// before CreateRandomRune starts the coroutine that reads them.
	/// </summary>
	public void Setup(int tableCode, int src_code, bool isPiece = false, List<ItemBase> items = null, List<PetInfo> pets = null)
	{
		_Items = items;
		_Pets = pets;

		_IsPiece = isPiece;
		_sourceCode = src_code;
		_tableCode = tableCode;

		// Piece mode hides the single slot and shows the source and result pair with the hint and
		// arrow between them; otherwise it is the reverse.
		if(_IsPiece == true)
		{
			SetVisible(_imgSlotArr[0], false);
			SetVisible(_imgSlotArr[1], true);
			SetVisible(_imgSlotArr[2], true);
			SetVisible(_txtHint.transform, true);
			SetVisible(_imgArrow.transform, true);
		}
		else
		{
			SetVisible(_imgSlotArr[0], true);
			SetVisible(_imgSlotArr[1], false);
			SetVisible(_imgSlotArr[2], false);
			SetVisible(_txtHint.transform, false);
			SetVisible(_imgArrow.transform, false);
		}

		if(items == null || items.Count <= 0)
		{
			_IsPet = true;
		}
		else
		{
			_IsPet = false;
		}

		// Frame 0 is used only for a plain item result. For example, isPiece false with one item
		// gives frame 0, while isPiece false with items null makes _IsPet true and gives frame 1.
		if(_IsPet == false && _IsPiece == false)
		{
			_imgTitle.PlayAnim(0);
		}
		else
		{
			_imgTitle.PlayAnim(1);
		}

		CreateRandomRune();

		SetRebuyableButton();

		// UI가 정상적으로 열리지 않는다. Open()까지 처리한다.
		Open();

		UIContainerRoot.TransformEffect(transform, null);
	}

	/// <summary>
	/// 게임오브젝트 비활성화
	/// </summary>
	private void SetVisible(Transform go, bool isvisible)
	{
		if(go == null)
			return;
		
		go.gameObject.SetActive(isvisible);
	}

	/// <summary>
	/// The loading indicator is hidden right after the coroutine starts, so it does not wait for
	/// the delayed result slot in piece mode.
	/// </summary>
	private void CreateRandomRune()
	{
		gameObject.SetActive(false);
		UILoadingIndicator.Show(0f);
		gameObject.SetActive(true);

		_txtOK.Text = LocalizationUtil.GetMent(920266301);
		_txtCloseOK.Text = LocalizationUtil.GetMent(920266301);

		// The hint is cleared outside piece mode so text from an earlier Setup on a reused popup
		// does not remain.
		if(_IsPiece == false)
		{
			_txtHint.Text = string.Empty;
		}
		else
		{
			_txtHint.Text = LocalizationUtil.GetMent(_IsPet ? 920241102/*조각 소환하기*/ : 920241008 /*조각 강화하기*/);
		}

		SetItem();

		UILoadingIndicator.Hide();
	}

	/// <summary>
	/// Slot filling runs as a coroutine so that in piece mode the result can appear 0.2 seconds
	/// after the source.
	/// </summary>
	private void SetItem()
	{
		StopCoroutine("InsertSlots");
		StartCoroutine(InsertSlots());
	}

	/// <summary>
	/// The rebuyable container's OK button is hidden until every slot is filled, so it cannot be
	/// tapped between the source and the result. The close-only OK button is not hidden.
	/// </summary>
	IEnumerator InsertSlots()
	{
		Clear(false);

		// 버튼 비활성화
		_btnOK.gameObject.SetActive(false);

		if(_IsPiece == true)
		{
			if(_IsPet == true)
			{
				// Only the result pet is passed in, so the source pet is rebuilt from _sourceCode
				// with its start_grade from the data table.
				int p_grade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_sourceCode, "start_grade");
				PetInfo _src = new PetInfo(0, _sourceCode, 0, p_grade, 0, -1);

				InsertSlot(_imgSlotArr[1], _src, true);

				yield return new WaitForSeconds(0.2f);

				InsertSlot(_imgSlotArr[2], _Pets[0], false);
			}
			else
			{
				// The source item is rebuilt from _sourceCode with a count of 1.
				ItemBase _src = new ItemBase(_sourceCode, 1);

				InsertSlot(_imgSlotArr[1], _src, true);

				yield return new WaitForSeconds(0.2f);
				
				InsertSlot(_imgSlotArr[2], _Items[0], false);
			}
		}
		else
		{
			if(_IsPet == true)
			{
				InsertSlot(_imgSlotArr[0], _Pets[0], true);
			}
			else
			{
				InsertSlot(_imgSlotArr[0], _Items[0], true);
			}
		}

		// 버튼 활성화
		_btnOK.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ranks above 3 play the legend sound. For example, RankValue 4 plays the legend sound, while
	/// RankValue 3 or a null rank plays the normal sound.
	/// </summary>
	void PlayRuneSound(ItemBase item, bool isPlayNormalSound)
	{
		// 1~3 일반, 4~ 전설
		if(item._ItemTableInfo.GetRank != null && (int)item._ItemTableInfo.GetRank.RankValue > 3)
		{
			if(_legendAudio != null)
				SingletonGameObjectBase<SoundManager>.Instance.Stop(_legendAudio);

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
		}
		else
		{
			if(_normalAudio != null)
				SingletonGameObjectBase<SoundManager>.Instance.Stop(_normalAudio);

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
		}
	}

	/// <summary>
	/// Same threshold on _petRank: rank 5 plays the legend sound and rank 3 the normal one.
	/// </summary>
	void PlayRuneSound(PetInfo item, bool isPlayNormalSound)
	{
		// 1~3 일반, 4~ 전설
		if(item._petRank > 3)
		{
			if(_legendAudio != null)
				SingletonGameObjectBase<SoundManager>.Instance.Stop(_legendAudio);
			
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
		}
		else
		{
			if(_normalAudio != null)
				SingletonGameObjectBase<SoundManager>.Instance.Stop(_normalAudio);

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
		}
	}

	/// <summary>
	/// A null item returns before any sound or UI change. The pet-type icon is hidden for items.
	/// When the name's world x is not 0, its local x is moved to 0.
	/// </summary>
	private void InsertSlot(Transform _slotRoot, ItemBase _item, bool isPlayNormalSound)
	{
		if(_item == null)
			return;

		PlayRuneSound(_item, isPlayNormalSound);

		PackedSprite _imgGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgGrade");
		SpriteText _txtName =  UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtName");
		Transform _iconSlot = UIContainerRoot.FindChildComponent<Transform>(_slotRoot, "_icon_slot");

		PackedSprite _imgPetTypeIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgPetTypeIcon");
		if(_imgPetTypeIcon!= null)
		{
			_imgPetTypeIcon.gameObject.SetActive(false);

			//아이템 이름 강제 조정 (_imgPetIcon을 쓰지 않는 경우) 원래 _imgPetIcon 좌측에 이름이 있음
			if(_txtName.transform.position.x != 0 )
			{
				Vector3 _pos = _txtName.transform.localPosition;
				_pos.x = 0;
				_txtName.transform.localPosition = _pos;
			}
		}

		_txtName.Text = _item._ItemTableInfo.ItemName;

		UIItem _slot = UIItem.Create(_iconSlot, new Vector2(0.3f, 0.3f), 1.0f);
		_slot.SetData(_item);

		SpriteText _txtNum = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtNum");

		// The count text is cleared so no number from an earlier fill stays visible.
		if(_txtNum != null)
		{
			_txtNum.Text = string.Empty;
		}

		// Assigning transform.parent keeps the world position. Writing localPosition afterwards
		// gives the icon the same offset under _imgGrade as it had under _icon_slot, with z set to
		// -40.
		Vector3 item_pos = _slot.transform.localPosition;
		item_pos.z = -40f;
		_slot.transform.parent = _imgGrade.transform;
		_slot.transform.localPosition = item_pos;

		//이펙트 생성
		CreateEffect(_slot.transform, 20f);
	}

	/// <summary>
	/// Unlike the item version, this shows the pet-type icon, takes the name from the table's
	/// name_code, and uses icon scale 1.2 and effect z 74 where items use 1.0 and 20.
	/// </summary>
	private void InsertSlot(Transform _slotRoot, PetInfo _item, bool isPlayNormalSound)
	{
		if(_item == null)
			return;

		PlayRuneSound(_item, isPlayNormalSound);

		PackedSprite _imgGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgGrade");
		SpriteText _txtName =  UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtName");
		Transform _iconSlot = UIContainerRoot.FindChildComponent<Transform>(_slotRoot, "_icon_slot");
		SpriteText _txtNum = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtNum");

		PackedSprite _imgPetTypeIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgPetTypeIcon");

		if(_imgPetTypeIcon != null )
		{
			_imgPetTypeIcon.gameObject.SetActive(true);

			enumPetType _repreType = (enumPetType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_item._petCode, "pet_type");
			// Frames are zero-based against pet_type: a pet_type of 2 shows frame 1.
			_imgPetTypeIcon.SetFrame((int)_repreType - 1);
		}

		if(_txtNum != null)
		{
			_txtNum.Text = string.Empty;
		}

		int textMentCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_item._petCode, "name_code");
		_txtName.Text = LocalizationUtil.GetName(textMentCode);

		UIPetIcon _slot = UIPetIcon.Create(_iconSlot, new Vector2(0.3f, 0.3f), 1.2f);
		// The third argument is true when the pet is not summoned; the fourth passes its piece
		// count.
		_slot.SetData(_item, false, (_item.IsPetSummon == false) , _item._petPieceCount);

		Vector3 item_pos = _slot.transform.localPosition;
		item_pos.z = -40f;
		_slot.transform.parent = _imgGrade.transform;
		_slot.transform.localPosition = item_pos;

		// 이펙트 강화
		CreateEffect(_slot.transform, 74f);
	}

	/// <summary>
	/// _Items is emptied only when true is passed. InsertSlots passes false, so the result lists
	/// stay intact for the slots.
	/// </summary>
	private void Clear(bool clearResultList)
	{
		if(clearResultList == true)
			_Items.Clear();
	}

	private void DisableRebuy()
	{
		_rebuyableContainer.gameObject.SetActive(false);
		_closeonlyContainer.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only the listed table codes keep rebuy. If the price lookup then returns an unhandled
	/// currency, the popup falls back to the close-only container.
	/// </summary>
	private void SetRebuyableButton()
	{
		switch(_tableCode)
		{
		case 250510001: // Rune1, [Gold-x]
		case 250510101:	// Rune1, [Gem-x]
		case 250510201:	// Rune1, [RedTicket-x]
		case 250610001: // Rune2, [Gold-x]
		case 250610101: // Rune2, [Gem-x]
			break;
		default:
			DisableRebuy();
			return;
		}

		UICashShopSlotBase.PriceType priceType = UICashShopSlotBase.PriceType.None;
		float price = 0f;
		UICashShopSlotBase.GetPriceInfo(_tableCode, ref priceType, ref price);

		switch(priceType)
		{
		case UICashShopSlotBase.PriceType.Gem:
			_imgCurrency.PlayAnim("Gem");
			break;
		case UICashShopSlotBase.PriceType.Gold:
			_imgCurrency.PlayAnim("Gold");
			break;
		case UICashShopSlotBase.PriceType.Red_Ticket:
			_imgCurrency.PlayAnim("RedTicket");
			break;
		default:
			DisableRebuy();
			return;
		}

		// The price is truncated for display, so 150.7 shows as "150".
		_txtRebuy.Text = ((int)price).ToString();
	}



	/// <summary>
	/// 터치
	/// </summary>
	protected void OnClickOK(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			OnClickOK();
		}
	}

	/// <summary>
	/// Shared by both OK buttons and the back key. The click animation always targets _btnOK's
	/// transform.
	/// </summary>
	private void OnClickOK()
	{
		UIContainerRoot.PlayClickAction(_btnOK.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		Close();
	}

	/// <summary>
	/// The price is re-read here rather than cached, and the balance is compared with the truncated
	/// price. For example, 99 gems against a price of 100 shows the not-enough popup and keeps this
	/// popup open.
	/// </summary>
	private void OnClickRebuy(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(_btnRebuy.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			UICashShopSlotBase.PriceType priceType = UICashShopSlotBase.PriceType.None;
			float price = 0f;
			UICashShopSlotBase.GetPriceInfo(_tableCode, ref priceType, ref price);
			
			switch(priceType)
			{
			case UICashShopSlotBase.PriceType.Gem:
				if(GameInfo.Instance._userInfo._Gem._Value < (int)price)
				{
					UISystemPopUp.ShowNotEnoughGem();
					return;
				}
				break;
			case UICashShopSlotBase.PriceType.Gold:
				if(CharacterManager.Instance._Hero._Info._Gold._Value < (int)price)
				{
					UISystemPopUp.ShowNotEnoughGold();
					return;
				}
				break;
			case UICashShopSlotBase.PriceType.Red_Ticket:
				if(CharacterManager.Instance._Hero._Info._RedTicket._Value < (int)price)
				{
					UISystemFadeOutPopUp.Confirm(920841005);
					return;
				}
				break;
			default:
				Debug.LogError("UIResultBuyOneItem.OnClickRebuy -> Unknown CurrencyType");
				return;
			}
			
			// Close runs right after the request is sent, without waiting for the reply. On
			// success the callback calls BuyCashItem only if the cash shop container is found.
			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode, 0, 0, 1, delegate(bool isSuccess)
			                                                       {
				if(isSuccess)
				{
					var shop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
					
					if(shop != null)
					{
						shop.BuyCashItem();
					}
				}
			});
			Close();
		}
	}

	/// <summary>
	/// The effect is parented under the given icon at the given local z, turned -90 degrees around
	/// y, and started once.
	/// </summary>
	private void CreateEffect(Transform tr, float position_z)
	{
		if(_particle == null)
		{
			_particle = UIContainerRoot.CreateChild<UIParticleController>(tr, 567734, "UIRuneComposeResultEffect", new Vector3(0, 0, position_z));
			_particle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);

			// Reading renderer.material gives this renderer its own material instance, so changing
			// the render queue leaves the shared material untouched.
			_particle.transform.FindChild("particle_flash_combine").renderer.material.renderQueue = 30000;
			
			_particle.gameObject.SetActive(true);
			_particle.Play();
		}
	}
}
