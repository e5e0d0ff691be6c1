/*
 * Builds a one-card purchase result inside a scroll list. UIResultBuyItemRoot owns a single
 * UIResultBuyItemBase slot. A caller gets that slot from GetEmptySlot or GetSlot and passes an
 * ItemBase or a PetInfo to InsertResultItemSlot, which marks the slot taken and enables its child.
 * The overrides supply the child's parts: GetChildResource takes a pooled UIResultBuyItemSlot
 * prefab, SetChildObject binds its sprites and texts by name, and Initialize fills the card from
 * those fields and from _item or _petitem. Particle effects are registered with the root while the
 * card shows, and DetachChildObject removes them before the prefab goes back to the pool.
 */
using UnityEngine;
using static UIContainerRoot;
using OBTARIX;

/// <summary>
/// Card shown for a newly bought item or pet; exactly one of _item and _petitem is set, and
/// Initialize picks the matching display.
/// </summary>
public class UIResultBuyItemBase : UILItemChildContainerBase
{
    /// <summary>
    /// Component on the pooled prefab. It also serves as the pool handle, because DetachChildObject
    /// hands it back to PrefabPoolManager under the UIResultBuyItemSlot type name.
    /// </summary>
    protected UIResultBuyItemSlot         _uiRoot;
    /// <summary>
    /// These are found by name under the child in SetChildObject. They nest frame, then slot, then
    /// grade, so each lookup depends on the one before it.
    /// </summary>
    protected PackedSprite                _imgFrame;
    protected SpriteText                  _txtName;
    protected PackedSprite                _imgtop;
    protected SpriteText                  _txtHint;
    protected PackedSprite                _imgSlot;
    protected PackedSprite                _imgGrade;
    protected SpriteText                  _txtNum;

    /// <summary>
    /// Initialize tests _item before _petitem, so if both were ever set the item would be shown.
    /// </summary>
    ItemBase                              _item = null;
    /// <summary>
    /// _uiItem and _uiPet are the icons built in SetInfo and SetPetInfo; Destory releases whichever
    /// one exists.
    /// </summary>
    UIItem                                _uiItem = null;
    PetInfo                               _petitem = null;
    UIPetIcon                             _uiPet = null;
    /// <summary>
    /// Each key is passed to UIContainerRoot.CreateChild together with a resource name. A
    /// _effectGradeKey of 0 means no grade effect was made this round.
    /// </summary>
    protected int                         _effectKey = 0;
    protected UIParticleController        _effect = null;
    protected int                         _effectGradeKey = 0;
    protected UIParticleController        _effectGrade = null;

