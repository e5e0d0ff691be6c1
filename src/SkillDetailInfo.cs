/*
 * Gathers the display data for one character skill code: the hero's current level of it, how many
 * levels the skill line has, its table values, and the cost and text of the next level. SetInfo
 * must run before any getter, since it fills every field from the skill table and the hero's owned
 * skills. GetStringValue then turns those fields into localized strings for each InfoType, and the
 * remaining methods expose the levels and check whether the next level can be learned.
 */
using System.Collections.Generic;
using Constants;

public class SkillDetailInfo
{
    public enum InfoType
    {
        SkillName = 0,
        NeedMp,
        UnLockLevel,
        CoolTime,
        SkillDesc,
        LearnEffectTitle,
        LearnEffectMent,
        Gold,
        Gem,
        LevelInfo,
    }
    
    private int     _curSkillCode;
    private int     _curLevel;
    private int     _maxLevel;
    private int     _skillNameCode;
    private int     _needMp;
    /// <summary>
    /// Stays 1 until SetInfo reads the skill's required character level.
    /// </summary>
    private int     _needCharLevel=1;
    private float   _coolTime;
    private int     _skillDescriptionCode;
    private int     _nextSkillCode;
    private int     _learnEffectCode;
    private int     _gold;
    private int     _gem;

    public SkillDetailInfo()
    {
        
    }
    /// <summary>
    /// The level argument passed here has no effect, because SetInfo replaces _curLevel with the
    /// hero's owned level.
    /// </summary>
    public void SetInfo(int curSkillCode)
    {
        SetInfo(curSkillCode, 0);
    }
    public void SetInfo(int curSkillCode, int curLevel)
    {
        _curSkillCode   = curSkillCode;
        _curLevel       = curLevel;

        SetMaxLevel();

        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        int orizinCode = SingletonBase<CharacterSkillManager>.Instance.GetSkillCode(heroSeq, _curSkillCode);
        // _curLevel ends up as the _Level of the hero's owned skill in this line, or 1 when the
        // hero has no such skill.
        if (orizinCode <= 0)
        {
            _curLevel = 1;
        }
        else
        {
            CharacterSkill orizinSkill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(heroSeq, orizinCode);
            if (orizinSkill==null)
            {
                _curLevel = 1;
            }
            else
            {
                _curLevel = orizinSkill._Level;
            }
        }
        
        GenericTable<SkillColum> skillTable = new GenericTable<SkillColum>();
        _needCharLevel = skillTable.GetValue<int>(_curSkillCode, SkillColum.need_cha_level);
        _skillNameCode          = skillTable.GetValue<int>(_curSkillCode, SkillColum.name_code);
        _needMp                 = (int)skillTable.GetValue<float>(_curSkillCode, SkillColum.need_mp_value);
        _coolTime               = skillTable.GetValue<float>(_curSkillCode, SkillColum.cooltime_value);
        _skillDescriptionCode   = skillTable.GetValue<int>(_curSkillCode, SkillColum.description_code);
        // A level of zero or below means the skill is not learned yet, so the skill itself is the
        // next thing to learn.
        if(_curLevel <= 0)
        {
            _nextSkillCode = _curSkillCode;
        }
        else
        {
            _nextSkillCode = skillTable.GetValue<int>(_curSkillCode, SkillColum.next_skill_code);
        }
        

        // With no next code, the skill is at the end of its line, so the learn text and price are
        // zero.
        if (_nextSkillCode > 0)
        {
            _learnEffectCode        = GenericTable<SkillColum>.GetTable<int>(_nextSkillCode, SkillColum.skill_ment_code);
            _gold = GenericTable<SkillColum>.GetTable<int>(_nextSkillCode, SkillColum.price_gold);
            
        }
        else
        {
            _learnEffectCode        = 0;

            _gold                   = 0;
        }
        
    }

