/*
 * Shows one item as a slot icon, built from an item object, an item code, or just an icon key with
 * a count and grade. Every SetData overload starts with Clear, which hides each overlay, so only
 * the layers the current data needs are turned back on. For an item object, SetData sets the icon,
 * count and grade first. It stops for pieces and for non-equipment. Otherwise it adds the rank,
 * compose level, evolution stars and reinforce level, and then, if enabled, either the worn mark
 * or the comparison arrow. Taps go through OnLBtnDown, which may open a tooltip and then runs any
 * stored command.
 */
using System;
using UnityEngine;

public class UIItem : UIContainerRoot
{
  public const int SlotSize = 100;

  /// <summary>
  /// Null after the pathKey overload of SetData, so a tap on that icon skips the click action and
  /// the tooltip.
  /// </summary>
  public ItemBase _item;
  public int _count;

  /// <summary>
  /// When set, run by OnLBtnDown on every tap, even when no item is shown.
  /// </summary>
  private CommandPattern _cmdLBtnDown;
  
  // Object Reference
  private UIButton _btnItem;

  private SimpleSprite _imgItem;

  private PackedSprite _imgSlotBG;
  private PackedSprite _imgGradeBG;
  private PackedSprite _imgRank;  
  private PackedSprite _imgComposeBG;

  private PackedSprite _imgEquipMark;
  private PackedSprite _imgCompareArrow;
  private PackedSprite _imgWearImpossible;
  private PackedSprite _imgSelection;
  private PackedSprite _imgPiece;

  private SpriteText _txtComposeLevel;
  private SpriteText _txtCount;
  private SpriteText _txtReinforceLevel;

  private Transform _groupEvolution;
  private PackedSprite[] _imgEvolutionGrade;

  private UIImgNewBadge _imgNewBadge;

  /// <summary>
  /// Width and height passed to ChangeSimpleSprite for the item icon.
  /// </summary>
  private readonly int _DEFULAT_SIZE = 75;

  // tooltip
  private bool _bShowTooltip = false;
  private Transform _targetUI = null;
  private eUI_TYPE _eUitype;
  /// <summary>
  /// Gates both the worn mark and the comparison arrow in SetData(ItemBase).
  /// </summary>
  private bool _equipMark = false;

  // Sound
  private UIConstants.UISound _clickSound = UIConstants.UISound.select_item;

  // click action
  private Transform _clickActionTarget;

  /// <summary>
  /// Stored on the first SetEvolution call, so each later shift is measured from the same point and
  /// never adds up.
  /// </summary>
  private Vector3 _baseEvolvGroupPos = Vector3.zero;

  public static string GetDefaultName()
  {
    return "UIIcon";
  }

  public static UIItem Create(Transform parent, Vector2 pos = default(Vector2), float scale = 1f)
  {
    // A null result means the icon could not be loaded, and callers then get null instead of an
    // item.
    GameObject makeIcon = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568306, null, true) as GameObject;
    if (null == makeIcon)
    {
      return null;
    }

    UIItem item = makeIcon.GetComponent<UIItem>();
    item.transform.parent = parent;

    item.transform.localPosition = new Vector3(pos.x, pos.y, -10.0f);
    // The rotation is set directly from the four values given here, not from Quaternion.identity.
    item.transform.localRotation = new Quaternion(0, 0, 0, 0);
    item.transform.localScale = new Vector3(scale, scale, scale);

