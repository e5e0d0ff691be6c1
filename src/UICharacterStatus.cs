/*
 * Fills a character status panel of thirteen rows, each a localized label with a value text
 * beneath it. SetChildObject finds the label and value texts by name. Initialize then writes the
 * labels once through SetStatus and the values through SetStatusValue, and Refresh rewrites only
 * the values. Values come from the character manager's hero: experience from its level data,
 * combat stats from its actor root. SetData marks the panel initialized, enables its child and
 * refreshes the root's clipping rectangle.
 */
using UnityEngine;
using static UIContainerRoot;


public class UICharacterStatus : UILItemChildContainerBaseEx
{
    /// <summary>
    /// Label texts, indexed by eSTATUS_TYPE; built in SetChildObject and read by SetStatus.
    /// </summary>
    UIText[] _txtStatus = null;
    /// <summary>
    /// Value texts parallel to _txtStatus; each one is the "_txtValue" child of the label at the
    /// same index.
    /// </summary>
    UIText[] _txtStatusValue = null;

    /// <summary>
    /// Each value is the array index into _txtStatus, _txtStatusValue, STATUS_NAME and the label
    /// codes in SetStatus, so all four must stay in the same order.
    /// </summary>
    public enum eSTATUS_TYPE
    {
        EXP = 0,
        AEXP = 1,
        ATTACK = 2,
        DEFENSE = 3,
        HP = 4,
        MP = 5,
        BONUS_DAMAGE = 6,
        BONUS_DAMAGE_REDUCE = 7,
        CRITICAL_CHANCE = 8,
        CRITICAL_DAMAGE = 9,
        SKILL_DAMAGE = 10,
        ATTACK_SPEED = 11,
        MOVE_SPEED = 12,
    }

    /// <summary>
    /// Must equal the enum count and the STATUS_NAME length; SetChildObject sizes both text arrays
    /// with it.
    /// </summary>
    int STATUS_MAX = 13;
    /// <summary>
    /// Suffixes of the child object names, e.g. index 2 finds "_txtDetailStatus_Attack".
    /// </summary>
    string[] STATUS_NAME = new string[] { "EXP", "AEXP", "Attack", "Defense", "Hp", "MP", "BonusDamage", "BonusDamageReduce", "CriticalChance", "CriticalDamage", "SkillDamage", "AttackSpeed", "MoveSpeed" };

    #region implementation_UILItemChildContainerEx
    protected override void Initialize()
    {
        SetStatus();
        SetStatusValue();
    }

    protected override GameObject GetChildResource()
    {
        return null;
    }

    protected override int GetChildObjectPathKey()
    {
        return 568339;
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _child.transform.localPosition = new Vector3(0f, 56f, -10f);

        _txtStatus = new UIText[STATUS_MAX];
        _txtStatusValue = new UIText[STATUS_MAX];

        for (int i = 0; i < STATUS_MAX; ++i)
        {
            _txtStatus[i] = FindChildComponent<UIText>(_child.transform, "_txtDetailStatus_" + STATUS_NAME[i]);
            _txtStatusValue[i] = FindChildComponent<UIText>(_txtStatus[i].transform, "_txtValue");
        }
    }

    public override void Refresh()
    {
        SetStatusValue();
    }
    #endregion

    public void SetData()
    {
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    void SetStatus()
    {
        int[] tableCodes = 
        { 
            920248206,//경험치
            920248216,//공각 명성치
            920248207,//공격력
            920248208,//방어력
            920248204,//체력
            920248205,//마나
            920248209,//추가 피해량
            920248210,//피해 감소량
            920248212,//치명타 확률
            920248213,//치명타 회복량
            920248211,//스킬 공격력
            920248214,//공격속도
            920248215,//이동속도
        };
        // tableCodes follows the enum order; a missing label is skipped without affecting the
        // others.
        for (int i = 0; i < STATUS_MAX; ++i)
        {
            if (_txtStatus[i] == null)
                continue;
            _txtStatus[i].Text = LocalizationUtil.GetMent(tableCodes[i]);
        }
    }

    public void SetStatusValue()
    {
        // Skips the whole update until SetChildObject has built the arrays.
        if (_txtStatusValue == null)
            return;
        
        // If any value text from EXP through MOVE_SPEED is missing, nothing is written at all
        // rather than a partial panel.
        for (int i = 0; i < (int)eSTATUS_TYPE.MOVE_SPEED+1; ++i)
        {
            if (_txtStatusValue[i] == null)
                return;
        }

        int curExp = 0;
        int maxExp = 0;

        Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            // Negative current experience shows as 0; N0 adds group separators, so 12345 of 20000
            // reads "12,345 / 20,000" in a culture that uses commas.
            curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;

            if (curExp < 0)
                curExp = 0;

            maxExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;

            _txtStatusValue[(int)eSTATUS_TYPE.EXP].Text = curExp.ToString("N0") + " / " + maxExp.ToString("N0");

            // The AEXP row uses the Paragon level data with the same clamp and format.
            curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Paragon]._CurrentExp;

            if (curExp < 0)
                curExp = 0;

            maxExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Paragon]._CurrentNeedExp;

            _txtStatusValue[(int)eSTATUS_TYPE.AEXP].Text = curExp.ToString("N0") + " / " + maxExp.ToString("N0");
        }
        
        // Attack shows as a min-to-max range; these flat stats use N0, so any fraction is rounded
        // away.
        _txtStatusValue[(int)eSTATUS_TYPE.ATTACK].Text = hero._MinNormalAtk.ToString("N0") + " ~ " + hero._MaxNormalAtk.ToString("N0");
        _txtStatusValue[(int)eSTATUS_TYPE.DEFENSE].Text = hero._NormalDef.ToString("N0");
        _txtStatusValue[(int)eSTATUS_TYPE.HP].Text = hero._MaxHp.ToString("N0");
        _txtStatusValue[(int)eSTATUS_TYPE.MP].Text = hero._MaxMp.ToString("N0");
        _txtStatusValue[(int)eSTATUS_TYPE.BONUS_DAMAGE].Text = hero._TrueDamage.ToString("N0");

        // Entry i fills row BONUS_DAMAGE_REDUCE + i, so this order must match the enum from 7 to
        // 12. Ratios are scaled by 100 into percentages, critical chance is used as stored, and
        // speed bonuses add to a base of 1, so an attack speed bonus of 0.25 shows as 125%.
        float[] amount = new float[] {    hero._DamageReduction * 100f,
                                          hero._CriProbability,
                                          hero._CriAtkAddRatio * 100f,
                                          hero._SkillAttack * 100f,
                                          ( 1f + hero._AddAtkSpeed ) * 100f,
                                          ( 1f + hero._AddMoveSpeed ) * 100f,
                                      };
        int roundValue = 0;
        for (int i = 0; i < amount.Length; ++i)
        {
            roundValue = (int)amount[i];
            // Whole values print plainly, e.g. 15 gives "15%"; otherwise two to three decimals are
            // kept, so 12.5 gives "12.50%" and 3.1416 gives "3.142%".
            if (amount[i] == roundValue)
            {
                _txtStatusValue[(int)(eSTATUS_TYPE.BONUS_DAMAGE_REDUCE) + i].Text = amount[i].ToString() + "%";
            }
            else
            {
                _txtStatusValue[(int)(eSTATUS_TYPE.BONUS_DAMAGE_REDUCE) + i].Text = amount[i].ToString("0.00#") + "%";
            }
        }
    }
}