    /// <summary>
    /// Counts the rows in the skill's category that share both its skill_type and skill_number,
    /// stopping after the first match whose next_skill_code is zero or less. Given codes A, B and
    /// C, each with the same type and number and with A pointing to B, B to C and C to 0, the
    /// result is 3, and later matches are not counted.
    /// </summary>
    private void SetMaxLevel()
    {
        int cat2 = Constants.Constans.GetCategory2(_curSkillCode);
        int skillType = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_curSkillCode, Constants.SkillColum.skill_type) ;
        int skillNumber= Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_curSkillCode, Constants.SkillColum.skill_number);

        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(CodeTableCategory.CharacterSkill), cat2);
        int maxLevel = 0;
        for (int i = 0; i < codes.Count; i++)
        {
            int nextSkillCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(codes[i], Constants.SkillColum.next_skill_code);
            int type2 = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(codes[i], Constants.SkillColum.skill_type);
            int skillNum = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(codes[i], Constants.SkillColum.skill_number);

            if (skillType != type2)
            {
                continue;
            }

            if (skillNumber != skillNum)
            {
                continue;
            }
            
            maxLevel++;
            if(nextSkillCode <= 0)
            {
                break;
            }
        }

        _maxLevel = maxLevel;
    }

    /// <summary>
    /// Formats one field, returning an empty string for any InfoType not handled. The isLearn flag
    /// matters only for SkillName, where it adds the level number after the level text; otherwise a
    /// different localized text follows the name.
    /// </summary>
    public string GetStringValue(InfoType info, bool isLearn=true)
    {
        string buffer = string.Empty;

        switch (info)
        {
            case InfoType.SkillName:
                if(isLearn)
                {
                    buffer = GameUtil.MakeString(LocalizationUtil.GetName(_skillNameCode), "  ", LocalizationUtil.GetMent(920250011), _curLevel);
                }
                else
                {
                    buffer = GameUtil.MakeString(LocalizationUtil.GetName(_skillNameCode), "  ", LocalizationUtil.GetMent(920251009));
                }
                
                break;
            case InfoType.NeedMp:
                buffer = _needMp.ToString();
                break;
            case InfoType.UnLockLevel:
                // Reads the same column again instead of using _needCharLevel, so it gives the
                // same value.
                int needChLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_curSkillCode, Constants.SkillColum.need_cha_level);
                buffer = LocalizationUtil.GetMent(920250011) + needChLevel.ToString();
                break;
            case InfoType.CoolTime:
                buffer = GameUtil.MakeString(_coolTime, " ", LocalizationUtil.GetMent(920250008));
                break;
            case InfoType.SkillDesc:
                buffer = LocalizationUtil.GetMent(_skillDescriptionCode);
                break;
            case InfoType.LearnEffectTitle:
                string level = LocalizationUtil.GetMent(920250011);
                // With _curLevel 3 this gives the title, then "(", the level text, 3, " >> ", the
                // level text, 4 and ")".
                buffer = GameUtil.MakeString(LocalizationUtil.GetMent(920251001), 
                    "(", level, _curLevel, 
                    " >> ", 
                    level, _curLevel+1, ")");
                break;
            case InfoType.LearnEffectMent:
                buffer = LocalizationUtil.GetMent(_learnEffectCode);
                break;
            case InfoType.Gold:
                buffer = _gold.ToString("N0");
                break;
            case InfoType.Gem:
                buffer = _gem.ToString("N0");
                break;
            case InfoType.LevelInfo:
                // Changes _curLevel as a side effect: when it is 1 or less and GetOrizinSkill
                // finds nothing, it becomes 0, so the display reads, for example, "0 / 5", and
                // later calls to CurrentLevel and NextLevel see 0.
                if (_curLevel <= 1)
                {
                    int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
                    int orizinCode = SingletonBase<CharacterSkillManager>.Instance.GetOrizinSkill(heroSeq, _curSkillCode);
                    if (orizinCode <= 0)
                    {
                        _curLevel = 0;
                    }
                }
               
                string result = GameUtil.MakeString(_curLevel+ " / "+ _maxLevel);
                buffer = result;
                break;
        }
        
        return buffer;
    }
    public int NeedCharLevel()
    {
        return _needCharLevel;
    }
    public int CurrentLevel()
    {
        return _curLevel;
    }
    public int MaxLevel()
    {
        return _maxLevel;
    }
    /// <summary>
    /// Capped at the maximum, so with level 5 of 5 this returns 5, not 6.
    /// </summary>
    public int NextLevel()
    {
        if(_curLevel+1 > _maxLevel)
        {
            return _maxLevel;
        }
        return _curLevel + 1;
    }
    /// <summary>
    /// Checks against the next skill's required character level, not the current one. If the next
    /// level needs 30, a character level of 29 gives false and 30 gives true.
    /// </summary>
    public bool EnableLearnNextSkill(int chaLv)
    {
        bool enable = false;
        if (_nextSkillCode <= 0)
        {
            return false;
        }

        int needChaLv = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_nextSkillCode, Constants.SkillColum.need_cha_level);

        if (chaLv >= needChaLv)
        {
            return true;
        }

        return enable;
    }
}
