/*
 * Shows a paged storage window placed under a bag UI; Create loads the prefab and Setup parents
 * it, lays out a fixed grid of item slots, sets the tip text, reads the page count from the data
 * table and draws the first page. SetPage sorts _itemList according to _equipSort and copies one
 * page of it into the slots, marking empty slots at or past _maxSlot as closed. Pressing a slot
 * runs a CmdStorageSelectItem that calls SelectItem, which moves a shared selection effect onto
 * the matching slot or plays a sound. The arrow buttons keep _pageNum within 1 to _maxPage, and
 * the close button runs the caller's close action before destroying the window.
 */
using UnityEngine;

using Holoville.HOTween;

using System;
using System.Text;
using System.Collections.Generic;

public class UIStorage : UIContainerRoot
{
    /// <summary>
    /// Pairs a slot's UIItem with its open flag; SetSlot stores the flag and forwards it to the
    /// UIItem when one exists.
    /// </summary>
    public class SLOT
    {
        #region Variables
        public UIItem _uiItem;
        public bool _open;
        #endregion
        
        public SLOT()
        {
        }
        
        public void SetSlot(bool open)
        {
            _open = open;
            if (_uiItem != null) {
                _uiItem.SetSlot( _open );
            }
        }
    }
    
    /// <summary>
    /// Bound to a fixed slot index when the slot is built, so slot i always reports i on every
    /// page, and SelectItem reads whatever item that slot holds at the time.
    /// </summary>
    public class CmdStorageSelectItem : CommandPattern
    {
        private UIStorage _wnd;
        private int   _idx;
        
        public CmdStorageSelectItem(UIStorage wnd, int idx)
        {
            _wnd = wnd;
            _idx = idx;
        }
        
        public override void execute()
        {
            if( _wnd != null ) {
                _wnd.SelectItem( _idx );
            }
        }
    }
    
    /// <summary>
    /// Used both as the number of slots built in Setup and as the number of items per page in
    /// SetPage.
    /// </summary>
    protected int _slotTotalCount = 20;
    
    protected List<SLOT> _slotList = new List<SLOT>();
    protected int _pageNum = 1;

    protected BTButton _btnStorageOutBg;
    protected BTButton _btnStorageInBg;
    protected PackedSprite _imgPageBg;
    protected UIButton _btnLeft;
    protected UIButton _btnRight;
    protected SpriteText _txtPage;
    protected PackedSprite _imgLine;
    protected SpriteText _txtTip;

    protected PackedSprite _imgCountBg;
    protected UIButton _btnClose;

    protected PackedSprite _imgStorage;
    protected SpriteText _txtStorageName;
    protected SpriteText _txtStorageCount;
    
    public UIParticleController _imgSelect;
    
    //  한페이지의 슬롯개수
    private readonly int _SLOT_COUNT = 4;
    //  슬롯간격
    private readonly float _SLOT_SX = 89;
    /// <summary>
    /// Negative, so each new row is placed lower than the one above it.
    /// </summary>
    private readonly float _SLOT_SY = -89;
    //  기본(첫 슬롯 위치)
    private readonly float _DEF_SLOT_POS_X = -130;
    private readonly float _DEF_SLOT_POS_Y = 210;
    
    /// <summary>
    /// Set from the count of storage codes in InitMaxPageCount and used as the upper bound for the
    /// right arrow.
    /// </summary>
    protected int _maxPage;  
    protected List<ItemBase> _itemList;
    protected int _maxSlot;
    /// <summary>
    /// Selects the sort order in SetPage: 1 sorts with the Down comparer, and any other value sorts
    /// with the Up comparer.
    /// </summary>
    protected int _equipSort;
    protected Transform _parent;
    protected UIBag    _bag;

    /// <summary>
    /// Invoked by OnClickClose just before the container is destroyed.
    /// </summary>
    protected System.Action _closeAction;

    public static string GetDefaultName()
    {
        return "UIStorage";
    }

