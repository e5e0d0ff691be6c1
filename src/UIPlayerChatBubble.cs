/*
 * Shows a chat bubble above a player in the village. Create builds one container per nick, runs
 * Setup and registers the bubble with the village controller. Setup sets the text, sizes the
 * background to fit it and starts a timer. UpdateVisible hides the bubble once the time limit
 * passes, or while back-step UI or quick-move mode is active. SetPosition places the bubble over
 * the parent object's head in UI coordinates.
 */
using UnityEngine;

public class UIPlayerChatBubble : UISquarePlayerNameBase
{
    /// <summary>
    /// Seconds a bubble stays visible after Setup. It is compared against Time.time.
    /// </summary>
    protected const float _limitTime = 3f;

    protected Transform _container;
    protected BTButton _imgBg;
    protected DynamicFont _txtChat;

    protected bool _IsShowing;
    protected float _currentTime;

    public UIPlayerChatBubble()
    {

    }

    static public string GetDefaultName()
    {
        return "UIPlayerChatBubble";
    }

    static public UIPlayerChatBubble Create(string nick, string message, Transform parent)
    {
        // With no parent, nothing is created and null is returned, so callers must handle null.
        if (parent == null)
            return null;

        // create
        UIPlayerChatBubble ui = UIContainerBase.Create<UIPlayerChatBubble>(GetDefaultName() + nick, 1100006, false, null);

        ui.Setup(nick, message, parent);

        VillageManager.MyVillageController vc = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        // The bubble is registered only when the active controller is a MyVillageController.
        if (vc != null)
            vc.AddNick(nick, ui);

        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container = UIContainerRoot.FindChildComponent<Transform>(transform, "_container");
        _imgBg = UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBg");
        _txtChat = UIContainerRoot.FindChildComponent<DynamicFont>(_imgBg.transform, "_txtChat");
    }

    public void Setup(string nick, string message, Transform parent)
    {
        _nick = nick;
        _parent = parent;

        _txtChat.Text = message;

        const float margin = 30f;
        // The background height follows the text. A text 40 units tall gives a 70-unit background.
        _imgBg.height = _txtChat.Size.y + margin;

        _IsShowing = true;
        // Each Setup resets the start time, so a new message restarts the three-second window.
        _currentTime = Time.time;
        _container.gameObject.SetActive(true);

        Open();
        AddSortUIOrController();
    }

    protected override void RefreshLevel(int[] level)
    {

    }

    protected override void UpdateVisible()
    {
        bool isTargetVillage = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() || SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove;

        if (isTargetVillage == true)
        {
            // Only Setup turns the container back on. Once hidden here or by the timer, it stays
            // hidden until the next message.
            _container.gameObject.SetActive(false);
            return;
        }

        // Setup at time 10.0 keeps the bubble until 13.0, when it hides.
        if (_IsShowing == true && Time.time - _currentTime >= _limitTime)
        {
            _IsShowing = false;
            _container.gameObject.SetActive(false);
        }
    }

    protected override void SetPosition(float posZ)
    {
        // Without a camera or a parent, the position is left unchanged.
        if (SingletonBase<CameraManager>.Instance._mainCamera._camera == null)
            return;

        if (_parent == null)
            return;

        ObjectBase ob = _parent.GetComponent<ObjectBase>();
        if (ob == null)
        {
            Debug.LogError("parentObj==null");
            return;
        }

        // The object's height lifts the anchor to the top of the object. The bubble is then raised
        // a further 10 units.
        Vector3 heightStrokeEffect = new Vector3(0f, ob._Height, 0f);

        var pos = UIControlManager.PositionToUICoordinate(_parent.position + heightStrokeEffect, _UIConainerInfo._UILayer);
        pos.y += 10.0f;
        pos.z += posZ;

        transform.position = pos;
    }
}
