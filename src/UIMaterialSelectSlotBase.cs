/*
 * Drives one pooled slot in a material selection list, showing a material's icon, name colour,
 * effect text, owned count and a register or gem purchase button. InsetrItem stores the material
 * code, enables the pooled child and draws the icon. SetChildObject binds the child's widgets by
 * name and hides both buttons. Initialize and Refresh then pick the visible button from the hero's
 * stock and the last two digits of the code.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class UIMaterialSelectSlotBase : UILItemChildContainerBase
{
	protected UIMaterialSelectSlot _uiRoot = null;

	protected UIButton _btnSlotBg = null;

	// UI 구매 버튼
	protected UIButton _btnPurchase = null;
	protected SpriteText _txtPrice = null;
    protected PackedSprite _imgPrice = null;

	// UI 등록 버튼
	protected UIButton _btnRegister = null;
	protected SpriteText _txtRegister = null;

	// UI 횟수정보 컨테이너
	protected SpriteText _txtMaterialCount = null;

	// UI 재료명 컨테이너
	protected SpriteText _txtMaterialName = null;
	private Transform _slotItem = null;
	private UIItem _uiItem = null;

	// UI 재료효과 컨테이너
	protected PackedSprite _imgEffectBg = null;
	protected SpriteText _txtMaterialEffect = null;

	/// <summary>
	/// Item table code of the material. Initialize does nothing while it is zero or negative, and
	/// the code modulo 100 gives the material type.
	/// </summary>
	public int _materialCode = 0;

	/// <summary>
	/// Gem price handed to the buy dialog. SetBtnState resets it to zero and sets it only for an
	/// unowned type 2 material.
	/// </summary>
	protected int _price = 0;

	public UIMaterialSelectSlotBase( string name , UILItemRoot itemRoot, Vector3 position )
		: base( name , itemRoot, position ) {
	}

	protected override void DetachChildObject() {

		// Looks up the component if it is not cached, so the child can go back to the pool under
		// the same type-name key that GetChildResource reads.
		if( _uiRoot == null ) {
			_uiRoot = _child.GetComponent<UIMaterialSelectSlot>();
		}

		if( _uiRoot != null ) {
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab( typeof( UIMaterialSelectSlot ).ToString(), _uiRoot );
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey() {
		return UIMaterialSelectSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource() {
		UIMaterialSelectSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource( typeof( UIMaterialSelectSlot ).ToString() ) as UIMaterialSelectSlot;

		if( resource == null ) {
			return null;
		}

		return resource.gameObject;
	}

	protected override void SetChildObject() {
		if( _child == null ) {
			return;
		}

		_uiRoot = _child.GetComponent<UIMaterialSelectSlot>();

		// Every later lookup is relative to this background button, so the prefab must keep the
		// purchase, register, text and item anchor nodes under it.
		_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>( _child.transform, "_btnSlotBg" );

		// UI 구매 버튼
		_btnPurchase = UIContainerRoot.FindChildComponent<UIButton>( _btnSlotBg.transform, "_btnPurchase" );
		_btnPurchase.SetInputDelegate( OnClickPurchase );
		_txtPrice = UIContainerRoot.FindChildComponent<SpriteText>( _btnPurchase.transform, "_txtPrice" );
        _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnPurchase.transform, "_imgPrice");

		// UI 등록 버튼
		_btnRegister = UIContainerRoot.FindChildComponent<UIButton>( _btnSlotBg.transform, "_btnRegister" );
		_btnRegister.SetInputDelegate( OnClickRegister );
		_txtRegister = UIContainerRoot.FindChildComponent<SpriteText>( _btnRegister.transform, "_txtRegister" );

		// UI 횟수정보 컨테이너
		_txtMaterialCount = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform, "_txtMaterialCount" );

		// UI 재료명 컨테이너
		_txtMaterialName = UIContainerRoot.FindChildComponent<SpriteText>( _btnSlotBg.transform, "_txtMaterialName" );
		_slotItem = UIContainerRoot.FindChildComponent<Transform>( _btnSlotBg.transform, "_slotItem" );
		
		// UI 재료효과 컨테이너
		_imgEffectBg = UIContainerRoot.FindChildComponent<PackedSprite>( _btnSlotBg.transform, "_imgEffectBg" );
		_txtMaterialEffect = UIContainerRoot.FindChildComponent<SpriteText>( _imgEffectBg.transform, "_txtMaterialEffect" );

		// Both buttons start hidden, because SetBtnState only ever switches buttons on.
		ResetBtnState();
	}
	
	protected override void Initialize() {
		// A code of zero or less means no material has been inserted yet, so button and text setup
		// is skipped.
		if( _materialCode <= 0 )
			return;

		// 구매/등록 버튼 활성화 처리
		SetBtnState();
	}
	
	public void InsetrItem( int materialCode ) {
		_materialCode = materialCode;
		
		_isInit = true;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();

		if ( _uiItem == null )
		{
			// The icon widget is created once under _slotItem and reused on later inserts; only
			// its data is replaced.
			_uiItem = UIItem.Create( _slotItem, Vector2.zero, 1f );
		}

		// 아이템 이미지
		_uiItem.SetData(ItemTableInfo.GetItemInfo(_materialCode).IconPathKey, 0, ItemTableInfo.GetItemInfo(_materialCode).GradeInt, null);
	}
	
	// 버튼 활성화/비활성화 설정
	public void SetBtnState() {
		if( _child == null )
			return;

		ItemTableInfo itemTableData = new ItemTableInfo(_materialCode);
		
		int itemAmount = 0;
		// The last two digits pick the material type. For example, code 123402 gives 123402 % 100
		// = 2.
		int materialType = _materialCode % 100;
		_price = 0;

		ItemBase findItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _materialCode);
		if (findItem != null)
			itemAmount = findItem._Amount;
		
		// 기본 재료는 따로 적용
		if (itemAmount > 0)
		{
			_btnRegister.gameObject.SetActive(true);
			_btnRegister.controlIsEnabled = true;
			_txtRegister.Text = LocalizationUtil.GetMent(920244106);
		}
		else
		{
			// With no stock, types 1 and 3 show a greyed-out register button, and type 2 offers a
			// gem purchase at the table price. Any other type shows neither button.
			switch (materialType)
			{
			case 1:
			case 3:
				_btnRegister.gameObject.SetActive(true);
				_btnRegister.controlIsEnabled = false;
				_txtRegister.Text = LocalizationUtil.GetMent(920244106);
				break;
			case 2:
				_btnPurchase.gameObject.SetActive(true);
				_txtPrice.Text = itemTableData.PriceGem.ToString("N0");
				_price = itemTableData.PriceGem;
				break;
			default:
				break;
			}
		}

		// 횟수정보
		string msg = LocalizationUtil.GetMent(920244105);
		// The owned count fills the localized message's placeholder with thousands grouping, for
		// example 1500 becomes "1,500" under a comma-grouping culture.
		List<string> parms = new List<string>() { itemAmount.ToString("N0") };
		Constants.StringReplace resultText = new Constants.StringReplace(msg, parms.ToArray());
		_txtMaterialCount.Text = resultText._NewText;

		// 재료명
		float colorScale = 1f/255f;
		Color color =  new Color();
		switch (materialType)
		{
		case 1:
			color = new Color(255*colorScale,255*colorScale,255*colorScale);
			break;
		case 2:
			color = new Color(93*colorScale,254*colorScale,0*colorScale);
			break;
		case 3:
			color = new Color(254*colorScale,218*colorScale,44*colorScale);
			break;
		}
		_txtMaterialName.SetColor(color);
		_txtMaterialName.Text = itemTableData.ItemName;

		// 재료효과
		_txtMaterialEffect.Text = LocalizationUtil.GetMent(920244101 + materialType);
	}

	// 버튼 초기화
	public void ResetBtnState() {
		if( _child == null )
			return;

		_btnRegister.gameObject.SetActive(false);
		_btnPurchase.gameObject.SetActive(false);
	}

	public override void Refresh() {
		// Hiding first is required because SetBtnState never switches a button off. Without it, a
		// type 2 material bought since the last refresh would keep its purchase button beside the
		// newly enabled register button.
		ResetBtnState();
		SetBtnState();
	}

	protected void OnClickPurchase( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			CharacterInventory inventory = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
			// Only materials whose code maps to the Normal category can be bought here; any other
			// category returns silently.
			InventoryCategory category = InventoryInfo.GetTypeByIndex( _materialCode );
			if( category != InventoryCategory.Normal )
				return;

			InventoryInfo info = inventory.GetInvenInfo( category );
			if( info == null )
				return;

			// 슬롯이 없는 경우
			if( inventory.GetRemainItemSlotCount( category ) <= 0 )
			{
				// 다음 슬롯이 있는지 여부에 따라 분기문 구현.
				if( info._HasNextInven )
				{
					// 슬롯 구매 시스템팝업
					UISystemPopUp.Show( new SystemPopupInfo( 920854102, () => {
																				// Confirming closes this selection screen and the
																				// character screen, then opens the character screen
																				// afresh with its bag on the Normal tab.
																				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIMaterialSelect.GetDefaultName() );
																				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UICharacterState.GetDefaultName() );

																				UICharacterState uiRoot = UICharacterState.Create( UICharacterState.LeftState.None, InventoryCategory.Equip );
																				if( uiRoot._uiBag != null )
																				{
																					uiRoot._uiBag.ChangeTab( InventoryCategory.Normal, false );		// 가방 - 소모품
																				}
																			} ) );
				}
				else
				{
				// 슬롯이 꽉찼음.
				UISystemFadeOutPopUp.Confirm( 920854103 );
				}
			}
			else// 슬롯이 있는 경우
			{
				// With free bag space, the gem count dialog opens at the stored _price, and its
				// callback buys the chosen count of this material.
				UICount.BuyCashItem(UICount.PriceType.Gem, _price,
				                    ( int count) => {

					SingletonBase<ItemManager>.Instance.BuyItem( _materialCode, count, ( bool isObj ) => {} );
				});
			}			
		}
	}

	protected void OnClickRegister( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
		}
	}
}