    public UIResultBuyItemBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    /// <summary>
    /// Grade and base effects were registered with the root, so they are removed before the prefab
    /// goes back to the pool.
    /// </summary>
    protected override void DetachChildObject()
    {
        // If _uiRoot is still null, it is fetched from _child here so the prefab can still be
        // returned to the pool.
        if ( null == _uiRoot )
            _uiRoot = _child.GetComponent<UIResultBuyItemSlot>();

        if( null != _uiRoot )
        {
            if (_effect != null)
            {
                _uiLitemRoot.RemoveChildren(_effect.gameObject);
            }

            if (_effectGrade != null)
            {
                _uiLitemRoot.RemoveChildren(_effectGrade.gameObject);
            }

            // The pool key is the type name string, the same one GetChildResource asks for, so a
            // detached prefab is the one a later card gets back.
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIResultBuyItemSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        // The path key comes from the slot prefab type, so every card of this kind shares one
        // resource.
        return UIResultBuyItemSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // Takes a pooled UIResultBuyItemSlot. An empty pool or an entry of another type (through
        // the as-cast) returns null here.
        UIResultBuyItemSlot uiRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIResultBuyItemSlot).ToString()) as UIResultBuyItemSlot;
        if (uiRoot == null)
            return null;
        return uiRoot.gameObject;
    }

    protected override void SetChildObject()
    {
        if ( null != _child )
        {
            // The lookups are chained, each one searching under a parent found just before it.
            // _imgFrame must resolve before _txtName, _imgSlot and _imgtop, and _imgSlot before
            // _imgGrade and _txtNum.
            _uiRoot         = _child.GetComponent<UIResultBuyItemSlot>();

            _imgFrame       = FindChildComponent<PackedSprite> (_child.transform, "_imgFrame");
            _txtName        = FindChildComponent<SpriteText>   (_imgFrame.transform, "_txtName");
            _imgSlot        = FindChildComponent<PackedSprite> (_imgFrame.transform, "_imgSlot");
            _imgGrade       = FindChildComponent<PackedSprite> (_imgSlot.transform, "_imgGrade");

            _imgtop         = FindChildComponent<PackedSprite> (_imgFrame.transform, "_imgtop");
            _txtHint        = FindChildComponent<SpriteText>   (_imgtop.transform, "_txtHint");

            _txtNum         = FindChildComponent<SpriteText>   (_imgSlot.transform, "_txtNum");

            Reset();
        }
    }

    void Reset()
    {
    }

    protected override void Initialize()
    {
        // If neither _item nor _petitem is set, nothing is filled and the card stays blank.
        if (null != _item)
        {
            SetInfo();
        }
        else if (null != _petitem)
        {
            SetPetInfo();
        }
    }

    public void InsertResultItemSlot(ItemBase item)
    {
        // _isInit is what GetEmptySlot checks, so the slot counts as taken from this point on.
        _isInit = true;
        _item = item;
        _petitem = null;

        // The data fields are assigned before EnableChildObject, so anything it triggers already
        // sees the new item.
        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// Clearing _item keeps Initialize from showing the previous item when a pet is inserted.
    /// </summary>
    public void InsertResultItemSlot(PetInfo item)
    {
        _isInit = true;
        _petitem = item;
        _item = null;

        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    void SetInfo()
    {
        _txtName.SetColor(_item._ItemTableInfo.GradeColor(true));
        _txtName.Text = _item._ItemTableInfo.ItemName;

        // A positive ItemTypeCode shows the top tag with the type name; zero or a negative code
        // hides it. Both the GameObject and the sprite component are switched on, so the tag
        // appears even if either one was off.
        if (_item._ItemTableInfo.ItemTypeCode > 0)
        {
            _imgtop.gameObject.SetActive(true);
            _imgtop.enabled = true;

            _txtHint.Text = _item._ItemTableInfo.ItemType;
        }
        else
        {
            _imgtop.gameObject.SetActive(false);
        }

        // The count text is always blanked; these cards show no quantity.
        _txtNum.Text = string.Empty;
        // The icon is created under the child and then reparented under the grade image, keeping
        // its local position but forcing z to -40 to draw above the -20 and -30 effects.
        _uiItem = UIItem.Create(_child.transform, new Vector2(0.3f, 0.3f), 1.12f);
        _uiItem.SetData(_item);
        Vector3 slotIconPos = _uiItem.transform.localPosition;
        slotIconPos.z = -40f;
        _uiItem.transform.parent = _imgGrade.transform;
        _uiItem.transform.localPosition = slotIconPos;

        // The prefab's own animation replays every time a card is filled, and the effects start
        // after it.
        _child.animation.Play();

        PlayGradeEffect();
    }

    void SetPetInfo()
    {
        // The pet's name is looked up by _petCode through its name_code in DataTable, then
        // localised.
        int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petitem._petCode, "name_code");
        _txtName.SetColor(_petitem.GradeColor());
        _txtName.Text = LocalizationUtil.GetName(nameCode);

        // Pet cards never show the type tag.
        _imgtop.gameObject.SetActive(false);

        _txtNum.Text = string.Empty;
        _uiPet  = UIPetIcon.Create(_child.transform, new Vector2(0.3f, 0.3f), 1.4f);
        // The third argument is true when the pet is not summoned, and the piece count is passed
        // last.
        _uiPet.SetData(_petitem, false, _petitem.IsPetSummon == false, _petitem._petPieceCount);
        // This is the same reparenting as in SetInfo: the local position is kept and z is set to
        // -40.
        Vector3 slotIconPos = _uiPet.transform.localPosition;
        slotIconPos.z = -40f;
        _uiPet.transform.parent = _imgGrade.transform;
        _uiPet.transform.localPosition = slotIconPos;

        _child.animation.Play();

        PlayGradeEffect();
    }

    /// <summary>
    /// _effectGradeKey is cleared first, so a card of a rank outside 2 to 4 plays no grade effect;
    /// ranks 4, 3 and 2 map to effects A, B and C.
    /// </summary>
    void PlayGradeEffect()
    {
        // The base effect is created every time, at z -20 under the child. It is added to the root
        // only at the end, after any grade effect.
        _effectKey = 4013;
        _effect = UIContainerRoot.CreateChild<UIParticleController>(_child.transform, _effectKey, "UIResultBuyRuneSlotEffect", new Vector3(0f, 0f, -20f));
        _effect.Play();
        _effectGradeKey = 0;

        if(_item != null)
        {
            if (_item._ItemTableInfo.GetRank != null)
            {
                string resPath = string.Empty;
                // RankValue is cast to int before the switch. A rank of 5, for example, matches no
                // case, the key stays 0, and only the base effect plays.
                switch ((int)_item._ItemTableInfo.GetRank.RankValue)
                {
                    case 4:
                        _effectGradeKey = 4014;
                        resPath = "UIResultBuyRuneSlotEffectA";
                        break;

                    case 3:
                        _effectGradeKey = 4015;
                        resPath = "UIResultBuyRuneSlotEffectB";
                        break;

                    case 2:
                        _effectGradeKey = 4016;
                        resPath = "UIResultBuyRuneSlotEffectC";
                        break;
                }

                if (0 < _effectGradeKey)
                {
                    // Grade effects sit 25 units above centre at z -30, between the base effect at
                    // -20 and the icon at -40.
                    _effectGrade = UIContainerRoot.CreateChild<UIParticleController>(_child.transform, _effectGradeKey, resPath, new Vector3(0f, 25f, -30f));
                    _effectGrade.Play();
                    _uiLitemRoot.AddChildren(_effectGrade.gameObject);
                }
            }
        }

        if(_petitem != null)
        {
            string resPath = string.Empty;
            // Pets switch on _petRank directly, using the same keys and resources as items.
            switch (_petitem._petRank)
            {
                case 4:
                    _effectGradeKey = 4014;
                    resPath = "UIResultBuyRuneSlotEffectA";
                    break;
                
                case 3:
                    _effectGradeKey = 4015;
                    resPath = "UIResultBuyRuneSlotEffectB";
                    break;
                
                case 2:
                    _effectGradeKey = 4016;
                    resPath = "UIResultBuyRuneSlotEffectC";
                    break;
            }

            if (0 < _effectGradeKey)
            {
                _effectGrade         = UIContainerRoot.CreateChild<UIParticleController>(_child.transform, _effectGradeKey, resPath, new Vector3(0f, 25f, -30f));
                _effectGrade.Play();
                _uiLitemRoot.AddChildren(_effectGrade.gameObject);
            }
        }

        // These two calls run after both branches, so the base effect is registered and the clip
        // rect refreshed even when no grade effect was made.
        _uiLitemRoot.AddChildren(_effect.gameObject);
        _uiLitemRoot.RefreshClipedRect();
    }

    public void Destory()
    {
        // The item icon is closed through UIItem.Close, while the pet icon's GameObject is
        // destroyed outright.
        if( _uiItem != null )   {
            _uiItem.Close();
        }
        if( _uiPet != null )   {
            Object.Destroy(_uiPet.gameObject);
        }
    }
}

