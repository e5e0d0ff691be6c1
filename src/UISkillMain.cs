/*
 * Hosts the skill screen: a shared title bar with gold and gem displays and one UISkillInfo panel
 * below it. Setup and SwitchTap create the panel once and on later calls reactivate and refresh
 * it. Back presses first close the panel's innermost popup and only then close the screen. Closing
 * sends the hero's equip changes, closes the title and panel, destroys this container and closes
 * the three skill alerts; Setup hides those same alerts when the screen opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UISkillMain : UIContainerBase
{
    public enum Tap
    {
        Equip,
        Learn
    }
    
    protected UIButton _btnTapSkillLearn;
    protected UIButton _btnTapSkillEquip;
    protected PackedSprite _imgTapSkillLearn;
    protected PackedSprite _imgTapSkillEquip;
    protected SpriteText _txtTapSkillLearn;
    protected SpriteText _txtTapSkillEquip;
    protected PackedSprite _imgBadge;
    
    protected UISkillInfo _uiSkillInfo;

    protected UICommonBase _commonTitle;

    public UISkillMain() {}

    public static string GetDefaultName()
    {
        return "UISkillMain";
    }

    public static UISkillMain Create(Tap startTab)
    {
        UISkillMain container = Create<UISkillMain>(GetDefaultName(), 351179);
        container.Setup(startTab);
        
        return container;
    }
    
    /// <summary>
    /// Back input is on here; OnInputBack handles it for the whole screen, including the embedded
    /// UISkillInfo.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// An open sub popup or info popup absorbs the back press, and one layer closes per press; the
    /// screen itself closes only when neither is shown.
    /// </summary>
    public override void OnInputBack()
    {
        // 예외 처리, 스킬 강화 팝업이 떠 있을 경우,
        if (_uiSkillInfo.IsOpenSubPopup())
        {
            _uiSkillInfo.CloseMostPopup();
            return;
        }
        
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Sends the equip change request before the panel closes, so slot changes made on this screen
    /// are reported on exit.
    /// </summary>
    protected override void CloseProccess()
    {
        // 씬 종료시 스킬 장착 상태 변경 요청
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.SendEquipChangedSkillProtocol();
        
        if (_uiSkillInfo != null)
            _uiSkillInfo.Close ();

        if (_commonTitle != null)
            _commonTitle.Close();
        
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        
        // 알람 제거
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.SkillEvolution);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.SkillLevelupAble);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.NewSkillLearnAble);
    }

    protected override void SetChild()
    {
        base.SetChild();
    }

    /// <summary>
    /// The title bar's close callback is this screen's Close, so its close button follows the same
    /// CloseProccess path.
    /// </summary>
    public void Setup(Tap startTab)
    {
        if (_commonTitle == null)
        {
            _commonTitle = UICommonBase.Create(UIConstants.TitleUI.UISkillMain, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }

        if (_uiSkillInfo == null)
        {
            _uiSkillInfo = UISkillInfo.Create(transform);
        }
        else 
        {
            _uiSkillInfo.gameObject.SetActive(true);
            _uiSkillInfo.Refresh();
        }

        Open();
        
        // 알람 제거
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.SkillEvolution);
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.SkillLevelupAble);
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.NewSkillLearnAble);
    }
    
    /// <summary>
    /// Needs Setup to have created the title bar first.
    /// </summary>
    public void SetCloseAction(Action closeAction)
    {
        _commonTitle.SetCloseAction(closeAction);
    }
    
    /// <summary>
    /// Counts class skills whose next step exists in the table and whose required level is 1 or
    /// more and no higher than the hero's level. For example, a learned code 2003 checks 2004; if
    /// 2004 needs level 20 and the hero is level 25, it counts.
    /// </summary>
    private int GetLearnableSkillCount()
    {
        int learnableSkillCount = 0;
        var level = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
        int playerClass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        List<int> skillSequenceList = GameUtil.GetClassBasicSkills (playerClass);

        List<CharacterSkill> playerActiveSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();
        
        for (int i = 0; i < skillSequenceList.Count; i++) 
        {
            int skillCode = Convert.ToInt32 (skillSequenceList[i]);
            int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode (playerActiveSkillList, skillCode);

            int skillCodeEx = 0;
            // An unlearned skill is checked at its base code, and a learned one at its learned
            // code + 1.
            if (playerAlreadyLearnedSkillCode <= 0) 
            {
                // 한 번도 배우지 않은 스킬들
                skillCodeEx = skillCode;
            } 
            else 
            {
                // 캐릭터가 배운 스킬들
                skillCodeEx = playerAlreadyLearnedSkillCode + 1;
            }

            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(skillCodeEx))
            {
                var reqCchaLv = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCodeEx, Constants.SkillColum.need_cha_level);

                if (reqCchaLv > 0 && reqCchaLv <= level)
                    ++learnableSkillCount;
            }
        }

        return learnableSkillCount;
    }
    
    
    /// <summary>
    /// Only Equip builds or refreshes the panel; Learn changes nothing.
    /// </summary>
    public void SwitchTap(Tap tap)
    {
        switch (tap)
        {
            case Tap.Equip:
            {
                if (_uiSkillInfo == null)
                {
                    _uiSkillInfo = UISkillInfo.Create(transform);
                }
                else 
                {
                    _uiSkillInfo.gameObject.SetActive(true);
                    _uiSkillInfo.Refresh();
                }
            }
                break;
            case Tap.Learn:
                break;
        }
    }

    public void AlertAction(Constants.AlertType alertType)
    {
        SwitchTap(Tap.Learn);
        
        switch (alertType)
        {
            case Constants.AlertType.NewSkillLearnAble:
                
                break;
            case Constants.AlertType.SkillLevelupAble:
                
                break;
            case Constants.AlertType.SkillEvolution:

                break;
        }
    }

    /// <summary>
    /// Needs the panel to exist, which Setup ensures.
    /// </summary>
    public void SelectSkill(int skillCode)
    {
        _uiSkillInfo.SelectSkill(skillCode);
    }
    
    /// <summary>
    /// Returns the lowest qualifying skill code for the alert, or 0 if none qualifies. New
    /// learnable alerts look at unlearned base codes, and level-up alerts look at learned code + 1.
    /// Any other alert type leaves skillCodeEx at 0.
    /// </summary>
    protected int GetSkillCode(Constants.AlertType alertType)
    {
        int delCode = 0;

        int playerClass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        List<int> skillSequenceList = GameUtil.GetClassBasicSkills(playerClass);

        List<CharacterSkill> playerActiveSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();

        List<int> activeSkillList = new List<int> ();
        for (int i = 0; i < skillSequenceList.Count; i++)
        {
            int skillCode = Convert.ToInt32(skillSequenceList[i]);
            int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(playerActiveSkillList, skillCode);

            int skillCodeEx = 0;
            switch (alertType)
            {
                case Constants.AlertType.NewSkillLearnAble :
                {
                    if (playerAlreadyLearnedSkillCode <= 0)
                    {
                        // 한 번도 배우지 않은 스킬들
                        skillCodeEx = skillCode;
                    }
                }
                    break;
                case Constants.AlertType.SkillLevelupAble :
                {
                    if (playerAlreadyLearnedSkillCode > 0)
                    {
                        // 캐릭터가 배운 스킬들
                        skillCodeEx = playerAlreadyLearnedSkillCode + 1;
                    }
                }
                    break;
            }

            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(skillCodeEx))
            {
                var reqCchaLv = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCodeEx, Constants.SkillColum.need_cha_level);
                if (reqCchaLv > 0 && reqCchaLv <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel)
                {
                    switch (alertType)
                    {
                        case Constants.AlertType.NewSkillLearnAble:
                            activeSkillList.Add(skillCodeEx);
                            break;
                        case Constants.AlertType.SkillLevelupAble:
                            // Stores the learned code itself rather than the next step, so a
                            // level-up hit on 2004 records 2003.
                            activeSkillList.Add(skillCodeEx - 1);
                            break;
                    }
                }
            }
        }

        // Picks the minimum: with [3005, 2001, 4002] the result is 2001.
        if (activeSkillList.Count > 1)
        {
            delCode = activeSkillList[0];
            
            for (int i = 0; i < activeSkillList.Count; ++i)
            {
                if (delCode > activeSkillList[i])
                {
                    delCode = activeSkillList[i];
                }
            }
        }
        else if (activeSkillList.Count == 1)
        {
            delCode = activeSkillList[0];
        }

        return delCode;
    }
}
