/*
 * Shows the result popup after a skill evolves. Setup binds the OK button, an input-block button
 * and the grade frame, name and icon found under the light-effect background. EvolveSkill then
 * fills the grade animation, icon and name text for one skill code, and Enable shows or hides the
 * popup. Tapping OK releases the particle held by an open UISkillInfo container, clears that
 * reference and hides the popup.
 */
using UnityEngine;
using System.Text;

public class EvolveSkillResultPopup
{
    protected Transform _parent;
    protected UIButton _btnOk;
    protected SpriteText _txtOk;
    protected PackedSprite _imgItemGradeBg;
    protected SpriteText _txtItemName;
    protected SimpleSprite _imgItemIcon;
    protected UIButton _btnInputBlockBg;
    
    /// <summary>
    /// 오브젝트들을 연결후 초기화
    /// </summary>
    /// <param name="parent">부모</param>
    public void Setup(Transform parent)
    {
        _parent = parent;
        _btnOk = UIContainerRoot.SetInputDelegate<UIButton>(_parent, "_btnOk", OkButtonClick);
        if (_btnOk)
        {
            _txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        }
        PackedSprite imgLightEffectBg = UIContainerRoot.FindChildComponent<PackedSprite>(_parent, "_imgLightEffectBg");
        if (imgLightEffectBg)
        {
            // These three stay null when the light-effect background is missing; EvolveSkillGrade
            // and EvolveSkillIcon check for that before using them.
            _imgItemGradeBg = UIContainerRoot.FindChildComponent<PackedSprite>(imgLightEffectBg.transform, "_imgItemGradeBg");
            _txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(imgLightEffectBg.transform, "_txtItemName");
            _imgItemIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(imgLightEffectBg.transform, "_imgItemIcon");
        }
        _btnInputBlockBg = UIContainerRoot.SetInputDelegate<UIButton>(_parent, "_btnInputBlockBg", InputBlockClick);
    }

    /// <summary>
    /// 스킬 변경
    /// </summary>
    /// <param name="skillCode">스킬 코드(캐릭터 스킬 테이블) PK</param>
    public void EvolveSkill(int skillCode)
    {
        // Runs grade, then icon, then name; the name step also sets the OK label.
        EvolveSkillGrade(skillCode);
        EvolveSkillIcon(skillCode);
        EvolveSkillName(skillCode);
    }

    /// <summary>
    /// 스킬 아이템 등급 변경
    /// </summary>
    protected void EvolveSkillGrade(int skillCode)
    {
        if (_imgItemGradeBg)
        {
            int effectLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
            // Effect levels below 1 are raised to 1 so the animation index never goes negative: 0
            // plays animation 0, 3 plays animation 2.
            if (effectLevel - 1 < 0)
            {
                effectLevel = 1;
            }
            _imgItemGradeBg.PlayAnim(effectLevel - 1);
        }
    }

    /// <summary>
    /// 스킬 이미지 변경
    /// </summary>
    protected void EvolveSkillIcon(int skillCode)
    {
        int iconkey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.icon_img_key);
        // Only a positive icon key starts a load; otherwise the current icon is left unchanged.
        if (iconkey > 0)
        {
            if (_imgItemIcon != null)
            {
                _imgItemIcon.Clear();//기존 스프라이트 이미지 제거
            }
            // Loads the texture for the key at 80 by 80 and resizes the sprite only when the
            // callback reports success.
            UIContainerRoot.SetSpriteTexture(_imgItemIcon, iconkey, 80, 80,
                (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        _imgItemIcon.CalcSize();
                    }
                });
        }
    }

    /// <summary>
    /// 스킬 이름 변경
    /// </summary>
    protected void EvolveSkillName(int skillCode)
    {
        int nameCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.name_code);
        int effectLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(nameCode))
        {
            _txtItemName.Text = "None";
            return;
        }
        string name = LocalizationUtil.GetName(nameCode);
        // Level defaults to 1 when the skill manager has no entry for the hero and code.
        int skillLv = 1;
        CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.FindSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode);
        if (skill != null)
        {
            skillLv = skill._Level;
        }
        string effect = LocalizationUtil.GetMent(920251300 + effectLevel);

        StringBuilder sb = new StringBuilder();
        sb.Append(LocalizationUtil.GetMent(920250011));//Lv.
        sb.Append(skillLv);
        sb.Append(" ");
        sb.Append(name);
        sb.Append(" ");
        sb.Append("(");
        sb.Append(effect);
        sb.Append(")");

        _txtItemName.Text = sb.ToString();
        sb.Length = 0;

        // Because of the early return above, an unknown name code leaves the OK label unset.
        _txtOk.Text = LocalizationUtil.GetMent(920800001);//확인
    }
    #region Enable

    /// <summary>
    /// 활성화 비활성화 제어
    /// </summary>
    /// <param name="enable">활성화 비활성화 여부</param>
    public void Enable(bool enable)
    {
        _parent.gameObject.SetActive(enable);
    }

    /// <summary>
    /// 활성화 상태 반환
    /// </summary>
    /// <returns>활성화 여부</returns>
    public bool GetActive()
    {
        return _parent.gameObject.activeInHierarchy;
    }
    #endregion

    #region Button
    private void OkButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

        // If the cast to UISkillInfo fails, the handler returns before Enable(false) and the popup
        // stays visible.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
		{
			UISkillInfo skillPopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;

			if (skillPopup == null)
                return;

			skillPopup._particle.Release();
			skillPopup._particle = null;
		}


		Enable(false);
    }

    /// <summary>
    /// Returns on every event and does nothing else.
    /// </summary>
    private void InputBlockClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
    }
    #endregion
}