public class UIResultBuyItemRoot : UILItemRoot
{
    /// <summary>
    /// There is only one slot, so GetEmptySlot returns null once that slot's _isInit is set.
    /// </summary>
    UIResultBuyItemBase[] _slot = new UIResultBuyItemBase[1];

    public static UIResultBuyItemRoot Create(UIScrollList targetScroll)
    {
        // The root is created with 200 and the scroll list's viewable height.
        UIResultBuyItemRoot newRoot = Create<UIResultBuyItemRoot>(GetDefaultName(), targetScroll, 200f, targetScroll.viewableArea.y);
        return newRoot;
    }

    override protected void _Awake()
    {
        // The slot is created in _Awake at the root's origin. The root then forwards enable,
        // release and frame update calls to every slot.
        _slot[0] = new UIResultBuyItemBase("slot", this, new Vector3(0f, 0f, 0f));
    }
    
    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            _slot[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            _slot[i].ReleaseChildObject();
        }
    }

    /// <summary>
    /// Returns the first slot not yet filled, or null when all are in use.
    /// </summary>
    public UIResultBuyItemBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (false == _slot[i]._isInit)
                return _slot[i];
        }
        return null;
    }

    /// <summary>
    /// Out-of-range indexes give null instead of throwing; negative ones are not checked.
    /// </summary>
    public UIResultBuyItemBase GetSlot(int idx=0)
    {
        if (_slot.Length <= idx)
            return null;
        return _slot[idx];
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            _slot[i].Update();
        }
    }

    public static string GetDefaultName()
    {
        return "UIResultBuyItemRoot";
    }
}
