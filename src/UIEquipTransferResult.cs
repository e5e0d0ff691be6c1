/*
 * Shows an equipment transfer popup in one of two modes: PREV, shown before the transfer, or
 * RESULT, shown after it. Create builds the container through the base factory and then calls
 * Setup. Setup stores the mode and the OK callback, sets the texts, opens the popup and plays a
 * sound. SetChild binds the named child widgets into fields and into a nested ResultItem. The
 * caller then passes the item through SetData, and ResultItem turns it into enchant, level, main
 * stat and up to five option lines. The mode is copied into ResultItem only by SetData, so a later
 * SetOption call reuses whatever mode SetData last passed.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;    

public class UIEquipTransferResult : UIContainerBase
{
    #region Field
    /// <summary>
    /// Created lazily by CreateEffect, which only the RESULT branch of SetUI calls; the null check
    /// stops a repeated call from spawning a second particle.
    /// </summary>
    UIParticleController		_particle;

    private ResultItem _result;
    private OpenType _openType;

    SpriteText _txtTitle;
    SpriteText _txtDesc;
    /// <summary>
    /// Sets how many option labels SetChild looks up, "_txtOption0" through "_txtOption4", and so
    /// the most option lines SetOption can show.
    /// </summary>
    private readonly int EQUIP_OPTION_MAX = 5;

    UIButton _btnOk;
    UIButton _btnCancle;

    /// <summary>
    /// Invoked at most once: OnClickOk clears it right after calling it.
    /// </summary>
    Action _okAction;

    public enum OpenType
    {
        PREV,
        RESULT,
    }
    #endregion // Field

    #region Method
    public static string GetDefaultName()	{ return "UIEquipTransferResult"; }
    
    /// <summary>
    /// The returned popup is already configured and opened, but the item is not shown until SetData
    /// is called on it.
    /// </summary>
    public static UIEquipTransferResult Create(OpenType openType, Action okAction = null)
    {
        UIEquipTransferResult container = UIContainerBase.Create<UIEquipTransferResult>(GetDefaultName(), 568319, false);

        container.Setup(openType, okAction);
        return container;
    }

    /// <summary>
    /// Turns on back-input handling for this popup through the base flag.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        base._IsActivatedInputBack = true;
    }

    /// <summary>
    /// Does nothing beyond the active check; the content changes only through SetData and
    /// SetOption.
    /// </summary>
    public override void Refresh()
    {
        if (!this.transform.gameObject.activeInHierarchy)
            return;
    }

    /// <summary>
    /// Destroys the container by name after the base close, so each Create yields a fresh instance.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// The mode must be stored before SetUI, because SetUI switches on it to pick the texts and
    /// buttons.
    /// </summary>
    public void Setup(OpenType openType, Action okAction)
    {
        _openType = openType;
        _okAction = okAction;

        SetUI();
        Open();

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
    }

    /// <summary>
    /// Every lookup is rooted at "_imgBG", and the result slot's widgets sit under "_resultInfo".
    /// </summary>
    protected override void SetChild()
    {
        Transform trfBG = UIContainerRoot.FindChildComponent<Transform>(this.transform, "_imgBG").transform;
        Transform trfSlot = null;
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(trfBG, "_txtTitle");
        _txtDesc = UIContainerRoot.FindChildComponent<UIText>(trfBG, "_txtDesc");
        _btnOk = UIContainerRoot.FindChildComponent<UIButton>(trfBG, "_btnOk");
        _btnCancle = UIContainerRoot.FindChildComponent<UIButton>(trfBG, "_btnCancle");

        _result = new ResultItem();
        trfSlot = UIContainerRoot.FindChildComponent<Transform>(trfBG, "_resultInfo");
        _result._item = trfSlot;
        Transform trfRankItem = UIContainerRoot.FindChildComponent<Transform>(trfSlot, "_slotItem");
        _result._uiItem = UIItem.Create(trfRankItem, Vector2.zero, 1f);
        _result._txtEnchant = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtEnchant");
        _result._txtEnchantVal = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtEnchantValue");
        _result._txtLevel = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtLevel");
        _result._txtLevelVal = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtLevelValue");
        _result._txtStatusName = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtStatusName");
        _result._txtStatusValue = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtStatusValue");
        // One label per option slot, filled or hidden later by ResultItem.SetOption.
        _result._txtOptions = new UIText[EQUIP_OPTION_MAX];
        for (int i = 0; i < EQUIP_OPTION_MAX; i++)
        {
            _result._txtOptions[i] = UIContainerRoot.FindChildComponent<UIText>(trfSlot, "_txtOption" + i);
        }

        // The input delegates receive every pointer event, so both handlers check for a tap
        // themselves.
        _btnOk.SetInputDelegate(OnClickOk);
        _btnCancle.SetInputDelegate(OnClickCancel);

        UIContainerRoot.TransformEffect(transform);
    }

    /// <summary>
    /// RESULT hides Cancel, moves OK to a fixed position and starts the particle effect; PREV keeps
    /// both buttons where they are.
    /// </summary>
    private void SetUI()
    {
        switch (_openType)
        {
            case OpenType.RESULT:
                _txtTitle.Text = LocalizationUtil.GetMent(920105004);
                _txtDesc.Text = LocalizationUtil.GetMent(920292010);

                _btnOk.transform.localPosition = new Vector3(0f, -215f, -30f);
                _btnCancle.gameObject.SetActive(false);

                CreateEffect();
                break;
            case OpenType.PREV:
                _txtTitle.Text = LocalizationUtil.GetMent(920292028);
                _txtDesc.Text = LocalizationUtil.GetMent(920292029);
                break;
        }
    }

    /// <summary>
    /// Forwards the mode so ResultItem formats the option lines for it.
    /// </summary>
    public void SetData(ArrayList options, EquipmentItem result)
    {
        _result.SetData(options, result, _openType);
    }

    /// <summary>
    /// Redraws only the option lines, using the mode that ResultItem received from its last
    /// SetData.
    /// </summary>
    public void SetOption(ArrayList options, EquipmentItem result)
    {
        _result.SetOption(options, result);
    }

    /// <summary>
    /// Non-tap events are ignored, and the callback runs before Close.
    /// </summary>
    void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (_okAction != null)
        {
            _okAction();
            _okAction = null;
        }

        Close();
    }

    void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        Close();
    }

    protected void CreateEffect()
    {
        if(_particle == null)
        {
            // The effect is parented to the slot item, pushed 20 units along Z and turned -90
            // degrees on Y.
            _particle = UIContainerRoot.CreateChild<UIParticleController>( transform.FindChild("_imgBG/_resultInfo/_slotItem").gameObject.transform,
                                                                                890005,
                                                                                "UIResult_tEffect_disassembly",
                                                                                new Vector3(0, 0, 20f));
            _particle.transform.localScale = new Vector3(1f, 1f, 1f);
            _particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _particle.gameObject.SetActive(true);
            _particle.Play();
        }
    }
    #endregion // Method


    public class ResultItem
    {
        public Transform _item;
        public UIItem _uiItem;
        public UIText _txtEnchant; // 강화 
        public UIText _txtEnchantVal;
        public UIText _txtLevelVal;
        public UIText _txtLevel; // (Lv) 제한
        public UIText _txtStatusName;
        public UIText _txtStatusValue;
        public UIText[] _txtOptions;

        private OpenType _openType;

        /// <summary>
        /// Fills the icon, enchant and level first, then the main stat and option lines from the
        /// same item.
        /// </summary>
        public void SetData(ArrayList options, EquipmentItem result, OpenType openType)
        {
            _openType = openType;
            _uiItem.SetData(result);

            // The colour markup prefix tints only the localized label; the value text stays
            // unprefixed.
            _txtEnchant.Text = string.Format("[#FFE535]{0}", LocalizationUtil.GetMent(920292025));
            _txtEnchantVal.Text = result._EnchantLevel.ToString();

            _txtLevel.Text = string.Format("[#FFE535]{0}", LocalizationUtil.GetMent(920292026));
            _txtLevelVal.Text = result._Level.ToString();

            SetStatus(result);
            SetOption(options, result);
        }

        /// <summary>
        /// Only two stat codes produce a value: a weapon shows "min~max", for example 10 and 15
        /// become "10~15", and armour shows its defense. Any other code leaves the value empty and
        /// looks up name code 0.
        /// </summary>
        private void SetStatus(EquipmentItem item)
        {
            if (item == null)
                return;

            StringBuilder sb = new StringBuilder();
            sb.Append("[#E8E274]");
            string value = string.Empty;
            int statusNameCode = 0;
            
            if (item._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic)
            {
                statusNameCode = 920204101;
                value = string.Concat(item._OffenseMin, '~', item._OffenseMax);
            }
            else if (item._ItemTableInfo.StatusCode == ObjectStatusType.Armor_Def)
            {
                statusNameCode = 920204103;
                value = item._Defense.ToString();
            }

            _txtStatusValue.Text = value;
            _txtStatusName.Text = LocalizationUtil.GetMent(statusNameCode);
        }

        /// <summary>
        /// String i goes into label i and the rest are hidden. With three strings, labels 0 to 2
        /// are filled and labels 3 and 4 are deactivated. Nothing here turns a hidden label back
        /// on.
        /// </summary>
        public void SetOption(ArrayList selectOptions, EquipmentItem result)
        {
            List<string> txtOptions = GetEquipedItemRankOptionString(result);

            if (_openType == OpenType.PREV)
                txtOptions = GetPrevItemOptionSort(txtOptions, selectOptions);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < txtOptions.Count; i++)
            {
                _txtOptions[i].Text = txtOptions[i].ToString();
                sb.Length = 0;
            }

            for (int i = txtOptions.Count; i < _txtOptions.Length; i++)
            {
                _txtOptions[i].gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Option codes of zero or below are skipped outright, so a list index need not match the
        /// item's option index. An index below GetOptionCount is coloured by grade, one below
        /// MaxOptionCount gets black markup, and one beyond that adds an empty string.
        /// </summary>
        private List<string> GetEquipedItemRankOptionString(EquipmentItem item)
        {
            List <string> list = new List<string>();

            int optionCount = item.GetOptionCount();
            int maxOptionCount = item._ItemTableInfo.MaxOptionCount;
            int commonOptionCount = item._ItemTableInfo.OptionCount;
            int itemCode = item._ItemCode;

            for (int i = 0; i < item._options.Length; ++i)
            {
                int optionCode = item.GetOptionCode(i);
                if (optionCode <= 0)
                    continue;
                EquipItemOption option = new EquipItemOption(optionCode);

                string color;
                if (i < optionCount)
                    color = GameUtil.OptionGradeColor(option.Grade, true);
                else if (i < maxOptionCount)
                    color = "[#000000]";
                else
                {
                    list.Add(string.Empty);
                    continue;
                }

                float value = item.GetOptionValue(optionCode);
                // Values of buff type 2 are scaled by 100, so 0.15 is shown as 15.
                if (option.GetBuffValueType == 2)
                    value *= 100f;

                list.Add(string.Format("{0}{1}", color, GameUtil.InsertName(option.GetName, value.ToString())));
            }

            return list;
        }

        /// <summary>
        /// Keeps the options whose flag is 1 in their original order, then appends "???" once for
        /// each one that was not kept, so the result has as many entries as the input. For example,
        /// A, B, C with flags 1, 0, 1 become A, C, ???.
        /// </summary>
        private List<string> GetPrevItemOptionSort(List<string> options, ArrayList selectOptions)
        {
            List<string> list = new List<string>();
            string none = "???";
            for (int i = 0; i < options.Count; ++i)
            {
                if ((int)selectOptions[i] == 1)
                    list.Add(options[i]);
            }

            int selectionCount = options.Count - list.Count;
            for (int i = 0; i < selectionCount; ++i)
                list.Add(none);

            return list;
        }
    }
}
