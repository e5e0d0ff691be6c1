/*
 * Shows another player's equipment: a stat line, a name line, a rotatable 3D character preview and
 * one slot per equipment part. Create builds the container and calls Setup, which opens it with
 * the character panel hidden. SetInfo stores the character info and fills the stat text.
 * SetEquipItems then stores the item map and calls SetupUIs, which reads _info, so SetInfo must
 * come first. SetupUIs reveals the panel, builds the preview, fills the slots and selects the
 * weapon. A slot tap is parsed back into an equipment part, which moves the select effect and
 * opens a tooltip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using ProtocolEnum = PD.HD.Protocol.Constants.ProtocolEnum;
using Protocol = PD.HD.Protocol.Constants.Protocol;

/// <summary>
/// 타플레이어 장비 보기
/// </summary>
public class UIOtherPlayerEquipInfo : UIContainerBase
{
	protected PackedSprite _imgCharacterBg;
	protected PackedSprite _imgAvatarBg;
	protected UIButton _btnRotation;
	protected PackedSprite _imgGsBg;
	protected SpriteText _txtGs;
	protected PackedSprite _imgNameBg;
	protected SpriteText _txtName;
	protected PackedSprite _imgEquipLeft;
	protected PackedSprite _imgEquipRight;

	/// <summary>
	/// Root object for the preview; the hero camera and the hero object are both parented under it,
	/// so destroying it removes both.
	/// </summary>
	protected GameObject _heroModel;
	protected HeroActorPreviewModel _heroActorUIModel;

	protected Camera _heroCamera;
	protected Camera _uiCamera;

	/// <summary>
	/// Per-slot widgets: the slot button, a select image and the item icon that SetChild creates
	/// under the button.
	/// </summary>
	public class Slot
	{
		public UIButton _btnSlot;
		public PackedSprite _imgSelect;
		public UIItem _uiItem;
	}

	/// <summary>
	/// Declared in the same order as the button children "_btnSlot" + name. Each name must also
	/// exist in Constants.EquipmentParts, because parts and slots are converted into each other by
	/// name through Enum.Parse.
	/// </summary>
	private enum SlotType
	{
		Weapon = 0,
		SubWeapon,
		Helmet,
		Armor,
		Gloves,
		Shoes,
		Ring,
		EarRing,
		Necklace,
		Medal,
		End,
	}

	/// <summary>
	/// End comes after the ten real slots, so this is 10.
	/// </summary>
	private static readonly int _SlotCount = (int)SlotType.End;

	private Slot[] _slots;
	private OtherCharacterInfo _info;
	private int _vip;
	/// <summary>
	/// Map from equipment part to item, supplied by SetEquipItems; SetupUIs, SetCharacterEquip and
	/// SelectItem all read it.
	/// </summary>
	private Dictionary<Constants.EquipmentParts, EquipmentItem> _equipItems;

	public UIParticleController _imgSelect;

	private UICommonBase _uiTitle = null;

	public static string GetDefaultName()
	{
		return "UIOtherPlayerEquipInfo";
	}

	public static UIOtherPlayerEquipInfo Create()
	{
		UIOtherPlayerEquipInfo retval = Create<UIOtherPlayerEquipInfo>(GetDefaultName(), 351149)as UIOtherPlayerEquipInfo;
		retval.Setup();

		return retval;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	/// <summary>
	/// Shows or hides the companion UIOtherPlayerCharactersInfo container together with this one
	/// when the back-step state changes.
	/// </summary>
	protected override void OnActiveBackStepUI(bool isActive)
	{
		base.OnActiveBackStepUI(isActive);

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName()) == true)
		{
			UIOtherPlayerCharactersInfo pCS = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerCharactersInfo>(UIOtherPlayerCharactersInfo.GetDefaultName());
			if(pCS != null)
				pCS.gameObject.SetActive(isActive);
		}
	}
	public override void OnInputBack()
	{
		Close();
	}
	protected override void _Awake()
	{
		BackStepUI();
	}

	/// <summary>
	/// Clears the other player in OtherPlayerManager, closes the title bar and releases the preview
	/// model. It then destroys both the companion characters container and this container.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(null);

		if( _uiTitle != null )
			_uiTitle.Close();

		if(_heroActorUIModel != null)
			_heroActorUIModel.Destroy();
		
		if(_heroActorUIModel != null)
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_heroActorUIModel.gameObject);

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

		// The HUD is shown again in every scene type except MyVillage.
		SceneType curSceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;

		switch(curSceneType)
		{
		case SceneType.MyVillage:
			break;
		default:
			SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
			break;
		}
	}

	/// <summary>
	/// Looks up the fixed child widgets and builds one Slot per SlotType. Each slot is bound to the
	/// button named "_btnSlot" plus the slot name, for example "_btnSlotWeapon".
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_imgCharacterBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgCharacterBg");
		_imgAvatarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgAvatarBg");
		_btnRotation = UIContainerRoot.AddInputDelegate<UIButton>(_imgAvatarBg.transform, "_btnRotation", OnClickRotation);

		_imgGsBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgGsBg");
		_txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgGsBg.transform, "_txtGs");

		_imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgNameBg");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

		_slots = new Slot[_SlotCount];

		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < _slots.Length; ++i)
		{
			_slots[i] = new Slot();

			sb.Append("_btnSlot");
			sb.Append(((SlotType)i).FastToString());

			_slots[i]._btnSlot = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, sb.ToString(), OnClickSlot);
			// Resetting the length lets the same builder produce the next slot's name without
			// carrying over the previous one.
			sb.Length = 0;

			// The item icon is created at the button's origin at 0.8 scale.
			_slots[i]._uiItem = UIItem.Create(_slots[i]._btnSlot.transform, Vector2.zero, .8f);
		}

		_imgEquipLeft = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipLeft");
		_imgEquipRight = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipRight");

		_uiCamera = UIContainerRoot.FindChildComponent<Camera>(transform, "_uiCamera");
	}

	/// <summary>
	/// Creates the title bar only once, with Close as its close action. It opens the container but
	/// leaves the character panel hidden until SetupUIs runs with real data.
	/// </summary>
	public void Setup()
	{
		if(_uiTitle == null)
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIOtherPlayerCharactersInfo, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, Close);

		_uiTitle.SetLayer("UICONCOM2");

		// An orthographic size of half the screen height makes one world unit on this camera match
		// one screen pixel vertically.
		_uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * .5f;
		_uiCamera.farClipPlane = 11000f;

		Open();

		_imgCharacterBg.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the name line as coloured level text, then the name. Example: with a data-table
	/// threshold of 60 and _Levels {60, 5}, the text becomes the level ment, "60", "[#DE62F4](5)
	/// [#FFD146]", two spaces, then the name. Below the threshold, the parenthesised second level
	/// is left out.
	/// </summary>
	private void SetupUIs()
	{
		_imgCharacterBg.gameObject.SetActive(true);
		// The panel and avatar background are moved to the same layer the title bar uses.
		int layerNumber = LayerMask.NameToLayer("UICONCOM2");
		_imgCharacterBg.gameObject.layer = layerNumber;
		_imgAvatarBg.gameObject.layer = layerNumber;

		StringBuilder sb = new StringBuilder();
		sb.Append("[#FFD146]");
		sb.Append(LocalizationUtil.GetMent(920250011));
		sb.Append(_info._Levels[0].ToString("N0"));

		int otherLevel = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));

		if(_info._Levels[0] >= otherLevel)
		{
			sb.Append("[#DE62F4](");
			sb.Append(_info._Levels[1].ToString("N0"));
			sb.Append(") [#FFD146]");
		}

		sb.Append("  ");
		sb.Append(_info._Name);

		_txtName.Text = sb.ToString();
		sb.Length = 0;

		CreateCharacterModel();
		SetCharacterEquip();
		SelectItem(Constants.EquipmentParts.Weapon);
	}

	/// <summary>
	/// Uses the stored GS when it is positive or when OtherPlayerManager holds no player; otherwise
	/// the value is computed from that player by SetGS.
	/// </summary>
	public void SetInfo(OtherCharacterInfo info, int vip)
	{
		_info = info;
		_vip = vip;

		if (info._Gs > 0 || (SingletonBase<OtherPlayerManager>.Instance._OtherPlayer == null))
		{
			_txtGs.Text = info._Gs.ToString("N0");
		}
		else
		{
			SetGS();
		}
		
		// Long values get a smaller font. For example, "1,234,567" has 9 characters and is drawn
		// at size 20, while "123,456" stays at 24.
		if (_txtGs.Text.Length > 8)
		{
			_txtGs.SetCharacterSize(20);
		}
		else
		{
			_txtGs.SetCharacterSize(24);
		}
	}

	public void SetGS()
	{
		int myGs = GameUtil.PlayerHS(SingletonBase<OtherPlayerManager>.Instance._OtherPlayer);
		_txtGs.Text = myGs.ToString("N0");
	}


	public void SetEquipItems(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItems)
	{
		_equipItems = equipItems;
		SetupUIs();
	}

	/// <summary>
	/// Builds the preview only once: a root object, a depth-only camera that renders just the
	/// "UI3D" layer, and a hero object. The hero object is placed over the "_characterSlot" widget
	/// by projecting that widget's position through the UI camera onto the hero camera. The method
	/// ends with SetPreviewModel.
	/// </summary>
	protected void CreateCharacterModel()
	{
		if(_heroModel == null)
			_heroModel = new GameObject("HeroActorPreviewModel");

		if(_heroCamera == null)
		{
			GameObject cameraObject = new GameObject("heroCamera");
			cameraObject.transform.parent = _heroModel.transform;
            cameraObject.transform.localScale = new Vector3(1f, 1f, 1f);
            cameraObject.transform.localPosition = Vector3.zero;

			_heroCamera = cameraObject.AddComponent<Camera>();
			_heroCamera.clearFlags = CameraClearFlags.Depth;
			// Only objects on the UI3D layer are drawn by this camera, and its depth of 2 keeps it
			// drawing after lower-depth cameras.
			_heroCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
			_heroCamera.depth = 2f;
			_heroCamera.fieldOfView = 10;
			_heroCamera.nearClipPlane = .01f;
			_heroCamera.farClipPlane = .5f;
		}

		if(_heroActorUIModel == null)
		{
			GameObject heroObject = new GameObject("heroObject");
			heroObject.transform.parent = _heroModel.transform;
			// The model's scale follows the camera aspect ratio.
			heroObject.transform.localScale = Vector3.one * _heroCamera.aspect;

			_heroActorUIModel = heroObject.AddComponent<HeroActorPreviewModel>();
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			_heroActorUIModel.Init(_info._CharacterSeq, _info._ClassCode, _vip);

			Transform slot = _imgAvatarBg.transform.FindChild("_characterSlot");

			//화면 위치를 월드 상 위치로 바꾼다.
			Vector3 screenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(slot.position);
			// Depth 0.45 lies between the hero camera's near (0.01) and far (0.5) planes, so the
			// model stays inside the visible range.
			screenPos.z = .45f;
			Vector3 worldPos = _heroCamera.ScreenToWorldPoint(screenPos);

			heroObject.transform.position = worldPos;
		}

		SetPreviewModel();
	}

	/// <summary>
	/// Calls CreateCharacterModel if no model exists yet; that method calls this one again, and the
	/// model now exists. Otherwise it applies the display equipment and spawns the model on the
	/// UI3D layer.
	/// </summary>
	public void SetPreviewModel()
	{
		if(_heroActorUIModel == null)
			CreateCharacterModel();
		else
		{
			// The preview's items come from ItemManager by character sequence, not from
			// _equipItems.
			Dictionary<Constants.EquipmentParts, EquipmentItem> displayItem = SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(_info._CharacterSeq);
			_heroActorUIModel.SetEquipItemList(displayItem);
			_heroActorUIModel.Spawn("UI3D");
		}
	}

	/// <summary>
	/// Fills each slot that has an entry in _equipItems; slots without an entry are not touched.
	/// </summary>
	public void SetCharacterEquip()
	{
		foreach (var temp in _equipItems)
		{
			SetEquipItem((SlotType)Enum.Parse(typeof(SlotType), temp.Key.ToString()), temp.Value);
		}
	}

	private void SetEquipItem(SlotType equipSlot, EquipmentItem equipItem)
	{
		var slot = (int)equipSlot;

		_slots[slot]._uiItem.SetData(equipItem);
		_slots[slot]._uiItem.SetToolTip(true, eUI_TYPE.OTHER_PLAYER);
	}

	/// <summary>
	/// Does nothing when the part has no entry. Otherwise it finds entries whose item sequence
	/// matches the selected item, moves the select effect onto each one's slot and shows its
	/// tooltip. If several entries share a sequence, the effect ends on the last one visited. If
	/// nothing matched, the effect is hidden.
	/// </summary>
	private void SelectItem(Constants.EquipmentParts parts)
	{
		if(_equipItems.ContainsKey(parts) == false)
			return;

		if(_imgSelect == null)
			CreateSelectImg();

		var selectEquipItem = _equipItems[parts];

		bool bChkSelect = false;
		foreach (var temp in _equipItems)
		{
			if (selectEquipItem != null && selectEquipItem._ItemSequence == temp.Value._ItemSequence)
			{
				SetSelectImg(_slots[(int)Enum.Parse(typeof(SlotType), temp.Key.ToString())]._btnSlot.transform);
				SetItemToolTip(selectEquipItem);
				bChkSelect = true;
			}
		}

		if(!bChkSelect && _imgSelect != null)
			_imgSelect.gameObject.SetActive(false);
	}

	private void SetItemToolTip(ItemBase item)
	{
		SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(item, eUI_TYPE.OTHER_PLAYER, transform);
		SingletonGameObjectBase<TooltipManager>.Instance.SetLockCloseEvent(true);
	}

	public int GetOtherCharSeq()
	{
		return _info._CharacterSeq;
	}

	/// <summary>
	/// While dragging, the model turns about its y axis by three degrees per unit of horizontal
	/// input delta. For example, a delta of 10 subtracts 30 degrees.
	/// </summary>
	protected void OnClickRotation(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			Vector3 vRotation = _heroActorUIModel.transform.localEulerAngles;
			vRotation.y -= ptr.inputDelta.x * 3f;

			_heroActorUIModel.transform.localRotation = Quaternion.Euler(vRotation);
		}
	}

	protected void OnClickSlot(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);
		// Drops the eight-character "_btnSlot" prefix. "_btnSlotHelmet" leaves "Helmet", which is
		// then parsed as an EquipmentParts value.
		string name = ptr.targetObj.name.Substring(8, ptr.targetObj.name.Length - 8);
		var equipSlot = (Constants.EquipmentParts)Enum.Parse(typeof(Constants.EquipmentParts), name);

		SelectItem(equipSlot);
	}

	/// <summary>
	/// Creates the select effect from key 567709 and records the effect with that same key in
	/// _UnloadPathKeyParticle.
	/// </summary>
	protected void CreateSelectImg()
	{
		_imgSelect = CreateChild<UIParticleController>(transform, 567709, "UIBtnBagSelectEffect", new Vector3(0, 0, 0));
		_UnloadPathKeyParticle.Add(_imgSelect, 567709);
		_imgSelect.SetResize(190f);
	}

	protected void SetSelectImg(Transform target)
	{
		_imgSelect.transform.parent = target;
		_imgSelect.transform.localScale = new Vector3(1f, 1f, 1f);
		// The effect is reparented to the slot button and set 80 units toward the camera on z.
		_imgSelect.transform.localPosition = new Vector3(0, 0, -80);

		_imgSelect.gameObject.SetActive(true);
		_imgSelect.Play();
	}

	/// <summary>
	/// Destroys the preview model and then the root object that holds the camera and the hero
	/// object.
	/// </summary>
	protected override void DestroyContainerProccess()
	{
		if(_heroActorUIModel != null)
			_heroActorUIModel.Destroy();

		if(_heroModel != null)
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_heroModel);
	}
}
