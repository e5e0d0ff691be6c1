/*
 * Base class for UI containers. The static Create overloads either re-push a back-step container
 * already held by UIControlManager, or build one from a resource prefab and attach a
 * UIContainerInfo. AwakeThis then runs a fixed setup order: name, cached transform, scale
 * adjustment, info-driven scaling, anchoring, layering and registration, back-input flag,
 * children, _Awake, and finally a creation event to QuestManager. The half-screen sizes and the
 * width ratio against 1280 are read once, when the type is initialized. Open and Close are sealed:
 * they guard with _isOpened, update the auto-close and back-step lists in UIControlManager, and
 * leave subclass work to OpenProccess and CloseProccess.
 */
using UnityEngine;
using System;

public abstract class UIContainerBase : UIContainerRoot
{
    protected const float _standardScreenWidth = 1280f;
    protected const float _standardScreenHeight = 800f;
    protected const float _defaultLayerPos = 4000f;
    /// <summary>
    /// Screen width divided by 1280; for example, a width of 1920 gives 1.5. Height is not part of
    /// the ratio.
    /// </summary>
    protected static float _resizingRetio;
    /// <summary>
    /// Truncated to int once; for example, a height of 1081 gives 540. Later resolution changes do
    /// not update these values.
    /// </summary>
    protected static int _halfScreenHeight;
    protected static int _halfScreenWidth;

    public UIContainerInfo _UIConainerInfo;

    public bool _IsBackStepUI { get; protected set; }
    public bool _IsActivatedInputBack { get; protected set; }
    /// <summary>
    /// Stays null until AwakeThis assigns base.transform to it.
    /// </summary>
    public Transform transform { get; protected set; }


    /// <summary>
    /// Runs once before the type is first used, so these values reflect the screen at that moment.
    /// </summary>
    static UIContainerBase()
    {
        //현재 해상도 세팅.
        _halfScreenHeight = (int)(Screen.height * 0.5f);
        _halfScreenWidth = (int)(Screen.width * 0.5f);

        //비율 구하기
        _resizingRetio = (float)Screen.width / _standardScreenWidth;
    }

    /// <summary>
    /// Called in AwakeThis after the container info is applied and before SetChild.
    /// </summary>
    abstract protected void SetActivatedInputBack();

    public virtual void OnInputBack()
    {
        Debug.LogError("plz override");
    }

    static public int HalfScreenHeight
    {
        get { return _halfScreenHeight; }
    }

    static public int HalfScreenWidth
    {
        get { return _halfScreenWidth; }
    }

