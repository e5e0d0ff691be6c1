/*
 * Builds one selectable row of the server list. Create loads the row prefab, parents it at the
 * given offset with unit scale and calls Setup, while Awake binds the child sprites and the tap
 * handler. Setup picks the slot frame from the button type and fills the name and state through
 * SetServerInfo. A tap records the row's server as the current selection and asks an open
 * UIServerList to open it.
 */
using UnityEngine;

public class UIServerInfo : UIContainerRoot
{
    public enum BtnType
    {
        RecentServer,
        CommonServer,
    }

    public UIButton _serverBtn;

    protected PackedSprite _imgServerSlot;
    protected SpriteText _txtServerName;
    protected PackedSprite _imgServerState;
    protected PackedSprite _imgNew;

    private ServerInfo _serverInfo;

    public static string GetDefaultName() { return "UIServerInfo"; }
    

    public static UIServerInfo Create(Transform target , Vector3 offset, BtnType btnType, ServerInfo serverInfo = null)
    {
        GameObject uiObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(980002) as GameObject;
        uiObj.transform.parent = target;
        uiObj.transform.localPosition = offset;
        uiObj.transform.localScale = new Vector3(1, 1, 1);

        UIServerInfo serverInfoUI = uiObj.GetComponent<UIServerInfo>();
        serverInfoUI.Setup(btnType, serverInfo);
        return serverInfoUI;
    }

    void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _serverBtn = FindChildComponent<UIButton>(transform, "_serverBtn");
        _imgServerSlot = FindChildComponent<PackedSprite>(_serverBtn.transform, "_imgServerSlot");
        _serverBtn.SetInputDelegate(OnClickServerBtn);
        _txtServerName = FindChildComponent<SpriteText>(_imgServerSlot.transform, "_txtServerName");
        _imgServerState = FindChildComponent<PackedSprite>(_serverBtn.transform , "_imgServerState");
        _imgNew = FindChildComponent<PackedSprite>(_serverBtn.transform, "_imgNew");
 
    }

    public void Setup(BtnType btnType , ServerInfo serverInfo)
    {
        // A null server leaves the slot frame and texts as they were, and leaves _serverInfo
        // unset.
        if (serverInfo == null) return;

        switch (btnType)
        {
            // Frame 0 marks an ordinary server and frame 1 a recent one.
            case BtnType.CommonServer:
                _imgServerSlot.PlayAnim(0);
                break;
            case BtnType.RecentServer:
                _imgServerSlot.PlayAnim(1);
                break;
        }
        _serverInfo = serverInfo;
        SetServerInfo(_serverInfo); 
    }

    public void SetServerInfo(ServerInfo serverInfo)
    {
        if (serverInfo == null) return;

        _serverInfo = serverInfo;

        int serverNameCode = serverInfo.GetServerNameCode();
        _txtServerName.Text = LocalizationUtil.GetMent(serverNameCode);

        // The server state number is used directly as the animation frame index of the state
        // sprite.
        _imgServerState.PlayAnim(serverInfo._serverState); 
    }

    private void OnClickServerBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The selection is stored before the list check, so it is kept even when no
            // UIServerList container exists.
            SingletonBase<ServerListManager>.Instance._curSelectInfo = _serverInfo;

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIServerList.GetDefaultName()))
            {
                UIServerList serverList = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIServerList.GetDefaultName()) as UIServerList;

                if (serverList != null)
                {
                    serverList.OpenCurSelectedServer();
                }
            }

        }

    }
}
