/*
 * Shows an NPC speech bubble whose text can count down a remaining time. Create loads the prefab,
 * attaches the component and passes an optional message to Setup. SetText stores that message and
 * prints it. Once SetRemainTime sets a positive value, Update reprints the stored message every
 * frame with the time text inserted through GameUtil.InsertName. Awake resolves the sprite, bubble
 * and text chain that PrintText writes into.
 */
using UnityEngine;

public class UIEventForm_NPC : UIContainerRoot
{
    #region UnityInspector
    private PackedSprite _imgNpc;
    private BTButton _bgNPCTalkBox;
    private UIText _txtNPCTalkBox;
    #endregion

    /// <summary>
    /// The message is kept as a template so that each countdown redraw starts from the original
    /// text, not from the last printed one.
    /// </summary>
    private string _mentText;
    /// <summary>
    /// Zero turns off the countdown in Update, and Setup resets it to zero.
    /// </summary>
    private float _remainTime;

    #region Static Method
    public static string GetDefaultName()
    {
        return "UIEventForm_NPC";
    }

    public static UIEventForm_NPC Create(string txtMent = "")
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351393, null, true);
        UIEventForm_NPC retVal = prefab.AddComponent<UIEventForm_NPC>();
        retVal.Setup(txtMent);
        return retVal;
    }
    #endregion

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgNpc = FindChildComponent<PackedSprite>(this.transform, "_imgNpc");
        _bgNPCTalkBox = FindChildComponent<BTButton>(_imgNpc.transform, "_bgNPCTalkBox");
        _txtNPCTalkBox = FindChildComponent<UIText>(_bgNPCTalkBox.transform, "_txtNPCTalkBox");
    }

    public void Setup(string txtMent)
    {
        _remainTime = 0f;

        // An empty message skips SetText and leaves the bubble text unchanged.
        if (txtMent != "" && txtMent != string.Empty && txtMent != null)
            SetText(txtMent);
    }

    //////////////////////////////////////////////////////////////////////////

    public void SetText(string txtMent)
    {
        _mentText = txtMent;
        PrintText(_mentText);
    }

    public void SetRemainTime(float remainTime)
    {
        _remainTime = remainTime;
    }

    //////////////////////////////////////////////////////////////////////////

    private void PrintText(string txtMent)
    {
        _txtNPCTalkBox.Text = txtMent;
    }

    private void PrintRemainTime(float remainTime)
    {
        // Clamps overshoot to zero. For example, 5 seconds set and 7 seconds passed gives -2,
        // which is printed as 0.
        if (remainTime < 0)
            remainTime = 0f;

        string dateText = GameUtil.GetTimeText((int)remainTime);
        PrintText(GameUtil.InsertName(_mentText, dateText));
    }

    public bool HasName(string txtMent)
    {
        // Plain substring test for the [NAME] placeholder in the given string; it does not read
        // the stored message.
        if (txtMent.Contains("[NAME]") == true)
            return true;

        return false;
    }

    //////////////////////////////////////////////////////////////////////////

    private void Update()
    {
        // _remainTime is not decremented here. Each frame subtracts the elapsed time from
        // UIEventBase.GetPassedTime from the value that was set.
        if (_remainTime > 0f)
            PrintRemainTime(_remainTime - UIEventBase.GetPassedTime());
    }
}
