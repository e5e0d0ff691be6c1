/*
 * Runs a skill practice popup. Setup binds the UI children under a parent transform and fills the
 * fixed localized labels. Callers then choose a skill with SelectSkill, fill the seven info
 * columns with SelectSkillInfo and set the cost with SetPracticePriceGold before calling Show. The
 * chosen skill code and needed gold are kept in fields and sent with the level-up request when the
 * practice button is tapped. A successful level-up shows a confirmation, refreshes the hero and
 * closes the popup, while cancel only closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class AllPracticeSkillPopup
{
    /// <summary>
    /// Root of the popup; Show, Close and GetActive all act on this transform's GameObject, so
    /// Setup must run first.
    /// </summary>
    protected Transform _parent;
    protected SpriteText _txtTitle;//타이틀 
    protected SpriteText _txtInfo;//정보
    protected SpriteText _txtSkillName;//스킬 이름
    protected SpriteText _txtPriceGold;//금액 
    protected SpriteText _txtPrice;//가격 
    protected UIButton _btnPractice;//수련
    protected SpriteText _txtPractice;//수련
    protected UIButton _btnCancle;//취소 
    protected SpriteText _txtCancle;//취소 
    protected UIButton _btnInputBlockBg;

    protected int _selectSkillCode;
    protected int _needGold;

    /// <summary>
    /// Two parallel arrays of seven: index i of each pairs with index i of SkillInfoColumName's
    /// arrays, one holding column titles and the other the values written by SelectSkillInfo.
    /// </summary>
    protected SpriteText[] _txtSkillInfoColumName = new SpriteText[7];
    protected SpriteText[] _txtSkillInfoColum = new SpriteText[7];

    /// <summary>
    /// Shared builder used by SelectSkillName, which empties it by setting Length to 0 after each
    /// use so the next name starts blank.
    /// </summary>
    protected StringBuilder sb = new StringBuilder();
    /// <summary>
    /// 오브젝트들을 연결후 초기화
    /// </summary>
    /// <param name="parent">부모</param>
    public void Setup(Transform parent)
    {
        _parent = parent;

        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_parent, "_txtTitle");

        BTButton imgSkillInfoBg = UIContainerRoot.FindChildComponent<BTButton>(_parent, "_imgSkillInfoBg");
		// Without the info background Setup returns here, so the info text, name, columns, price
		// and buttons stay unbound and the labels at the end are never set.
		if (imgSkillInfoBg == null)
			return;
        _txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillInfoBg.transform, "_txtInfo");

        PackedSprite imgSkillNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(imgSkillInfoBg.transform, "_imgSkillNameBg");
        _txtSkillName = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillNameBg.transform, "_txtSkillName");

        BTButton imgSkillInfosBg = UIContainerRoot.FindChildComponent<BTButton>(imgSkillInfoBg.transform, "_imgSkillInfosBg");
        SkillInfoColumName skillInfoColums = new SkillInfoColumName();

        // The loop runs over the label array length (7), so SkillInfoColumName must supply at
        // least seven names in each array.
        for (int i = 0; i < _txtSkillInfoColumName.Length; i++)
        {
            _txtSkillInfoColumName[i] = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillInfosBg.transform, skillInfoColums.infoNames[i]);
            // Titles use consecutive ids from 920250202: index 0 reads 920250202 and index 6 reads
            // 920250208.
            _txtSkillInfoColumName[i].Text = LocalizationUtil.GetMent(920250202 + i); //성급, 각성, 대미지, 소비마력, 쿨타임, 발동효과, 지속효과
            _txtSkillInfoColum[i] = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillInfosBg.transform, skillInfoColums.colums[i]);

        }

        _txtPriceGold = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillInfoBg.transform, "_txtPriceGold");
        _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(imgSkillInfoBg.transform, "_txtPrice");

        // The label child is looked up only when the button is found, so _txtPractice can stay
        // null.
        _btnPractice = UIContainerRoot.AddInputDelegate<UIButton>(_parent, "_btnPractice", PracticeButtonClick);
        if (_btnPractice)
        {
            _txtPractice = UIContainerRoot.FindChildComponent<SpriteText>(_btnPractice.transform, "_txtPractice");
        }

        _btnCancle = UIContainerRoot.AddInputDelegate<UIButton>(_parent, "_btnCancle", PracticeCancleButtonClick);
        if (_btnCancle)
        {
            _txtCancle = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancle.transform, "_txtCancle");
        }

        // These writes have no null checks and need the title, info, gold label and both button
        // labels to have been found.
        _txtTitle.Text = LocalizationUtil.GetMent(920251005); // 수련
        _txtInfo.Text = LocalizationUtil.GetMent(920251006); // 우측의 [ 수련 ] 버튼으로 스킬 레벨 강화가 가능합니다!
        _txtPriceGold.Text = LocalizationUtil.GetMent(920251007);
        _txtPractice.Text = LocalizationUtil.GetMent(920251004); // 수련
        _txtCancle.Text = LocalizationUtil.GetMent(920250010); // 취소
    }

    /// <summary>
    /// 활성화
    /// </summary>
    public void Show()
    {
        _parent.gameObject.SetActive(true);
        UIContainerRoot.TransformEffect(_parent);
    }

    /// <summary>
    /// 비활성화
    /// </summary>
    public void Close()
    {
        _parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 활성화 상태 반환
    /// </summary>
    /// <returns>활성화 여부</returns>
    public bool GetActive()
    {
        return _parent.gameObject.activeInHierarchy;
    }
    /// <summary>
    /// Searches the hero's active skill list in order and returns the level of the first entry with
    /// this code, or 1 when no entry matches.
    /// </summary>
    protected int GetSkillLevel(int skillCode)
    {
        List<CharacterSkill> skills = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();

        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i]._Code != skillCode) continue;

            return skills[i]._Level;
        }

        return 1;
    }

    /// <summary>
    /// 선택한 스킬 
    /// </summary>
    /// <param name="skillCode">스킬 코드(캐릭터 스킬 테이블) PK</param>
    public void SelectSkill(int skillCode)
    {
        _selectSkillCode = skillCode;
        SelectSkillName(skillCode);
    }

    /// <summary>
    /// 스킬 이름 변경
    /// </summary>
    protected void SelectSkillName(int skillCode)
    {
        int nameCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.name_code);
        int effectLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
        // An unknown name code shows "None" and skips the level and effect lookups.
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(nameCode))
        {
            _txtSkillName.Text = "None";
            return;
        }
        string name = LocalizationUtil.GetName(nameCode);

        int skillLv = 0;
        skillLv = GetSkillLevel(skillCode);
        // The effect text id is 920251300 plus the effect level, so effect level 2 reads id
        // 920251302.
        string effect = LocalizationUtil.GetMent(920251300 + effectLevel);

        // Builds "<Lv.><level> <name> (<effect>)", for example level 3 gives "Lv.3 Name (Effect)"
        // when the prefix text is "Lv.".
        sb.Append(LocalizationUtil.GetMent(920250011));//Lv.
        sb.Append(skillLv);
        sb.Append(" ");
        sb.Append(name);
        sb.Append(" ");
        sb.Append("(");
        sb.Append(effect);
        sb.Append(")");

        _txtSkillName.Text = sb.ToString();
        sb.Length = 0;
    }

    /// <summary>
    /// 성급, 각성, 대미지, 소비마력, 쿨타임, 발동효과, 지속효과
    /// </summary>
    public void SelectSkillInfo(string level, string grade, string damage, string mana, string cooltime, string speical, string passive)
    {
        // The argument order must match the column order in SkillInfoColumName so each value lands
        // under its title.
        _txtSkillInfoColum[0].Text = level; //level
        _txtSkillInfoColum[1].Text = grade; //evolve
        _txtSkillInfoColum[2].Text = damage; //damage
        _txtSkillInfoColum[3].Text = mana; //conusemana
        _txtSkillInfoColum[4].Text = cooltime; //cooltime
        _txtSkillInfoColum[5].Text = speical; //specalEffect
        _txtSkillInfoColum[6].Text = passive; //passiveSkill
    }

    /// <summary>
    /// 수련 골드
    /// </summary>
    /// <param name="price">수련 골드 가격</param>
    public void SetPracticePriceGold( string price, int needGold)
    {
        // The price string is only shown; needGold is the value passed to the level-up request.
        _txtPrice.Text = price;
        _needGold = needGold;
    }

    #region Button

    /// <summary>
    /// Any pointer event other than TAP is ignored.
    /// </summary>
    private void PracticeButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

        // Sends the stored skill code and gold for the hero; on failure the callback does nothing,
        // so the popup stays open.
        SingletonBase<CharacterSkillManager>.Instance.LevelUpSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectSkillCode, SkillPractice.SeleBulk, _needGold, 0, (isSuccess) =>
        {
            if (isSuccess)
            {
                UISystemFadeOutPopUp.Confirm(920851003, null);
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
                Close();
            }
        });
    }

    /// <summary>
    /// Closes without sending any request.
    /// </summary>
    private void PracticeCancleButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

        Close();
    }
    #endregion
}
