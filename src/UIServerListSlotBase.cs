/*
 * Drives one button in a server list. The caller assigns an index with InsertItem, a label and
 * click handler with SetBtn, and a server number range with SetServerRange. A tap on an unselected
 * button makes it the current selection in an open UIServerList and asks that list to open either
 * its recommended servers or the servers in the stored range. The row prefab is taken from and
 * given back to PrefabPoolManager.
 */
using UnityEngine;
using ProtocolEnum;
using static Constants.Networks.Protocols;
using Constants;

public class UIServerListSlotBase : UILItemChildContainerBase 
{
    public bool _isSelect;
    public int _index;
    /// <summary>
    /// A range of 0 to 0 is what makes a tap open the recommended server list instead of a numbered
    /// range.
    /// </summary>
    public int _minServer;
    public int _maxServer;

    protected UIServerListSlot _uiRoot;

    protected UIButton _serverContainerBtn;
    protected PackedSprite _imgServerList;
    protected SpriteText _txtContainerName;
    protected PackedSprite _imgSelectBg;

    public UIServerListSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {

    }

    /// <summary>
    /// Gives the row's prefab instance back to the pool under this type's name, fetching _uiRoot
    /// first if it was never set.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIServerListSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIServerListSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIServerListSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        UIServerListSlot Obj = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIServerListSlot).ToString()) as UIServerListSlot;
        if (Obj == null)
        {
            return null;
        }

        return Obj.gameObject;
    }

    /// <summary>
    /// Each part is looked up under the one found before it, from button to list image to name text
    /// and select background.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIServerListSlot>();

        _serverContainerBtn = _child.transform.FindChildComponent<UIButton>("_serverContainerBtn");
        _imgServerList = _serverContainerBtn.transform.FindChildComponent<PackedSprite>("_imgServerList");
        _txtContainerName = _imgServerList.transform.FindChildComponent<SpriteText>("_txtContainerName");
        _imgSelectBg = _imgServerList.transform.FindChildComponent<PackedSprite>("_imgSelectBg");
    }
    
    protected override void Initialize()
    {

    }	


    /// <summary>
    /// Marks the slot as used and enables its child object; the clip rect is refreshed only when
    /// the slot belongs to a row root.
    /// </summary>
    public void InsertItem(int index) // !IMPORT
    {
        _index = index;
        _isInit = true;

        EnableChildObject();

        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    /// <summary>
    /// Shows the button, sets its label and routes its input to OnClickEvent.
    /// </summary>
    public void SetBtn(string name)
    {
        _serverContainerBtn.gameObject.SetActive(true);

        SetContainerName(name);
        _serverContainerBtn.SetInputDelegate(OnClickEvent);
    }

    /// <summary>
    /// Does nothing until the child prefab has been attached, since the label text object is looked
    /// up only then.
    /// </summary>
    public void SetContainerName(string name)
    {
        if (_child == null)
        {
            return;
        }

        _txtContainerName.Text = name;
    }

    /// <summary>
    /// A selected button plays frame 1 and shows the select background; an unselected one plays
    /// frame 0 and hides it.
    /// </summary>
    public void SetSelectBtn(bool isSelect)
    {
        _isSelect = isSelect;
        if (isSelect)
        {
            _imgServerList.PlayAnim(1);
            _imgSelectBg.gameObject.SetActive(isSelect);
        }
        else
        {
            _imgServerList.PlayAnim(0);
            _imgSelectBg.gameObject.SetActive(isSelect);
        }
    }

    public void SetServerRange(int minServer, int maxServer)
    {
        _minServer = minServer;
        _maxServer = maxServer;
    }

    /// <summary>
    /// Taps on the button that is already selected are ignored, so reselecting does not reopen the
    /// list.
    /// </summary>
    private void OnClickEvent(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (_isSelect == true)
            return;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIServerList.GetDefaultName()))
        {
            UIServerList uiContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIServerList.GetDefaultName()) as UIServerList;
            uiContainerBase.SetCurrentSelectContianer(this);
            
            // For example a range of 0 to 0 opens the recommended list, while 1 to 10 opens the
            // container for servers 1 through 10.
            if (_minServer == 0 && _maxServer == 0)
            {
                uiContainerBase.OpenRecommendServerList();
            }
            else
            {
                uiContainerBase.OpenServerContainer(_minServer, _maxServer);
            }
        }
    }
}