    /// <summary>
    /// A back-step container with this name is reused instead of built. A container that exists but
    /// is not a back-step one falls through, and a second one is built. isNew chooses between
    /// cloning the resource and using the object GetResourcePrefab returns with true.
    /// </summary>
    static protected T Create<T>(string containerName, int pathKey, bool isNew = false, string tag = null) where T : UIContainerBase
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(containerName))
        {
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(containerName))
            {
                // If the stored container is not a T, `as` yields null.
                return SingletonGameObjectBase<UIControlManager>.Instance.RePushBackStepUI(containerName) as T;
            }
        }

        T container = null;
        if (!isNew)
        {
            container = InstantateContainer<T>(pathKey, containerName, tag);
        }
        else
        {
            container = InstantateNewContainer<T>(pathKey, containerName, tag);
        }

        return container;
    }

    /// <summary>
    /// Where a container made by its type's prefab goes: with the windows, over them as a popup, or
    /// over everything.
    /// </summary>
    public enum ContainerIndex
    {
        FrontUI,
        PopupUI,
        HighestUI,
    }

    /// <summary>
    /// The same with a path key held as uint (the UI keys of the UI class).
    /// </summary>
    static protected T Create<T>(string containerName, uint pathKey, bool isNew = false, string tag = null) where T : UIContainerBase
    {
        return Create<T>(containerName, (int)pathKey, isNew, tag);
    }

    /// <summary>
    /// Creates a container from the prefab named after its type.
    /// </summary>
    static protected T Create<T>(string containerName) where T : UIContainerBase
    {
        // For example, a T named MyPopup looks up "UI/Prefabs/Container/MyPopup".
        int pathKey = ResourcePathManager.Instance.FindKey("UI/Prefabs/Container/" + typeof(T).Name);
        return Create<T>(containerName, pathKey);
    }

    /// <summary>
    /// Creates a container from the prefab named after its type and puts it on the layer of its
    /// index.
    /// </summary>
    static protected T Create<T>(string containerName, ContainerIndex containerIndex) where T : UIContainerBase
    {
        T container = Create<T>(containerName);
        if (container == null)
            return null;

        // FrontUI, like any unlisted value, stays on Win1.
        UIConstants.UILayer layer = UIConstants.UILayer.Win1;
        switch (containerIndex)
        {
            case ContainerIndex.PopupUI:
                layer = UIConstants.UILayer.Win9;
                break;
            case ContainerIndex.HighestUI:
                layer = UIConstants.UILayer.Win10;
                break;
        }
        // SetUILayer writes into the info, so it is skipped when there is none.
        if (container._UIConainerInfo != null)
            container.SetUILayer(layer);
        return container;
    }

    /// <summary>
    /// A resource whose tag is not "Untagged" is set up in place, without Instantiate: the
    /// GameObject is renamed and T is expected to be on it already. An untagged resource is cloned,
    /// T is added if missing, and the name and tag arguments are applied to the clone.
    /// </summary>
    static private T InstantateContainer<T>(int pathKey, string containerName, string tag = null) where T : UIContainerBase
    {
        GameObject resource = UIContainerRoot.GetResourcePrefab(pathKey, tag, false);
        if (resource == null)
        {
            return null;
        }
        T container = null;

        if (!resource.CompareTag("Untagged"))
        {
            resource.name = containerName;
            container = resource.GetComponent<T>();
            UIContainerInfo info = container.GetComponent<UIContainerInfo>();
            if (info == null)
            {
                info = container.gameObject.AddComponent<UIContainerInfo>();
            }
            container._UIConainerInfo = info;

            container.AwakeThis();

            return container;
        }
        // In the clone branch the name goes to _name rather than to the GameObject, and an empty
        // name leaves _name for AwakeThis to fall back on the type name.
        GameObject target = UnityEngine.Object.Instantiate(resource) as GameObject;
        if (target == null) { return null; }

        container = target.GetComponent<T>();
        if (container == null)
        {
            container = target.AddComponent<T>();
        }

        if (!string.IsNullOrEmpty(containerName))
        {
            container._name = containerName;
        }

        // Overwrites the tag with the argument, when one is given, after instantiation.
        if (!string.IsNullOrEmpty(tag)) { container.tag = tag; }
        // _UIConainerInfo must be set before AwakeThis, because InitContainerInfo reads it.
        UIContainerInfo nowInfo = container.GetComponent<UIContainerInfo>();
        if (nowInfo == null)
        {
            nowInfo = container.gameObject.AddComponent<UIContainerInfo>();
        }
        container._UIConainerInfo = nowInfo;

        container.AwakeThis();
        return container;
    }

    /// <summary>
    /// Uses the object returned for the shared request directly, with no Instantiate here; the tag
    /// argument only reaches GetResourcePrefab.
    /// </summary>
    static private T InstantateNewContainer<T>(int pathKey, string containerName, string tag = null) where T : UIContainerBase
    {
        GameObject sharedResource = UIContainerRoot.GetResourcePrefab(pathKey, tag, true);

        if (sharedResource == null)
        {
            return null;
        }
        T container = sharedResource.GetComponent<T>();
        if (container == null)
        {
            container = sharedResource.AddComponent<T>();
        }

        UIContainerInfo info = container.GetComponent<UIContainerInfo>();
        if (info == null)
        {
            info = container.gameObject.AddComponent<UIContainerInfo>();
        }
        container._UIConainerInfo = info;

        if (!string.IsNullOrEmpty(containerName))
        {
            container._name = containerName;
        }

        container.AwakeThis();
        return container;
    }

    /// <summary>
    /// transform is assigned before InitContainerInfo because resizing, anchoring and layering all
    /// act on it. SetChild and _Awake run after layout, so subclasses see the container already
    /// placed.
    /// </summary>
    protected void AwakeThis()
    {
        if (string.IsNullOrEmpty(_name))
        {
            SetName(GetType().Name);
        }
        else
        {
            SetName(_name);
        }

        transform = base.transform;
        //UI scale 조정
        if (UnityEngine.Screen.width == 2960 || UnityEngine.Screen.width == 2792)
        {
            if(UnityEngine.Screen.height == 1440)
            {
               transform.localScale = new Vector3(transform.localScale.x * 0.85f, transform.localScale.y* 0.85f, transform.localScale.z);
            }
        }

        InitContainerInfo();
        SetActivatedInputBack();
        SetChild();
        _Awake();
        SendCreateUIcontainerEvent();
    }

    /// <summary>
    /// Unity's Awake does nothing here; setup runs only through AwakeThis, which the Create paths
    /// call.
    /// </summary>
    void Awake()
    {
    }

    private void SendCreateUIcontainerEvent()
    {
        CreateUIContainerEvent createUIConainerEvent = new CreateUIContainerEvent(this);
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, createUIConainerEvent);
    }

    /// <summary>
    /// _IsBackStepUI is reset before anything else. With no info, the container is neither
    /// positioned nor registered with UIControlManager.
    /// </summary>
    private void InitContainerInfo()
    {
        _IsBackStepUI = false;
        if (_UIConainerInfo != null)
        {
            if (_UIConainerInfo._IsResizingByResolution)
            {
                ResizingByResolution();
            }
            SetAnchorPosition(transform, _UIConainerInfo._Anchor);
            SetUILayer(transform, _UIConainerInfo._UILayer);
            if (_UIConainerInfo._IsAddUIControllManager)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.AddUIContainer(this);
            }
        }
    }

    /// <summary>
    /// Moves the target to a screen edge or corner in world space, using the cached half sizes and
    /// keeping its z. For example, on a 1280 by 800 screen, Upper_Left gives (-640, 400, z). None
    /// and unknown values put it at (0, 0, z).
    /// </summary>
    static public void SetAnchorPosition(UnityEngine.Transform target, UIConstants.Anchor anchor)
    {
        if (target == null) { return; }

        Vector3 pos = new Vector3(0, 0, target.position.z);
        switch (anchor)
        {
            case UIConstants.Anchor.Upper_Left:
                pos.x = -_halfScreenWidth;
                pos.y = _halfScreenHeight;
                break;
            case UIConstants.Anchor.Upper_Center:
                pos.x = 0;
                pos.y = _halfScreenHeight;
                break;
            case UIConstants.Anchor.Upper_Right:
                pos.x = _halfScreenWidth;
                pos.y = _halfScreenHeight;
                break;
            case UIConstants.Anchor.Middle_Left:
                pos.x = -_halfScreenWidth;
                pos.y = 0;
                break;
            case UIConstants.Anchor.Middle_Center:
                pos.x = 0;
                pos.y = 0;
                break;
            case UIConstants.Anchor.Middle_Right:
                pos.x = _halfScreenWidth;
                pos.y = 0;
                break;
            case UIConstants.Anchor.Lower_Left:
                pos.x = -_halfScreenWidth;
                pos.y = -_halfScreenHeight;
                break;
            case UIConstants.Anchor.Lower_Center:
                pos.x = 0;
                pos.y = -_halfScreenHeight;
                break;
            case UIConstants.Anchor.Lower_Right:
                pos.x = _halfScreenWidth;
                pos.y = -_halfScreenHeight;
                break;
            case UIConstants.Anchor.None:
                break;
            default:
                break;
        }

        target.position = pos;
    }

    /// <summary>
    /// Records the anchor in the info as well, so _UIConainerInfo must be set.
    /// </summary>
    public void SetAnchorPosition(UIConstants.Anchor anchor)
    {
        _UIConainerInfo._Anchor = anchor;
        SetAnchorPosition(transform, anchor);
    }


    public void SetUILayer(UIConstants.UILayer uiLayer)
    {
        _UIConainerInfo._UILayer = uiLayer;
        SetUILayer(transform, uiLayer);
    }

    /// <summary>
    /// Keeps local x and y and replaces only local z.
    /// </summary>
    static public void SetUILayer(UnityEngine.Transform target, UIConstants.UILayer uiLayer)
    {
        float layerZpos = GetUILayerPostion(uiLayer);
        Vector3 localPos = new Vector3(target.localPosition.x, target.localPosition.y, layerZpos);
        target.localPosition = localPos;
    }

    static public float GetUILayerPostion(UIConstants.UILayer uiLayer)
    {
        // Each layer step is 1000 apart: a layer with int value 0 gives -1000, and value 3 gives
        // -4000.
        return ((int)uiLayer * -1000f) + -1000f;
    }

    virtual protected void _Awake()
    {

    }

    virtual protected void SetChild()
    {

    }

    /// <summary>
    /// Unity's Start forwards to the _Start hook for subclasses.
    /// </summary>
    void Start()
    {
        _Start();
    }

    virtual protected void _Start()
    {

    }

    virtual public void HandleUpdate()
    {

    }

    /// <summary>
    /// Multiplies the current x and y scale rather than setting them, so each call compounds; for
    /// example, a scale of 0.5 at 2560 wide becomes 1.0.
    /// </summary>
    protected void ResizingByResolution()
    {
        UnityEngine.Vector3 scale = transform.localScale;
        scale.x *= _resizingRetio;
        scale.y *= _resizingRetio;
        transform.localScale = scale;
    }

    /// <summary>
    /// A repeat Open does nothing until Close runs. Auto-closing containers are closed before this
    /// one joins that list, so this call does not close itself.
    /// </summary>
    public sealed override void Open()
    {
        if (_isOpened) { return; }
        _isOpened = true;
        if (_UIConainerInfo._IsCloseAllAutoClosingContainer)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.CloseAllAutoClosingContainer();
        }

        if (_UIConainerInfo._IsAutoClosing)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.AddAutoCloseList(this);
        }
        OpenProccess();
    }

    virtual protected void OpenProccess()
    {

    }

    /// <summary>
    /// Removing this container from the back-step list happens before CloseProccess. The last
    /// back-step UI is shown only afterwards, and only when this container was actually removed.
    /// </summary>
    public sealed override void Close()
    {
        if (!_isOpened) { return; }
        _isOpened = false;
        if (_UIConainerInfo._IsAutoClosing)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RemoveAutoClosingContainer(this._name);
        }

        bool isHasBackStepUI = false;
        if (_IsBackStepUI)
        {
            isHasBackStepUI = SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(this._name);
        }

        CloseProccess();
        if (isHasBackStepUI)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.TryShowLastBackStepUI();
        }
    }

    virtual protected void CloseProccess()
    {

    }

    /// <summary>
    /// The flag set here is what makes Close take this container off the back-step list.
    /// </summary>
    virtual protected void BackStepUI()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.PushBackStepUI(this);
        _IsBackStepUI = true;
    }

    /// <summary>
    /// Forwards to the OnActiveBackStepUI hook, which does nothing unless overridden.
    /// </summary>
    public void ActiveLastBackStepUI(bool isActive)
    {
        OnActiveBackStepUI(isActive);
    }

    virtual protected void OnActiveBackStepUI(bool isActive)
    {

    }

    /// <summary>
    /// Logs an error and returns false unless a subclass overrides it.
    /// </summary>
    virtual public bool IsZoomable()
    {
        UnityEngine.Debug.LogError("an undefined override Method");
        return false;
    }
}