    return item;
  }

  public void SetCmdLBtnDown(CommandPattern cmd)
  {
    _cmdLBtnDown = cmd;
    // A null command hides the button, which also stops taps from reaching OnLBtnDown.
    if (null == _cmdLBtnDown)
    {
      _btnItem.gameObject.SetActive(false);
      return;
    }

    _btnItem.gameObject.SetActive(true);
    _btnItem.SetInputDelegate(OnLBtnDown);
  }

  public void SetCmdLBtnDown(EZInputDelegate del)
  {
    _btnItem.gameObject.SetActive(true);
    // Removing before adding keeps one delegate from being registered twice when this is called
    // again with the same handler.
    _btnItem.RemoveInputDelegate(del);
	  _btnItem.AddInputDelegate(del);
  }

  private UIItemTooltipRenewal.CmdClose _cmdCloseTooltip;

  public void SetCmdTooltipClose(UIItemTooltipRenewal.CmdClose closeTooltip)
  {
    _cmdCloseTooltip = closeTooltip;
  }

  public void SetToolTip(bool bShow, eUI_TYPE eUIType, Transform ui = null)
  {
    _eUitype = eUIType;
    _bShowTooltip = bShow;
    _targetUI = ui;

    // 툴팁보기를 켰을경우 onLBtn 동작할수 있게 
    if (bShow == true && _btnItem.gameObject.activeInHierarchy == false)
    {
		_btnItem.gameObject.SetActive(bShow);
		_btnItem.SetInputDelegate(OnLBtnDown);
	}
  }

  public void SetEquipMarkAble(bool able = true)
  {
    _equipMark = able;
  }

  public void SetClickSound(UIConstants.UISound sound)
  {
    _clickSound = sound;
  }

  public void SetClickAction(Transform target)
  {
    _clickActionTarget = target;
  }

  void Awake()
  {
    Initialize();
  }

  public void Clear()
  {
    _item = null;
    _count = 0;

    _imgSlotBG.gameObject.SetActive(false);
    _imgGradeBG.gameObject.SetActive(false);
    _imgRank.gameObject.SetActive(false);
    _imgComposeBG.gameObject.SetActive(false);
    _txtComposeLevel.gameObject.SetActive(false);
    if(_txtReinforceLevel != null)
	_txtReinforceLevel.gameObject.SetActive(false);
    _imgEquipMark.gameObject.SetActive(false);
    _imgCompareArrow.gameObject.SetActive(false);
    _imgWearImpossible.gameObject.SetActive(false);
    _imgSelection.gameObject.SetActive(false);
    _imgPiece.gameObject.SetActive(false);
    _groupEvolution.gameObject.SetActive(false);
    _txtCount.gameObject.SetActive(false);

    // Walks every star slot, not just the ones the last item used.
    for (int index = 0; index < (int)EVOLUTION_GRADE.MAX; ++index)
    {
      _imgEvolutionGrade[index].gameObject.SetActive(false);
    }

    if (null != _imgNewBadge)
    {
      _imgNewBadge.gameObject.SetActive(false);
    }

    // The icon sprite is released only when it is active in the hierarchy and its key is tracked
    // in _UnloadPathKeySimpleSprite.
    if (_imgItem.gameObject.activeInHierarchy == true)
    {
      if (_UnloadPathKeySimpleSprite.ContainsKey(_imgItem))
      {
        ClearSimpleSprite(_imgItem);
      }

      _imgItem.gameObject.SetActive(false);
    }
  }

  private void Initialize()
  {
    // The button starts hidden and only appears once a command, a delegate or a tooltip is set.
    _btnItem = FindChildComponent<UIButton>(transform, "_btnItem");
    _btnItem.gameObject.SetActive(false);

    _imgItem = FindChildComponent<SimpleSprite>(transform, "_imgItem");

    _imgSlotBG = FindChildComponent<PackedSprite>(transform, "_imgSlotBG");
    _imgGradeBG = FindChildComponent<PackedSprite>(transform, "_imgGradeBG");
    _imgRank = FindChildComponent<PackedSprite>(transform, "_imgRank");
    _imgComposeBG = FindChildComponent<PackedSprite>(transform, "_imgComposeBG");

    // The compose level text is looked up under its background, not under the root.
    _txtComposeLevel = FindChildComponent<SpriteText>(_imgComposeBG.transform, "_txtComposeLevel");
    _txtReinforceLevel = FindChildComponent<SpriteText>(transform, "_txtReinforceLevel");
    
    _imgEquipMark = FindChildComponent<PackedSprite>(transform, "_imgEquipMark");
    _imgWearImpossible = FindChildComponent<PackedSprite>(transform, "_imgWearImpossible");
    _imgCompareArrow = FindChildComponent<PackedSprite>(transform, "_imgCompareArrow");
    _imgSelection = FindChildComponent<PackedSprite>(transform, "_imgSelection");
    _imgPiece = FindChildComponent<PackedSprite>(transform, "_imgPiece");

    _txtCount = FindChildComponent<SpriteText>(transform, "_txtCount");

    _groupEvolution = FindChildComponent<Transform>(transform, "_groupEvolution");

    _imgEvolutionGrade = new PackedSprite[(int)EVOLUTION_GRADE.MAX];
    // The three stars are nested, each one a child of the one before and all with the same name,
    // so each lookup searches under the previous star.
    _imgEvolutionGrade[(int)EVOLUTION_GRADE.ONE_STAR] = FindChildComponent<PackedSprite>(_groupEvolution.transform, "_imgEvolution");
    _imgEvolutionGrade[(int)EVOLUTION_GRADE.TWO_STAR] = FindChildComponent<PackedSprite>(_imgEvolutionGrade[(int)EVOLUTION_GRADE.ONE_STAR].transform, "_imgEvolution");
    _imgEvolutionGrade[(int)EVOLUTION_GRADE.THREE_STAR] = FindChildComponent<PackedSprite>(_imgEvolutionGrade[(int)EVOLUTION_GRADE.TWO_STAR].transform, "_imgEvolution");

    // Clear runs here so a new icon starts with every overlay hidden.
    Clear();
  }

  public void SetData(ItemBase item)
  {
    Clear();
    _item = item;
    if (item == null)
    {
      return;
    }

    SetImage();
    SetItemCount();
    SetGrade();

    // A piece shows only its icon, count, grade and piece mark, and the equipment layers are
    // skipped.
    bool isSetPiece = SetPiece();
    if (true == isSetPiece)
    {
      return;
    }

    if (false == _item._ItemTableInfo.IsEquipmentItem)
    {
      return;
    }

    SetRank();
    SetCompose();
    SetEvolution();
    SetReinforce();

    if (false == _equipMark)
    {
      return;
    }
    // A worn item shows the worn mark instead of the comparison arrow.
    isSetPiece = SetEquipMark();
    if (true == isSetPiece)
    {
      return;
    }
    
    SetCompareItem();
  }

  public void SetData(int itemCode, int itemCount = 0)
  {
    if (itemCode <= 0)
    {
      return;
    }

    // Equipment codes are wrapped in EquipmentItem so SetCompose, SetReinforce and the comparison
    // can read the equipment fields.
    if(ItemTableInfo.GetItemInfo(itemCode).SortType == SortType.Equipment)
      SetData(new EquipmentItem(itemCode, itemCount));
    else
      SetData(new ItemBase(itemCode, itemCount));
  }

  /// <summary>
  /// Builds an icon with no item behind it, and afterEvent is passed on to ChangeSimpleSprite.
  /// Unlike SetData(ItemBase), a count of 1 is shown here, because SetItemCount(int) shows any
  /// count above 0.
  /// </summary>
  public void SetData(int pathKey, int itemCount, int grade, Action<bool> afterEvent = null)
  {
    Clear();

    _item = null;

    if (pathKey > 0)
    {
      _imgItem.gameObject.SetActive(true);
      ChangeSimpleSprite(_imgItem, pathKey, _DEFULAT_SIZE, _DEFULAT_SIZE, false, afterEvent);
    }

    if (itemCount > 0)
    {
      SetItemCount(itemCount);
    }

    // The grade frame is shown even when pathKey is 0 or less and no icon is loaded.
    _imgGradeBG.gameObject.SetActive(true);
    _imgGradeBG.PlayAnim(grade);
  }

  public void SetEquipMark(bool bEquip)
  {
    _imgEquipMark.gameObject.SetActive(bEquip);
  }

  public void SetNewBadge(bool isOn = false)
  {
    if (false == isOn)
    {
      if (null == _imgNewBadge)
      {
        return;
      }

      _imgNewBadge.gameObject.SetActive(false);
      return;
    }

    // The badge is created once, on the first request to show it, and is then reused.
    if (null == _imgNewBadge)
    {
      _imgNewBadge = UIImgNewBadge.Create(transform, new Vector3(-33, 30, -100), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
    }

    _imgNewBadge.gameObject.SetActive(true);
  }

  // 슬롯의 사용 유무에 대한 설정
  public void SetSlot(bool bOpen)
  {
    if (null == _imgSlotBG)
    {
      return;
    }

    _imgSlotBG.gameObject.SetActive(true);
    // Frame 0 marks an open slot and frame 1 a closed one.
    _imgSlotBG.PlayAnim(bOpen ? 0 : 1);
  }

  public enum SELECT_IMG_TYPE
  {
    NONE = -1,
    DEFAULT = 0,
    TEMP = 1,
    // The marks of the equipment transfer screen: the material and the equipment that receives.
    MATERIAL = 2,
    EQUIP_TRANSFER = 3,
  }

  public void SetSelectIcon(bool isSelect, SELECT_IMG_TYPE t = SELECT_IMG_TYPE.DEFAULT)
  {
    if (_imgSelection == null)
      return;

    _imgSelection.gameObject.SetActive(isSelect);

    if (isSelect == false)
      return;

    // NONE still shows the selection image but leaves its current frame unchanged.
    if (t == SELECT_IMG_TYPE.NONE)
      return;

    _imgSelection.PlayAnim((int)t);
  }

  public void SetItemCount(int count)
  {
    // A count of zero or less hides the text but is still stored in _count.
    if (count > 0)
    {
      _txtCount.gameObject.SetActive(true);
      _txtCount.Text = count.ToString();
    }
    else
    {
      _txtCount.gameObject.SetActive(false);
    }

    _count = count;
  }

  public void SetComposeLevel(int lv)
  {
    _imgComposeBG.gameObject.SetActive(true);
    _txtComposeLevel.gameObject.SetActive(true);

    _txtComposeLevel.Text = string.Format("Lv.{0}", lv);
  }

  public void SetReinforceLevel(int lv)
  {
    if (_txtReinforceLevel != null && lv > 0)
    {
      _txtReinforceLevel.gameObject.SetActive(true);
      _txtReinforceLevel.Text = string.Format("+{0}", lv);
    }
  }

  private void SetImage()
  {
    if (_imgItem == null)
    {
      return;
    }
    int pathKey = _item._ItemTableInfo.IconPathKey;
    if (pathKey <= 0)
    {
      return;
    }

    _imgItem.gameObject.SetActive(true);
    ChangeSimpleSprite(_imgItem, pathKey, _DEFULAT_SIZE, _DEFULAT_SIZE, false);
  }

  private void SetItemCount()
  {
    _count = _item._Amount;
    // Amounts of 1 or less are stored but not shown, so a single item has no number.
    if (_item._Amount <= 1)
    {
      return;
    }

    _txtCount.gameObject.SetActive(true);
    _txtCount.Text = _item._Amount.ToString();
  }

  private void SetGrade()
  {
    if (null == _imgGradeBG)
    {
      return;
    }

    _imgGradeBG.gameObject.SetActive(true);
    int grade = _item._ItemTableInfo.GradeInt;
    _imgGradeBG.PlayAnim(grade);
  }

  private void SetRank()
  {
    if (null == _imgRank)
    {
      return;
    }
    ItemRank rank = _item._ItemTableInfo.GetRank;

    if (rank == null)
    {
      return;
    }

    _imgRank.gameObject.SetActive(true);
    // RankValue starts at 1 and the frames start at 0, so rank 1 plays frame 0.
    _imgRank.PlayAnim(((int)(rank.RankValue) - 1));
  }

  private void SetWearImpossible()
  {
    if (null == _imgWearImpossible)
    {
      return;
    }

    if (true == _item._ItemTableInfo.IsEquipable())
    {
      return;
    }

    _imgWearImpossible.gameObject.SetActive(true);
  }

  private void SetEvolution()
  {
    if (null == _groupEvolution)
    {
      return;
    }

    // Both grades count stars. For example, max 2 and current 1 shows two stars, the first enabled
    // and the second disabled, and the third stays hidden.
    int curEvolutionGrade = _item._ItemTableInfo.CurrentEvolutionGrade;
    int maxEvolutionGrade = _item._ItemTableInfo.MaxEvolutionGrade;

    _groupEvolution.gameObject.SetActive(true);
    for (int i = 0; i < (int)EVOLUTION_GRADE.MAX; ++i)
    {
      if (i < maxEvolutionGrade)
      {
        _imgEvolutionGrade[i].gameObject.SetActive(true);
      }
      else
      {
        // Stars at or beyond the max grade stay hidden from Clear.
        continue;
      }

      if (i < curEvolutionGrade)
      {
        _imgEvolutionGrade[i].PlayAnim((int)EVOLUTION_STATE.ENABLE);
      }
      else
      {
        _imgEvolutionGrade[i].PlayAnim((int)EVOLUTION_STATE.DISABLE);
      }
    }

    int moveSize = 14;
    if (_baseEvolvGroupPos == Vector3.zero)
    {
      _baseEvolvGroupPos = _groupEvolution.localPosition;
    }
    // The group moves right by 14 for each missing star. With max 2 it moves (3 - 2) * 14 = 14,
    // and with max 0 it moves 42.
    _groupEvolution.localPosition = new Vector3(_baseEvolvGroupPos.x + ((((int)EVOLUTION_GRADE.MAX) - maxEvolutionGrade) * moveSize), _baseEvolvGroupPos.y, _baseEvolvGroupPos.z);
  }

  private void SetCompose()
  {
    // Only EquipmentItem carries a level, so a plain ItemBase shows no compose level.
    EquipmentItem eqItem = _item as EquipmentItem;
    if (null == eqItem)
    {
      return;
    }

    _imgComposeBG.gameObject.SetActive(true);
    _txtComposeLevel.gameObject.SetActive(true);

    _txtComposeLevel.Text = "Lv." + eqItem._Level;
  }

  private void SetReinforce()
  {
    EquipmentItem eqItem = _item as EquipmentItem;
    
    if (null == eqItem)
    {
      return;
    }

    // An enchant level of 0 leaves the text hidden.
    if (_txtReinforceLevel != null && eqItem._EnchantLevel > 0)
    {
      _txtReinforceLevel.gameObject.SetActive(true);
      _txtReinforceLevel.Text = string.Format("+{0}", eqItem._EnchantLevel);
    }
  }

  private bool SetEquipMark()
  {
    if (null == _imgEquipMark)
    {
      return false;
    }
    EquipmentItem eqItem = _item as EquipmentItem;
    
    if (null == eqItem)
    {
      return false;
    }

    // A zero _ofWearing means the item is not worn, so no mark is shown and SetData goes on to the
    // comparison.
    if (eqItem._ofWearing == 0)
    {
      return false;
    }

    _imgEquipMark.gameObject.SetActive(true);
    return true;
  }

  private void SetCompareItem()
  {
    if (null == _imgCompareArrow)
    {
      return;
    }

    if (false == _item._ItemTableInfo.IsEquipable())
    {
      return;
    }

    int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
    // Compares this item with what the current hero wears in the same equip part. If nothing is
    // worn there, the arrow always points up.
    EquipmentItem targetItem = SingletonBase<ItemManager>.Instance.GetCharacterEquipItem(heroSeq, _item._ItemTableInfo.EquipParts);
    if (null == targetItem)
    {
      _imgCompareArrow.gameObject.SetActive(true);
      _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.UP);
      return;
    }

    EquipmentItem eqItem = _item as EquipmentItem;
    if (null == eqItem)
    {
      return;
    }
    // The arrow stays hidden when the two items have different sort types.
    if (eqItem._ItemTableInfo.SortType != targetItem._ItemTableInfo.SortType)
    {
      return;
    }

    int compareTo = eqItem.GetMaxGearValue();
    int contrastTo = targetItem.GetMaxGearValue();
    if (contrastTo == compareTo)
    {
      return;
    }

    _imgCompareArrow.gameObject.SetActive(true);
    // The arrow points down when the worn item's value is higher. For example, this item at 120
    // and the worn one at 150 gives 150 - 120 = 30 > 0, so DOWN. At 150 against 120 it points UP,
    // and equal values show no arrow.
    if ((contrastTo - compareTo) > 0)
    {
      _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.DOWN);
    }
    else
    {
      _imgCompareArrow.PlayAnim((int)COMPAREITEM_ARROW.UP);
    }
  }

  private bool SetPiece()
  {
    if (null == _imgPiece)
    {
      return false;
    }

    bool isPiece = false;
    if (SortType.Piece == _item._ItemTableInfo.SortType)
    {
      isPiece = true;
    }

    // Set on both branches, so a non-piece item also turns the piece mark off.
    _imgPiece.gameObject.SetActive(isPiece);

    return isPiece;
  }

  public void OnLBtnDown(ref POINTER_INFO ptr)
  {
    // check click event
    if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
      return;

    // Called with this pointer's id before anything else happens on the tap.
    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

    if(_item != null)
    {
      Transform clickTarget = _clickActionTarget;
      if(clickTarget == null)
        clickTarget = transform;

      // The click action is given a scale of 90% of the target's current scale along with the
      // current scale. It uses _clickActionTarget when set, or the icon itself.
      UIContainerRoot.PlayClickAction(clickTarget, clickTarget.localScale * 0.9f, clickTarget.localScale);
      UIContainerRoot.PlayUISound(_clickSound);

      if (_bShowTooltip == true)
      {
        // Opens only after SetToolTip(true, ...) and passes on the close command from
        // SetCmdTooltipClose.
        SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(_item, _eUitype, _targetUI, _cmdCloseTooltip);
      }
    }

    if (_cmdLBtnDown != null)
    {
      _cmdLBtnDown.execute();
    }
  }

  /// <summary>
  /// Frame indices for _imgCompareArrow.
  /// </summary>
  private enum COMPAREITEM_ARROW
  {
    UP = 0,
    DOWN = 1,
  }

#region etc
  private enum EVOLUTION_GRADE
  {
    ONE_STAR = 0,
    TWO_STAR = 1,
    THREE_STAR = 2,
    
    /// <summary>
    /// MAX sets the size of the star array and the number of slots each loop walks.
    /// </summary>
    MAX = 3
  }

  private enum EVOLUTION_STATE
  {
    /// <summary>
    /// Frame indices played on each evolution star.
    /// </summary>
    DISABLE = 0,
    ENABLE = 1,
  }

#endregion
}