    /// <summary>
    /// The prefab's UIStorage component receives the parent, bag and callbacks through Setup before
    /// it is returned.
    /// </summary>
    public static UIStorage Create(Transform parent, UIBag bag, System.Action<UIStorage> openAction, System.Action closeAction)
    {
        GameObject go  = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351191 , null , true ) as GameObject;
        UIStorage storage = go.GetComponent<UIStorage>();
        storage.Setup(parent, bag, openAction, closeAction);
        return storage;
    }
    
    protected void Awake()
    {
        SetChild();
    }
    
    protected void SetChild()
    {
        _btnStorageOutBg = FindChildComponent<BTButton>(transform, "_btnStorageOutBg");
        _btnStorageInBg = FindChildComponent<BTButton>(_btnStorageOutBg.transform, "_btnStorageInBg");
        _imgPageBg = FindChildComponent<PackedSprite>(_btnStorageInBg.transform, "_imgPageBg");
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickLeft );
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickRight );
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _imgLine = FindChildComponent<PackedSprite>(_btnStorageInBg.transform, "_imgLine");
        _txtTip = FindChildComponent<SpriteText>(_btnStorageOutBg.transform, "_txtTip");
        
        _imgCountBg = FindChildComponent<PackedSprite>(transform, "_imgCountBg");
        _btnClose = AddInputDelegate<UIButton>(_imgCountBg.transform, "_btnClose", OnClickClose );

        _imgStorage = FindChildComponent<PackedSprite>(_imgCountBg.transform, "_imgStorage");
        _txtStorageName = FindChildComponent<SpriteText>(_imgCountBg.transform, "_txtStorageName");
        _txtStorageCount = FindChildComponent<SpriteText>(_txtStorageName.transform, "_txtStorageCount");
    }
    
    /// <summary>
    /// Slot positions follow col = i % 4 and row = i / 4; for i = 5 that gives x = 89 - 130 = -41
    /// and y = -89 + 210 = 121, and for i = 19 it gives x = 137 and y = -146.
    /// </summary>
    public void Setup(Transform parent, UIBag bag, System.Action<UIStorage> openAction, System.Action closeAction)
    {
        _parent = parent;
        _bag = bag;
        _closeAction = closeAction;
        
        transform.parent = _parent;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(-435, -70, -600);
         
        int row = 0;
        int col = 0;
        Vector2 v;
        
        for (int i = 0; i < _slotTotalCount; i++) {
            col = i % _SLOT_COUNT;
            row = i / _SLOT_COUNT;
            v.x = col * _SLOT_SX + _DEF_SLOT_POS_X;
            v.y = row * _SLOT_SY + _DEF_SLOT_POS_Y;
                
            SLOT slot = new SLOT();
            slot._uiItem = UIItem.Create(_btnStorageInBg.transform, v, 0.8f);
            slot._uiItem.SetCmdLBtnDown( new CmdStorageSelectItem( this, i ) );
                
            _slotList.Add( slot );
        }
        
        _txtTip.Text = LocalizationUtil.GetMent(920249002);

        GetItemList();
        InitMaxPageCount();
        SetPage();
        
        // openAction runs last, after the first page has been drawn.
        if (openAction != null) {
            openAction(this);
        }   
    }

    /// <summary>
    /// An index outside the slot list is ignored; a slot holding an item moves the selection effect
    /// onto it, an empty closed slot plays a sound, and an empty open slot does nothing.
    /// </summary>
    public void SelectItem( int idx )
    {
        if( _slotList == null || _slotList.Count <= 0 ) {
            return;
        }
        
        if ( idx < 0 || idx >= _slotList.Count ) {
            return;
        }
        
        if( _slotList[idx]._uiItem._item != null) {
            SetItemToolTip( _slotList[idx]._uiItem._item );
        } else {
            
            if (!_slotList[idx]._open) {
                PlayUISound(UIConstants.UISound.button_basic, 1f);
            }
            
        }
    }
    
    /// <summary>
    /// The page count equals the number of codes returned for the inventory category with 910; if
    /// no codes come back, the label reads "1 / 0".
    /// </summary>
    private void InitMaxPageCount()
    {
        List<int> storageCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Inventory), 910);

        _maxPage = storageCodes.Count;
    }
    
    public void GetItemList()
    {
    }
    
    /// <summary>
    /// With isItemRefresh the item list is re-read first; the bag's tooltip is closed each time
    /// before the label and slots are redrawn.
    /// </summary>
    public void SetPage(bool isItemRefresh = false)
    {
        if (isItemRefresh) {        
            GetItemList();          
        }
        
        //  툴팁 감추고
        _bag.CloseToolTip();
        
        StringBuilder pageMent = new StringBuilder();

        pageMent.Append(_pageNum);
        pageMent.Append(" / ");
        pageMent.Append(_maxPage);
        
        _txtPage.Text = pageMent.ToString();
        pageMent.Length = 0;
        
        
        int counts = 0;
        if (_itemList != null) {
            counts = _itemList.Count;
            switch (_equipSort) { 
            case 0:
                _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                break;
            case 1:
                _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelDown());
                break;
            default :
                _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                break;
            }
        }
            
        bool open = true;
        ItemBase item = null;
            
        for (int i = 0; i < _slotTotalCount; i++) {
            // Maps a slot onto the whole item list; on page 2, slot 3 reads item 3 + 20 = 23.
            int index = i + (_pageNum - 1) * _slotTotalCount;
            item = null;
            open = true;
            // A slot with an item is open, an empty slot at an index of _maxSlot or higher is
            // closed, and any other empty slot stays open.
            if (index < counts) {
                item = _itemList[index];
            } else if (index >= _maxSlot) {
                open = false;
            }
            _slotList[i]._uiItem.SetData(item);
            _slotList[i]._uiItem.SetToolTip(true, eUI_TYPE.STORAGE, null);
            _slotList[i].SetSlot(open);
        }
    }
    
    public void SetItemToolTip( ItemBase item )
    {
        SetSelectSlot( item , false );
    }
    
    /// <summary>
    /// With isDirect the effect is only hidden; otherwise it is created on first use, every slot
    /// whose item sequence matches is visited so the effect ends on the last match, and it is
    /// hidden when nothing matches.
    /// </summary>
    public void SetSelectSlot( ItemBase selectedSlot , bool isDirect = false )
    {
        if( isDirect )
        {
            if( _imgSelect  != null )
                _imgSelect.gameObject.SetActive(false);
        }
        else
        {
            if( _imgSelect == null )
            {
                CreateSelectImg();
            }
            
            bool selectStuff = false;
            
            int i = 0;
            for (; i < _slotList.Count; i++)
            {
                if( _slotList[i]._uiItem._item != null && selectedSlot != null && _slotList[i]._uiItem._item._ItemSequence == selectedSlot._ItemSequence )
                {
                    selectStuff = true;
                    SetSelectImg(_slotList[i]._uiItem.transform );
                }
            }
            
            if( selectStuff == false && _imgSelect != null )
                    _imgSelect.gameObject.SetActive(false);
        }
    }
    
    
    private void OnClickReposition(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform); 
            PlayUISound(UIConstants.UISound.effect_array, 1f);

            // Switches _equipSort between 0 and 1 and redraws, so each press reverses the sort
            // order.
            _equipSort = (_equipSort + 1) % 2;
            SetPage();
        }
    }

    private void OnClickLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform); 
            PlayUISound(UIConstants.UISound.button_arrow, 1f);

            // Going left from page 1 stays on page 1.
            _pageNum = (_pageNum - 1) > 0 ? _pageNum - 1 : 1;
            SetPage();
        }
    }

    private void OnClickRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform); 
            PlayUISound(UIConstants.UISound.button_arrow, 1f);

            // Going right from the last page stays on _maxPage.
            _pageNum = (_pageNum + 1) > _maxPage ? _maxPage : _pageNum + 1;
            SetPage();
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform); 
            PlayUISound(UIConstants.UISound.button_basic, 1f);
            
            // The callback runs before DestroyContainer, while this window still exists.
            if (_closeAction != null) {
                _closeAction();
            }
            
            DestroyContainer();
        }
    }
    
    /// <summary>
    /// Redraws the current page after re-reading the item list.
    /// </summary>
    public override void  Refresh()
    {
        SetPage( true );
    }
    
    /// <summary>
    /// Records the effect in _UnloadPathKeyParticle under the same resource key it was loaded with,
    /// then sets its size to 180.
    /// </summary>
    protected void CreateSelectImg()
    {
        _imgSelect = CreateChild<UIParticleController>(transform , 
                                                        567709 , 
                                                        "UIBtnBagSelectEffect" ,
                                                        new Vector3(0f,0f, 0f) );
        _UnloadPathKeyParticle.Add( _imgSelect , 567709 );
        _imgSelect.SetResize(180);
    }
    
    /// <summary>
    /// Reparents the effect to the chosen slot, resets its scale, offsets it -80 on z from the
    /// slot, then shows it and plays it from the start.
    /// </summary>
    protected void SetSelectImg( Transform target )
    {
        _imgSelect.transform.parent = target;
        _imgSelect.transform.localScale = new Vector3(1f,1f,1f);

        _imgSelect.transform.localPosition = new Vector3(0f,0f,-80f);
        _imgSelect.gameObject.SetActive(true);
        _imgSelect.Play();
    }
}
