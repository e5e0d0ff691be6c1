/*
 * Runs the character screen: equipment and potion slots, a stat panel, level, name and gear score
 * labels, and a 3D hero preview that can be rotated, all shown beside a bag window and, at times,
 * a storage window. The static Create builds the container and hands it to Setup. On the first
 * call, Setup fills every panel, opens the window and spawns the preview. Later calls only switch
 * the bag tab and the left state. Refresh re-reads hero data into every panel, or waits for
 * OnEnable if the object is inactive. SavePlayerInfo stores combat stats so that ShowPlayerInfo
 * can animate each stat that changed, one after another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICharacterState : UIContainerBase
{
	protected PackedSprite _imgCharacterBg;
	protected PackedSprite _imgAvatarBg;
	protected UIButton _btnRotation;
	protected PackedSprite _imgGsBg;
	protected SpriteText _txtGs;
	protected PackedSprite _imgNameBg;
	protected SpriteText _txtName;
	protected GameObject _heroModel;
	protected HeroActorPreviewModel _heroActorUIModel;
	protected Camera _heroCamera;
	protected PackedSprite _imgDetailBg;
	protected SpriteText _txtCharacterDetail;
	protected SpriteText _txtVipGrade;
	protected UIButton _btnVip;
	protected SpriteText _txtVip;
	protected SpriteText _txtDetailStatus;
	protected SpriteText _txtDetailStatusValue;
	protected SpriteText _txtClass;
	protected SpriteText _txtClassValue;
	protected UIButton _btnPetInfo;
	protected SpriteText _txtPetInfo;
	protected UIButton _btnRuneInfo;
	protected SpriteText _txtRuneInfo;

	/// <summary>
	/// Wired with SetInputDelegate, while the other buttons use AddInputDelegate; its badge is
	/// handled by SetNBadgeSkill.
	/// </summary>
	private UIButton _btnSkillInfo;
	
#region ITEM
	
	private UIButton _btnCostume;
	
	/// <summary>
	/// The order of the values matters: SetChild builds one slot per value up to Count, so a slot's
	/// index in _uiEquip equals its enum value. Weapon through Medal (0 to 9) hold gear, and
	/// HpPotion and MpPotion (10 and 11) hold potions.
	/// </summary>
	public enum CharacterEquip
	{
		Weapon,
		SubWeapon,
		Head,
		Armor,
		Glove,
		Shoes,
		Ring,
		EarRing,
		Necklace,
		Medal,
		HpPotion,
		MpPotion,
		Count
	}
	
	/// <summary>
	/// Holds one UIItem per CharacterEquip value, indexed by that value and sized by Count.
	/// </summary>
	private UIItem[] _uiEquip;
	
#endregion
	
#region EQUIP_BOARD
	
	protected PackedSprite _imgEquipLeft;
	protected PackedSprite _imgEquipPotion;
	protected PackedSprite _imgEquipRight;

#endregion

	protected int _evolveCount = 3;
	/// <summary>
	/// Holds the last gear score written by SetHs. It starts at -1 so the first real score is
	/// written.
	/// </summary>
	protected int _curHS = -1;

	/// <summary>
	/// Set when Refresh runs while the object is inactive, so that OnEnable runs the refresh later.
	/// </summary>
	private bool _isRefresh;

	/// <summary>
	/// True when the first level value has reached the threshold read in Setup. SetLevelNameTxt
	/// then adds the second level in brackets.
	/// </summary>
	private bool _isParagon;

	public enum LeftState
	{
		None,
		ShowStorage,
		HideStorage,
		Hide
	}

	/// <summary>
	/// Only SetLeftState writes this. SetSelectSlot and Refresh read it to decide whether storage
	/// takes part.
	/// </summary>
	public LeftState _curState = LeftState.None;

	public UIBag _uiBag;
	public UIStorage _uiStorage;

	public ItemBase _curItem;

	public UIParticleController _imgSelect;

	protected Camera _uiCamera;
	protected UICommonBase _uiTitle;
	private UIScrollListEx _scrStatus;

	/// <summary>
	/// Command attached to each slot's left-button press. It keeps the owning window and the slot
	/// index and forwards both to SelectItem.
	/// </summary>
	class CmdEquipSelectItem : CommandPattern
	{
		int _idx;
		UICharacterState _wnd;

		public CmdEquipSelectItem(UICharacterState wnd, int idx)
		{
			_idx = idx;
			_wnd = wnd;
		}

		public override void execute()
		{
			if (_wnd != null)
				_wnd.SelectItem(_idx);
		}
	}

	public static string GetDefaultName()
	{
		return "UICharacterState";
	}

	/// <summary>
	/// Opens the screen with no item preselected; the empty serial makes Setup build the bag by
	/// tab.
	/// </summary>
	public static UICharacterState Create(LeftState curLeftState = LeftState.None, InventoryCategory tabState = InventoryCategory.Equip)
	{
		return Create(curLeftState, string.Empty ,tabState);
	}

	/// <summary>
	/// Opens the screen on a given item serial. The bag is then built from that serial instead of
	/// the tab.
	/// </summary>
	public static UICharacterState Create(string itemSerial)
	{
		return Create(LeftState.None, itemSerial);
	}

    /// <summary>
    /// Shared path for both public overloads: it creates the container from the prefab key, then
    /// runs Setup with the given options.
    /// </summary>
    protected static UICharacterState Create(LeftState curLeftState = LeftState.None, string itemSerial = "", InventoryCategory tabState = InventoryCategory.Equip)
	{
		UICharacterState retVal = UIContainerBase.Create<UICharacterState>(GetDefaultName(), 351067);
		retVal.Setup(curLeftState, itemSerial, tabState);

		return retVal;
	}
	
	
	protected override void OpenProccess()
	{
	}

	/// <summary>
	/// Teardown order: close the bag and title bar, refresh the world map container, destroy the
	/// preview actor and its root object, and last remove this container by name.
	/// </summary>
	protected override void CloseProccess()
	{
		if (_uiBag != null)
		{
			_uiBag.Close();
		}
		
		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}
		
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIWorldmap.GetDefaultName());
		
		if( _heroActorUIModel != null )
		{
			_heroActorUIModel.Destroy();
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_heroModel);
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

    /// <summary>
    /// Finds every child widget by name and hooks up the button handlers. Setup assumes all of
    /// these fields have been filled.
    /// </summary>
    protected override void SetChild()
    {
		base.SetChild();

		_imgCharacterBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgCharacterBg");
		_btnCostume = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnCostume", OnClickCostume);
		_btnCostume.transform.FindChild("_imgTextBg/_txt").GetComponent<SpriteText>().Text = LocalizationUtil.GetMent(920238007);
		
		_imgAvatarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgAvatarBg");
		_btnRotation = UIContainerRoot.AddInputDelegate<UIButton>(_imgAvatarBg.transform, "_btnRotation", OnClickRotation);

		_imgGsBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgGsBg");
		_txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgGsBg.transform, "_txtGs");

		_imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgNameBg");
		_txtName= UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

		_imgDetailBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgDetailBg");
		_txtCharacterDetail = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtCharacterDetail");
		_txtVipGrade = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtVipGrade");
		_btnVip = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnVip", OnClickVip);
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_btnVip.transform, "_txtVip");

		_btnPetInfo = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnPetInfo", OnClickPetInfo);
		_txtPetInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnPetInfo.transform, "_txtPetInfo");
		_btnRuneInfo = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnRuneInfo", OnClickRuneInfo);
		_txtRuneInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnRuneInfo.transform, "_txtRuneInfo");

		_btnSkillInfo = UIContainerRoot.SetInputDelegate<UIButton>(_imgDetailBg.transform, "_btnSkillInfo", OnClickSkillInfo);

		_txtDetailStatus = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtDetailStatus");
		_txtClassValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtClassValue");
		_txtDetailStatusValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtDetailStatusValue");
		_txtClass = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtClass");

		_imgEquipLeft = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipLeft");
		_imgEquipPotion = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipPotion");
		_imgEquipRight = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipRight");

		// The builder is reused for each slot name and cleared by setting Length to 0 at the end
		// of each pass.
		System.Text.StringBuilder strBuiler = new System.Text.StringBuilder();

		_uiEquip = new UIItem[(int)CharacterEquip.Count];

		for (int i = 0; i < (int)CharacterEquip.Count; i++)
		{
			// Adding the enum value appends its name, so the loop looks up "_slotWeapon",
			// "_slotHpPotion" and so on.
			strBuiler.Append("_slot");
			strBuiler.Append((CharacterEquip)i);
			Transform target = UIContainerRoot.FindChildComponent<Transform>(_imgCharacterBg.transform, strBuiler.ToString());

			// Each slot is created at zero offset and scale 0.9. Because of the command below,
			// pressing it calls SelectItem with its own index.
			_uiEquip[i] = UIItem.Create(target.transform, Vector2.zero, 0.9f);
			_uiEquip[i].SetCmdLBtnDown(new CmdEquipSelectItem(this, i));

			strBuiler.Length = 0;
		}

		_scrStatus = UIContainerRoot.FindChildComponent<UIScrollListEx>(_imgDetailBg.transform, "_scrStatus");

		// The orthographic size and far plane of this camera are set in Setup.
		_uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
	}

	/// <summary>
	/// When the window is already open, this only switches the bag tab and the left state;
	/// itemSerial is ignored in that case. Otherwise it builds the title bar and bag, fills the
	/// panels, opens the window and creates the preview, in that order.
	/// </summary>
	public void Setup(LeftState curLeftState, string itemSerial, InventoryCategory tabState)
	{
		if (_isOpened)
		{
			if (_uiBag != null)
			{
				_uiBag.ChangeTab(tabState);
			}

			SetLeftState(curLeftState);
		}
		else
		{
			// The title bar is created only once; its close callback is CheckClose.
			if (_uiTitle == null)
			{
				_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICharacterState,
											   UIConstants.Property.Gold,
											   UIConstants.Property.Gem,
											   UIConstants.Property.HeroCoin,
											   UIConstants.Property.Stamina,
											   CheckClose);
			}
			
			// The title and both background sprites are moved to the same named layer.
			_uiTitle.SetLayer("UICONCOM2");

			int tempLayer = LayerMask.NameToLayer("UICONCOM2");

			if( _imgCharacterBg != null )
				_imgCharacterBg.gameObject.layer = tempLayer;
			if( _imgAvatarBg != null )
				_imgAvatarBg.gameObject.layer = tempLayer;

			SetHs();
			
			// A non-empty serial builds the bag around that item. An empty one builds it on the
			// requested tab.
			if(itemSerial != string.Empty)
			{
				_uiBag = UIBag.Create(transform, UIBag.BagState.UICharacterState, itemSerial);
				
			}
			else
			{
				_uiBag = UIBag.Create(transform, UIBag.BagState.UICharacterState, tabState);
				
			}
			// The first callback stores the storage window and switches to ShowStorage. The second
			// switches to HideStorage. SetSelectSlot and Refresh rely on this pairing.
			_uiBag.AttachStorageAction(
			(storage) =>
			{
				_uiStorage = storage;
				SetLeftState(UICharacterState.LeftState.ShowStorage);
			},
			() =>
			{
				SetLeftState(UICharacterState.LeftState.HideStorage);
			});
			

			// The paragon threshold is read as text from localization data and converted, so a
			// value that is not numeric throws here.
			int paragonLevel = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
			_isParagon = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= paragonLevel;
			SetLevelNameTxt();
			// 팻 정보
			_txtPetInfo.Text = LocalizationUtil.GetMent(920248217);

			// 룬 정보
			_txtRuneInfo.Text = LocalizationUtil.GetMent(920248218);

			// Puts a lock overlay on the rune and pet buttons when their content is still
			// level-locked. SetNBadgeRune checks the same lock and skips its badge.
			bool isLock = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.ManageRune);
			if (isLock)
			{
				UIImgContentsLock.Create(_btnRuneInfo.transform, UIImgContentsLock.LockType.UIBag, 800204006);
			}

			bool isPetLock = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.PetWindow);
			if (isPetLock)
			{
				UIImgContentsLock.Create(_btnPetInfo.transform, UIImgContentsLock.LockType.UIBag, 800204024);
			}

			SetCharacterStatus();
			SetCharacterEquip();
			SetCharacterPotion();
			SetLeftState(curLeftState);

			// An orthographic size of half the screen height makes one world unit equal one screen
			// pixel. For example, a screen 720 pixels high gives a size of 360.
			_uiCamera.orthographicSize = (float)SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
			_uiCamera.farClipPlane = 11000.0f;

			// The window is opened after its panels are filled and before the preview is spawned.
			Open();

			RefreshNBadge();

			SetPreviewModel();
		}
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		CheckClose();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	protected void Update()
	{
	}

	/// <summary>
	/// Updates the new-item badges on the skill, pet and rune buttons.
	/// </summary>
	private void RefreshNBadge()
	{
		SetNBadgeSkill();
		SetNBadgePet();
		SetNBadgeRune();
	}

	/// <summary>
	/// A badge shows on an equipped item when its level is below the hero's normal level. If the
	/// level check does not show it, the item's evolution check is used. An item that is not
	/// equipment is left as it is.
	/// </summary>
	private void SetNBadgeEquip(UIItem item)
	{
		if (item == null)
		{
			return;
		}

		EquipmentItem equipmentItem = item._item as EquipmentItem;
		if (equipmentItem == null)
		{
			return;
		}

		int equipLevel = equipmentItem._Level;
		int playerLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		// For example, a level 40 item on a level 45 hero shows the badge without checking
		// evolution.
		bool isBadge = equipLevel < playerLevel;
		
		if (isBadge == false)
		{
			isBadge = SingletonBase<ItemManager>.Instance._EvolveEquipController.IsEvolutionAble(equipmentItem);
		}
		item.SetNewBadge(isBadge);
	}

	/// <summary>
	/// The three alert conditions are tried in turn, and the first true one stops the search.
	/// </summary>
	private void SetNBadgeSkill()
	{
		bool isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewSkillLearnAble);

		if (!isBadge)
		{
			isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillEvolution);
		}

		if (!isBadge)
		{
			isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.SkillLevelupAble);
		}

		// The badge is looked up by its child name. With no badge found and none needed, nothing
		// happens. An existing badge is disabled when not needed. When one is needed, a badge is
		// created at a fixed offset on the button.
		UIImgNewBadge badge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_btnSkillInfo.transform, "UIImgNewbadge");
		if (badge == null && isBadge == false)
			return;

		if (isBadge == false)
		{
			badge.Enable(isBadge);
			return;
		}

		badge = UIImgNewBadge.Create(_btnSkillInfo.transform,new Vector3(-50f, 25f, -10f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
	}
	/// <summary>
	/// Same badge pattern as SetNBadgeSkill, using the three pet alert conditions.
	/// </summary>
	private void SetNBadgePet()
	{
		bool isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.NewPetBuyable);

		if( !isBadge )
		{
			isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.PetEvolution);
		}

		if( !isBadge )
		{
			isBadge = SingletonGameObjectBase<AlertManager>.Instance.SetNewCondition(Constants.AlertType.PetLevelupAble);
		}

		UIImgNewBadge badge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_btnPetInfo.transform, "UIImgNewbadge");
		if( badge == null && isBadge == false )
			return;

		if( isBadge == false )
		{
			badge.Enable(isBadge);
			return;
		}

		badge = UIImgNewBadge.Create(_btnPetInfo.transform, new Vector3(-50f, 25f, -10f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
	}

	/// <summary>
	/// The rune badge is skipped entirely while rune content is locked. Otherwise it follows the
	/// rune manager's new-rune check, with the same find, disable or create steps as the other
	/// badges.
	/// </summary>
	private void SetNBadgeRune()
	{
		bool isLock = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.ManageRune);
		if (isLock)
		{
			return ;
		}

		bool isBadge = SingletonBase<RuneManager>.Instance.IsNewRune();
		UIImgNewBadge badge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_btnRuneInfo.transform, "UIImgNewbadge");
		if (badge == null && isBadge == false)
			return ;

		if (isBadge == false)
		{
			badge.Enable(isBadge);
			return ;
		}

		badge = UIImgNewBadge.Create(_btnRuneInfo.transform, new Vector3(-50f, 25f, -10f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
	}
	/// <summary>
	/// Called by a slot's command. An index out of range or an empty slot does nothing. Stackable
	/// items open a popup whose confirm action goes to the consumable shop; any other item opens
	/// the bag's tooltip, and closing it clears the selection.
	/// </summary>
	public void SelectItem(int idx)
	{
		if (idx < 0 || idx >= _uiEquip.Length)
			return;

		if (_uiEquip[idx]._item == null)
			return;

		if (_uiEquip[idx]._item._ItemTableInfo.IsAccumulateItem)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920848103, () =>
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
			}), false);
		}
		else
		{

			_uiBag.SetItemToolTip(_uiEquip[idx]._item, OnCloseTooltip);
		}
	}

	/// <summary>
	/// Clears the highlight when the tooltip is closed.
	/// </summary>
	void OnCloseTooltip(ItemBase item)
	{
		SetSelectSlot(null);
	}

	/// <summary>
	/// Builds the name label as colour tag, level caption, level with thousands separators, then
	/// the bracketed second level in another colour when paragon, then two spaces and the hero
	/// name. For example, level 1234 shows as "1,234". Does nothing while there is no hero.
	/// </summary>
	public void SetLevelNameTxt()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			System.Text.StringBuilder strBuliler = new System.Text.StringBuilder();
			strBuliler.Append("[#FFD146]");
			strBuliler.Append(LocalizationUtil.GetMent(920250011));
			strBuliler.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value.ToString("N0"));

			if (_isParagon)
			{
				strBuliler.Append("[#DE62F4](");
				strBuliler.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value.ToString("N0"));
				strBuliler.Append(") [#FFD146]");
			}

			strBuliler.Append("  ");
			strBuliler.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
			_txtName.Text = strBuliler.ToString();
			strBuliler.Length = 0;
		}
	}

	public void CheckClose()
	{
		Close();
	}

	/// <summary>
	/// Only records the state; no widgets change here.
	/// </summary>
	public void SetLeftState(LeftState curState)
	{
		if (_curState != curState)
		{
			_curState = curState;
		}
	}

	/// <summary>
	/// Builds the preview once and in pieces: a root object, then a child camera that only clears
	/// depth and only draws the UI3D layer, then the hero actor under the same root. Each piece is
	/// skipped if it already exists.
	/// </summary>
	protected void CreateCharacterModel()
	{
		if (_heroModel == null)
		{
			_heroModel = (new GameObject("HeroActorPreviewModel"));
		}

		if (_heroCamera == null)
		{
			GameObject camera = (new GameObject("heroCamera"));
			camera.transform.parent = this._heroModel.transform;
			camera.transform.localScale = Vector3.one;
			camera.transform.localPosition		= Vector3.zero;

			_heroCamera							= camera.AddComponent<Camera>();
			_heroCamera.clearFlags				= CameraClearFlags.Depth ;
			// The actor below is spawned on "UI3D", so it is drawn only by this camera.
			_heroCamera.cullingMask				= 1 << LayerMask.NameToLayer("UI3D");
			_heroCamera.depth					= 2.0f;
			// A field of view of 10 degrees with clip planes from 0.01 to 0.5 gives a narrow,
			// shallow view. Placement below relies on depth 0.45 falling inside it.
			_heroCamera.fieldOfView				= 10f;
			_heroCamera.nearClipPlane			= 0.01f;
			_heroCamera.farClipPlane			= 0.5f;
		}
		
		if (_heroActorUIModel == null)
		{
			GameObject heroObject = (new GameObject("heroObject"));
			heroObject.transform.parent				= this._heroModel.transform;
			// The scale follows the camera's aspect ratio. The 180 degree Y rotation turns the
			// actor to face the camera.
			heroObject.transform.localScale			= (Vector3.one * this._heroCamera.aspect);
			
			_heroActorUIModel					= heroObject.AddComponent<HeroActorPreviewModel>();
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			_heroActorUIModel.Init(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);

			// Gets the avatar slot's screen position from the UI camera, then projects it back
			// through the hero camera at depth 0.45, so the model sits over the slot on screen.
			Transform target = _imgAvatarBg.transform.FindChild("_characterSlot");

			Vector3 pos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(target.position);
			pos.z = 0.45f;
			Vector3 localDestPos = this._heroCamera.ScreenToWorldPoint(pos);
			heroObject.transform.position = localDestPos;

			Dictionary<Constants.EquipmentParts, EquipmentItem> list = SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			_heroActorUIModel.SetEquipItemList(list);
			_heroActorUIModel.Spawn("UI3D", null);
		}
	}

	/// <summary>
	/// On first use, builds the preview. After that it re-applies the displayed equipment, rebuilds
	/// the meshes, and spawns again if needed. OnEnable calls this to restore meshes that OnDisable
	/// destroyed. It ends by updating the gear score.
	/// </summary>
	public void SetPreviewModel()
	{
		if (this._heroActorUIModel == null)
		{
			CreateCharacterModel();
		}
		else
		{
			Dictionary<Constants.EquipmentParts, EquipmentItem> list = SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			this._heroActorUIModel.SetEquipItemList(list);
			this._heroActorUIModel._PartsController.SetMeshObject();
			if (this._heroActorUIModel._IsSpawned == false)
				this._heroActorUIModel.Spawn("UI3D", null);
		}

		SetHs();
	}

	/// <summary>
	/// Rewrites the label only when the score has changed. Text longer than 8 characters gets size
	/// 20, otherwise 24. For example, "1,234,567" has 9 characters and gets 20, while "123,456"
	/// gets 24.
	/// </summary>
	public void SetHs()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			int gs = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value;
			if (_curHS != gs)
			{
				if (_txtGs != null)
				{
					// 숫자 천단위
					_txtGs.Text = gs.ToString("N0");

					//문자열 길이가 8보다 크면 폰트 작게
					if (_txtGs.Text.Length > 8)
					{
						_txtGs.SetCharacterSize(20);

					}
					else if (_txtGs.Text.Length <= 8)
					{
						_txtGs.SetCharacterSize(24);
					}
				}

				_curHS = gs;
			}
		}
	}

	/// <summary>
	/// A null item clears the selection and hides the highlight. When storage is shown, the
	/// selection is also passed on to it. Direct equipping hides the highlight. Otherwise the
	/// highlight moves to the slot of the matching equipped item, and it is hidden when the item is
	/// not equipped.
	/// </summary>
	public void SetSelectSlot(ItemBase item, bool isDirect = false)
	{
		_curItem = item;

		if (_curItem == null)
		{
			if (_imgSelect != null)
			{
				_imgSelect.gameObject.SetActive(false);
			}

			return;
		}

		if (_curState == LeftState.ShowStorage)
		{
			if (_uiStorage != null)
			{
				_uiStorage.SetSelectSlot(item, isDirect);
			}
		}

		if (isDirect) // 직접착용
		{
			if (_imgSelect != null)
			{
				_imgSelect.gameObject.SetActive(false);
			}
		}
		else
		{
			if (_imgSelect == null)
			{
				CreateSelectImg();
			}

			bool isEquipItem = false;

			Dictionary<Constants.EquipmentParts, EquipmentItem> equipList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			Dictionary<Constants.EquipmentParts, EquipmentItem>.Enumerator it = equipList.GetEnumerator();
			while (it.MoveNext())
			{
				// Items are matched by sequence number, not by reference.
				if (item._ItemSequence == it.Current.Value._ItemSequence)
				{
					Constants.EquipmentParts parts = it.Current.Value._ItemTableInfo.EquipParts;
					// Subtracting this constant from the part value gives the slot index. For
					// example, a part valued 120000004 maps to index 3, the Armor slot.
					int idx = (int)parts - 120000001;
					SetSelectImg(_uiEquip[idx].transform);
					isEquipItem = true;
				}
			}

			if (!isEquipItem && _imgSelect != null)
				_imgSelect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The effect is created under this window and registered with its prefab key in
	/// _UnloadPathKeyParticle, then resized to 190.
	/// </summary>
	protected void CreateSelectImg()
	{
		_imgSelect = UIContainerRoot.CreateChild<UIParticleController>(transform, 567709, "UIBtnBagSelectEffect", new Vector3(0f, 0f, 0f));
		if (_imgSelect != null)
		{
			_UnloadPathKeyParticle.Add(_imgSelect, 567709);
		}

		_imgSelect.SetResize((100 + 90));
	}

	/// <summary>
	/// Moves the effect under the slot, 80 units toward the camera, and restarts it.
	/// </summary>
	protected void SetSelectImg(Transform target)
	{
		if (_imgSelect != null)
		{
			_imgSelect.transform.parent = target;
			_imgSelect.transform.localScale = new Vector3(1f, 1f, 1f);
			_imgSelect.transform.localPosition = new Vector3(0f, 0f, -80f);
			_imgSelect.gameObject.SetActive(true);
			_imgSelect.Play();
		}
	}

	/// <summary>
	/// Each tap handler first detargets all other pointers, then plays the click animation and
	/// sound, then asks the content manager to open its screen. Events other than a tap are
	/// ignored.
	/// </summary>
	protected void OnClickVip(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1f);
			
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
		}
	}

	protected void OnClickPetInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1f);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
		}
	}

	protected void OnClickRuneInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic, 1f);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
		}
	}

	void OnClickSkillInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic, 1f);

		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipSkill);
	}

	/// <summary>
	/// Only drag events rotate the model: each unit of horizontal drag turns it 3 degrees the other
	/// way around Y. For example, a delta of 10 gives -30 degrees.
	/// </summary>
	protected void OnClickRotation(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			Vector3 eulerAngle = _heroActorUIModel.transform.localEulerAngles;
			eulerAngle.y -= ptr.inputDelta.x * 3;
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(eulerAngle);
		}
	}

	/// <summary>
	/// The status list holds a single UICharacterStatus row. It is created and scrolled to the top
	/// on the first call, and later calls refresh its values. The VIP caption and level are
	/// rewritten each time.
	/// </summary>
	public void SetCharacterStatus()
	{
		if (_scrStatus.Count <= 0)
		{
			UICharacterStatus uiItem = _scrStatus.AddItem<UICharacterStatus>();
			uiItem.SetData();
			_scrStatus.ScrollPosition = 0;
		}
		else
		{
			UICharacterStatus uiItem = _scrStatus.GetChild<UICharacterStatus>(0);
			if (uiItem == null)
				return;
			uiItem.SetStatusValue();
		}

		_txtVipGrade.Text = LocalizationUtil.GetMent(920248202);
		_txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
	}

	/// <summary>
	/// Clears the ten gear slots, Weapon through Medal, and their badges first, so slots that are
	/// now empty show nothing. Potion slots are left alone. Each equipped item is then placed by
	/// its part value and its badge is updated.
	/// </summary>
	public void SetCharacterEquip()
	{
		Dictionary<Constants.EquipmentParts, EquipmentItem> equipList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		Dictionary<Constants.EquipmentParts, EquipmentItem>.Enumerator it = equipList.GetEnumerator();

		for (int i = 0; i < (int)CharacterEquip.HpPotion; i++)
		{
			_uiEquip[i].SetData((ItemBase)null);
			_uiEquip[i].SetNewBadge(false);
		}

		while (it.MoveNext())
		{
			Constants.EquipmentParts parts = it.Current.Value._ItemTableInfo.EquipParts;
			int idx = (int)parts - 120000001;

			_uiEquip[idx].SetData(it.Current.Value);
			SetNBadgeEquip(_uiEquip[idx]);
		}
	}

	/// <summary>
	/// Fills slots 10 and 11 from the two potion codes. Because HpPotion is 10, the index 10 + i -
	/// HpPotion works out to i. An owned potion shows the item, and a missing one shows its code
	/// with zero.
	/// </summary>
	public void SetCharacterPotion()
	{
		ItemBase item;
		int[] potionArr = new int[] { 100210008, 100210009 };

		for (int i = (int)CharacterEquip.HpPotion; i < (int)CharacterEquip.Count; i++)
		{
			item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, potionArr[i - (int)CharacterEquip.HpPotion]);

			if (item != null)
			{
				_uiEquip[10 + i - (int)CharacterEquip.HpPotion].SetData(item);
			}
			else
			{
				_uiEquip[10 + i - (int)CharacterEquip.HpPotion].SetData(potionArr[i - (int)CharacterEquip.HpPotion], 0);
			}
		}
	}

	/// <summary>
	/// While active, this re-reads the gear score, equipment, potions, stats and name, refreshes
	/// storage when it is shown, then rebuilds the preview, bag and badges. While inactive, it only
	/// sets _isRefresh so that OnEnable does the work.
	/// </summary>
	public override void Refresh()
	{
		if (gameObject.activeInHierarchy)
		{
			SetHs();
			SetCharacterEquip();
			SetCharacterPotion();
			SetCharacterStatus();
			SetLevelNameTxt();

			if (_curState == LeftState.ShowStorage)
			{
				_uiStorage.Refresh();
			}

			SetCharacterPotion();
			SetPreviewModel();

			if (_uiBag != null)
			{
				_uiBag.Refresh();
			}

			RefreshNBadge();
		}
		else
		{
			this._isRefresh = true;	
		}
	}

	private void OnEnable()
	{
		if( this._isRefresh == true )
		{
			this.Refresh();
		}
		else
		{
			if( this._heroActorUIModel != null && this._heroActorUIModel._PartsController != null )
			{
				SetPreviewModel();
			}
		}
	}

	/// <summary>
	/// Frees the preview's meshes while the window is hidden. OnEnable rebuilds them through
	/// SetPreviewModel or Refresh.
	/// </summary>
	private void OnDisable()
	{
		if (_heroModel != null && _heroActorUIModel != null && this._heroActorUIModel._PartsController != null)
		{
			_heroActorUIModel._PartsController.DestroyMeshObject();
		}
	}

	void OnClickCostume(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Costume);
	}

	/// <summary>
	/// For callers outside this window. It does nothing when the window is not open. By default
	/// only the bag is refreshed; false runs the full Refresh.
	/// </summary>
	public static void CallBagRefresh(bool onlyInventory = true)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer (GetDefaultName ()) == false) {
			return;
		}
		
		UICharacterState wnd = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterState;
		if (wnd == null ) {
			return;
		}
		
		if (onlyInventory) {
			wnd.BagRefresh ();
		} else {
			wnd.Refresh();
		}
	}
	
	public void BagRefresh()
	{
		_uiBag.Refresh();
	}

	#region feature change cordinator

	/// <summary>
	/// The popup that shows stat changes. It is created on first use under the avatar background at
	/// y 250, which is the start position of the tween.
	/// </summary>
	public UIImgEquipChange _imgEquipChange;

	public void CreateEquipChange()
	{
		if (_imgEquipChange == null)
		{
			_imgEquipChange = UIContainerRoot.CreateChild<UIImgEquipChange>(_imgAvatarBg.transform, 567903, "UIImgEquipChange", new Vector3(-10f, 250f, -10f));
		}
	}

	/// <summary>
	/// Stats saved by SavePlayerInfo, which ShowPlayerInfo compares with the current values.
	/// </summary>
	float _prevMaxAtk = 0;
	float _prevDef = 0;
	float _prevAddConstAtk = 0;
	float _prevDefConstAtk = 0;
	float _prevSkillAtk = 0;
	float _prevCriPer = 0;
	float _prevCriDmg = 0;
	float _prevAtkSpd = 0;
	float _prevMovSpd = 0;

	public static void CallSavePlayerInfo()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer (GetDefaultName ()) == true) {
			UICharacterState wnd = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterState;
			if (wnd != null ) {
				wnd.SavePlayerInfo();
			}
		}
	}

	/// <summary>
	/// Set by SavePlayerInfo and cleared by ShowPlayerInfo, so each saved snapshot is shown only
	/// once.
	/// </summary>
	bool _isEquipChange = false;

	/// <summary>
	/// Attack speed is stored times 100, so 1.2 becomes 120. Move speed is 100 plus ten times the
	/// gap between run speed times 100 and the class base speed. For example, run speed 0.52 with
	/// base 50 gives 100 + 2 × 10 = 120. With no class code it stays 100.
	/// </summary>
	public void SavePlayerInfo()
	{
		Player target = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

		_prevMaxAtk = target._MaxNormalAtk;
		_prevDef = target._NormalDef;
		_prevAddConstAtk = target._TrueDamage;
		_prevDefConstAtk = target._DamageReduction;
		_prevSkillAtk = target._SkillAttack;
		_prevCriPer = target._CriProbability;
		_prevCriDmg = target._CriAtkAddRatio;
		_prevAtkSpd = target._AtkSpeed * 100f;
		_prevMovSpd = 100f;

		int characterClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

		if( characterClassCode > 0 )
		{
			float baseSpd = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(characterClassCode, "move_spd");
			_prevMovSpd = 100f + (target._RunSpeed * 100f - baseSpd) * 10f;
		}

		_isEquipChange = true;
	}

	/// <summary>
	/// Compares each saved stat with the hero's current value, using the same scaling as
	/// SavePlayerInfo, and adds a popup step for each one that changed. The steps play in order as
	/// one sequence.
	/// </summary>
	public void ShowPlayerInfo()
	{
		if( _isEquipChange )
		{
			if( _imgEquipChange	!=	null )
			{
				Holoville.HOTween.HOTween.Kill(_imgEquipChange);
			}

			if( _imgEquipChange == null )
			{
				CreateEquipChange();
			}

			_imgEquipChange.gameObject.SetActive(false);

			Player target = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
			
			Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();

			float curMaxAtk = target._MaxNormalAtk;
			AddSequence(seq, 920248207, _prevMaxAtk, curMaxAtk);

			float curDef = target._NormalDef;
			AddSequence(seq, 920248208, _prevDef, curDef);

			float curAddConstAtk = target._TrueDamage;
			AddSequence(seq, 920248209, _prevAddConstAtk, curAddConstAtk);

			float curDefConstAtk = target._DamageReduction;
			AddSequence(seq, 920248210, _prevDefConstAtk, curDefConstAtk);

			float curSkillAtk = target._SkillAttack;
			AddSequence(seq, 920248211, _prevSkillAtk, curSkillAtk);

			float curCriPer = target._CriProbability;
			AddSequence(seq, 920248212, _prevCriPer, curCriPer);

			float curCriDmg = target._CriAtkAddRatio;
			AddSequence(seq, 920248213, _prevCriDmg, curCriDmg);

			float curAtkSpd = target._AtkSpeed * 100f;
			AddSequence(seq, 920248214, _prevAtkSpd, curAtkSpd);

			float curMovSpd = 100f;

			int characterClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

			if( characterClassCode > 0 )
			{
				float baseSpd = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(characterClassCode, "move_spd");
				curMovSpd = 100f + (target._RunSpeed * 100f - baseSpd) * 10f;
			}

			AddSequence(seq, 920248215, _prevMovSpd, curMovSpd);

			seq.Play();

			_isEquipChange = false;
		}

	}

	/// <summary>
	/// Adds nothing when the values are equal. Otherwise it appends two tweens. The first waits 1
	/// second, fills in and shows the popup, moves it to y 320 over 0.5 seconds, and then hides it.
	/// The second jumps it back to y 250 at once, ready for the next stat. Both are also added to
	/// _hotweenList.
	/// </summary>
	void AddSequence(Holoville.HOTween.Sequence target, int mentCode, float prev, float cur)
	{
		if (prev != cur)
		{
			Holoville.HOTween.Tweener tweener2;

			Holoville.HOTween.Tweener tweener1 = Holoville.HOTween.HOTween.To(
				_imgEquipChange.transform, 
				0.5f, 
				new Holoville.HOTween.TweenParms().
				Prop("localPosition", new Vector3(-10f, 320f, -10f)).
				OnStart(() => {
				_imgEquipChange.Setup(mentCode, prev, cur);
				_imgEquipChange.gameObject.SetActive(true);
			}).
				OnComplete(() => {
				_imgEquipChange.gameObject.SetActive(false);
			}).
				Delay(1f));

			target.Append(tweener1);
			_hotweenList.Add(tweener1);

			tweener2 = Holoville.HOTween.HOTween.To(
				_imgEquipChange.transform, 
				0f, 
				new Holoville.HOTween.TweenParms().
				Prop("localPosition", new Vector3(-10f, 250f, -10f)));
			
			target.Append(tweener2);
			_hotweenList.Add(tweener2);
		}
	}
	#endregion
}
