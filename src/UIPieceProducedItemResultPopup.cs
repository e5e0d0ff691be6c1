/*
 * Shows the outcome of producing an equipment item. Create opens the popup and passes a serial to
 * SetData, which looks the item up for the current hero and fills the name, icon and up to five
 * option lines. It plays a sound chosen by the item's grade, and above grade 2 it also sends a
 * chat notice. SetData depends on the fields that SetChild binds. Both the back input and the done
 * button close the popup through CloseProccess, which refreshes the production screen's alarm
 * image and then destroys this container.
 */
using UnityEngine;

public class UIPieceProducedItemResultPopup : UIContainerBase
{
    /// <summary>
    /// Number of option text slots. The prefab needs children _txtOption0 through _txtOption4 under
    /// _groupOptions, because SetChild builds those names from this count.
    /// </summary>
    readonly int OPTION_MAX = 5;

    SpriteText _txtItemName;
    UIText[] _txtOptions;
    UIItem _uiItem;
    UIButton _btnOK;

    public UIPieceProducedItemResultPopup()
    {

    }

    static public string GetDefaultName()
    {
        return "UIPieceProducedItemResultPopup";
    }

    static public UIPieceProducedItemResultPopup Create(string serial)
    {
        // create
        UIPieceProducedItemResultPopup ui = UIContainerBase.Create<UIPieceProducedItemResultPopup>(GetDefaultName(), 568327, false, null);

        ui.SetData(serial);

        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // Enables back-key handling, which is routed to OnInputBack and closes the popup.
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {

    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void SetChild()
    {
        base.SetChild();

        // The panel is found through its _btnBg button, and every other child is looked up beneath
        // it.
        Transform panel = (UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnBg") as BTButton).transform;

        _txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(panel, "_txtName");

        Transform itemSlot = UIContainerRoot.FindChildComponent<Transform>(panel, "_itemSlot");
        _uiItem = UIItem.Create(itemSlot, Vector2.zero, 1f);

        _txtOptions = new UIText[OPTION_MAX];
        Transform groupOptions = UIContainerRoot.FindChildComponent<Transform>(panel, "_groupOptions");
        for (int i = 0; i < _txtOptions.Length; ++i)
            _txtOptions[i] = UIContainerRoot.FindChildComponent<UIText>(groupOptions, "_txtOption" + i);

        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(panel, "_btnDone", OnClickClose);
    }

    protected override void CloseProccess()
    {
        // If a UIPieceProducedItem container is open, it is told to refresh its alarm image before
        // this popup destroys itself.
        var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPieceProducedItem>(UIPieceProducedItem.GetDefaultName());
        if (ui != null)
            ui.SetAlarmImg();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    public void SetData(string serial)
    {
        // Open runs before any check, so an empty serial or an unknown item still shows the popup,
        // only without item data.
        Open();

        if (serial == string.Empty)
            return;

        // The item is looked up under the current hero's sequence. The as cast yields null for
        // items that are not equipment, and those return early.
        EquipmentItem item = (SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial) as EquipmentItem);
        if (item == null) return;

        _uiItem.SetData(item);

        SetItem(item);
        SetOption(item);

        // A grade of 3 or more sends a chat item notice and plays the legend sound. Grades 2 and
        // below only play the normal sound.
        if (item._ItemTableInfo.GradeInt > 2)
        {
            SingletonGameObjectBase<ChatManager>.Instance.SendGetItem("920600001", item);

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1f, false);
        }
        else
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1f, false);
        }
    }

    void SetItem(EquipmentItem item)
    {
        _txtItemName.SetColor(item._ItemTableInfo.GradeColor(true));
        _txtItemName.Text = item._ItemTableInfo.ItemName;
    }

    void SetOption(EquipmentItem item)
    {
        int optCode = 0;
        float value;

        for (int i = 0; i < _txtOptions.Length; ++i)
        {
            optCode = item.GetOptionCode(i);
            // A slot whose option code is zero or less is hidden. With codes only at indexes 0 to
            // 2, three lines show.
            if (optCode <= 0)
            {
                _txtOptions[i].gameObject.SetActive(false);
                continue;
            }

            _txtOptions[i].gameObject.SetActive(true);

            EquipItemOption opt = new EquipItemOption(optCode);
            value = item.GetOptionValue(optCode);
            // Options with buff value type 2 are scaled by 100 before display, so 0.15 becomes 15.
            if (opt.GetBuffValueType == 2)
                value *= 100.0f;

            // Each line is the grade colour prefix followed by the option name, with the value
            // inserted.
            _txtOptions[i].Text = string.Format("{0}{1}",
                                                GameUtil.OptionGradeColor(opt.Grade, true),
                                                GameUtil.InsertName(opt.GetName, value.ToString()));
        }
    }

    void OnClickClose(ref POINTER_INFO ptr)
    {
        // Only tap events close the popup. Before closing, pointer targeting is cleared for every
        // pointer except this one.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        Close();
    }
}
