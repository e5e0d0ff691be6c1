/*
 * Packs a character's combat snapshot into a fixed array of 41 string slots and serialises it as
 * one comma-separated line. One constructor parses such a line. The other fills the slots from the
 * local hero: class and base stats in 0 to 8, skill codes from 9 (normal) and 19 (master), and one
 * packed string per gear part in 30 to 39. Slots not written keep "0". The slot positions are the
 * contract, so GetStatus readers and the string format depend on them staying fixed.
 */
using System.Collections.Generic;

public class EmployStatusInfo
{
    private const int StatusCount = 41;
    private const int EquipStartIndex = 30;
    private const int EquipItemCount = 10;
    private const int NormalSkillStartIndex = 9;
    private const int NormalSkillMaxCount = 10;
    private const int MasterSkillStartIndex = 19;
    private const int MasterSkillMaxCount = 5;

    /// <summary>
    /// Always 41 entries after construction; GetStatus indexes it directly, so out-of-range indices
    /// throw.
    /// </summary>
    private string[] _stausList;
    /// <summary>
    /// Set once a string has been parsed. Later InitStatusList or InitStatusInfo calls then do
    /// nothing, which protects parsed data.
    /// </summary>
    private bool _bInit = false;

    public EmployStatusInfo(string statusInfoString)
    {
        InitStatusList();
        InitStatusInfo(statusInfoString);
    }

    public EmployStatusInfo()
    {
        InitStatusList();
        SetStatusInfoOwnData();
    }

    private void InitStatusInfo(string statusInfo)
    {
        if (_bInit) return;

        // Fewer than two fields (e.g. an empty string gives one) counts as no data, and the
        // all-"0" defaults stay.
        string[] dataArr = statusInfo.Split(',');
        if (dataArr.Length <= 1)
        {
            InitStatusList();
            return;
        }

        int dataCount = dataArr.Length;

        // Extra fields past 41 are ignored; missing trailing fields keep "0".
        for (int i = 0; i < StatusCount; ++i)
        {
            if (i < dataCount)
            {
                _stausList[i] = dataArr[i];
            }
        }

        _bInit = true;
    }

    private void InitStatusList()
    {
        if (_bInit) return;

        _stausList = new string[StatusCount];
        for (int i = 0; i < StatusCount; ++i)
        {
            _stausList[i] = "0";
        }
    }

    /// <summary>
    /// Reads the live hero, so CharacterManager must already hold a hero.
    /// </summary>
    private void SetStatusInfoOwnData()
    {
        int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        CharacterInfo charInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
        Player actor = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        // Passive skills are switched off while the stats are read and back on at the end, so
        // slots 1 to 8 hold values without passive bonuses.
        actor.DiactivePassiveSkillAll();

        _stausList[0] = charInfo._CharacterClassCode.ToString();
        // Converts the stat to a whole number before it becomes text; the later fields are written
        // as their own ToString output.
        _stausList[1] = System.Convert.ToInt32(actor._MaxHp).ToString();
        _stausList[2] = System.Convert.ToInt32(actor._MaxMp).ToString();
        _stausList[3] = System.Convert.ToInt32(actor._MinNormalAtk).ToString();
        _stausList[4] = System.Convert.ToInt32(actor._MaxNormalAtk).ToString();
        _stausList[5] = actor._CriProbability.ToString();
        _stausList[6] = actor._AtkSpeed.ToString();
        _stausList[7] = System.Convert.ToInt32(actor._NormalDef).ToString();
        _stausList[8] = actor._RunSpeed.ToString();

        // 장비 아이템 집어넣기.
        Dictionary<Constants.EquipmentParts, EquipmentItem> equipItems = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(charSeq);
        int equipItemCount = EquipItemCount;
        // The ten gear parts in parts-table order (the wing is a costume, not gear). This order
        // fixes the gear slot positions 30 to 39. Reordering it shifts every receiver's
        // parsing.
        int[] dicKeys = new int[] { 
	                (int)Constants.EquipmentParts.Weapon, 
	                (int)Constants.EquipmentParts.SubWeapon, 
	                (int)Constants.EquipmentParts.Helmet, 
	                (int)Constants.EquipmentParts.Armor,
	                (int)Constants.EquipmentParts.Gloves,
	                (int)Constants.EquipmentParts.Shoes,
	                (int)Constants.EquipmentParts.Ring,
	                (int)Constants.EquipmentParts.EarRing,
	                (int)Constants.EquipmentParts.Necklace,
	                (int)Constants.EquipmentParts.Medal
	            };
        for (int i = 0; i < equipItemCount; ++i)
        {
            Constants.EquipmentParts keyData = (Constants.EquipmentParts)dicKeys[i];
            if (equipItems.ContainsKey(keyData))
            {
                EquipmentItem itemInfo = equipItems[keyData];
                ProtocolItemInfo protoItemInfo = new ProtocolItemInfo(itemInfo);
                // Each gear slot holds the item's own packed status string. An empty part is
                // marked "n".
                _stausList[EquipStartIndex + i] = protoItemInfo.GetStatusListString();
            }
            else
            {
                _stausList[EquipStartIndex + i] = "n";
            }
        }

        // 스킬과 엑서서리 가져오기.
        int normalSkillCount = 0;
        int masterSkillCount = 0;

        System.Collections.Generic.List<CharacterSkill> equipSkills = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetApplySkillList();

        for (int i = 0; i < equipSkills.Count; ++i)
        {
            string skillCode = equipSkills[i]._Code.ToString();
            // Takes characters 3 to 5 of the decimal code; e.g. 10000123 gives "000", which marks
            // a normal skill. Any other value counts as a master skill.
            string typeCode = skillCode.Substring(2, 3);

            int statusIndex = 0;

            if (typeCode.CompareTo("000") == 0)
            {
                if (normalSkillCount > NormalSkillMaxCount)
                {
                    normalSkillCount = NormalSkillMaxCount;
                }
                // Slot is the group start plus how many skills of that kind came before, e.g. the
                // third normal skill goes to 9 + 2 = 11.
                statusIndex = NormalSkillStartIndex + normalSkillCount;
                ++normalSkillCount;
            }
            else
            {
                if (masterSkillCount > MasterSkillMaxCount)
                {
                    masterSkillCount = MasterSkillMaxCount;
                }
                statusIndex = MasterSkillStartIndex + masterSkillCount;
                ++masterSkillCount;
            }

            _stausList[statusIndex] = skillCode;
        }

        actor.ActivePassiveSkillAll();
    }

    public string GetStatus(EmployStatus status)
    {
        return _stausList[(int)status];
    }

    public string GetStatus(int status)
    {
        return _stausList[status];
    }

    /// <summary>
    /// Joins all 41 slots with commas and no trailing comma, the format the string constructor
    /// splits back apart.
    /// </summary>
    public string GetStatusListString()
    {
        string status = string.Empty;
        string delimiter = ",";
        for (int i = 0; i < StatusCount; ++i)
        {
            status += _stausList[i];
            if (i < StatusCount - 1)
            {
                status += delimiter;
            }
        }
        return status;
    }
}
