/*
 * Gives typed, read-only access to one row of the quest table, keyed by the code passed to the
 * constructor. Every property and method reads the table again through GenericTable on each
 * access. Nothing is cached, so results follow the table as it is loaded at that moment. Integer
 * cells are cast to enums without range checks, name and description codes are resolved through
 * LocalizationUtil, and indexed columns are addressed by appending the index to a column prefix.
 */
using UnityEngine;

public class QuestTableInfo
{
    /// <summary>
    /// Row key for every lookup; it is set once in the constructor and never changed.
    /// </summary>
    int _TableCode;
    public QuestTableInfo(int tableCode)
    {
        _TableCode = tableCode;
    }

    /// <summary>
    /// Reads the name code from the row and resolves it with LocalizationUtil.GetName.
    /// </summary>
    public string _Name
    {
        get
        {
            int nameCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.name_code
                );

            return LocalizationUtil.GetName(nameCode);
        }
    }

    /// <summary>
    /// The description code goes through GetMent, not GetName.
    /// </summary>
    public string _Description
    {
        get
        {
            int questCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.description_code
                );

            return LocalizationUtil.GetMent(questCode);
        }
    }

    /// <summary>
    /// Casts the stored int directly, so a number outside QuestShowUI still yields an enum value
    /// carrying that number.
    /// </summary>
    public QuestConstants.QuestShowUI _ShowUI
    {
        get
        {
            return (QuestConstants.QuestShowUI)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.showui
                );
        }
    }

    /// <summary>
    /// Same direct int-to-enum cast, here into QuestOwnerType.
    /// </summary>
    public QuestConstants.QuestOwnerType _QuestOwner
    {
        get
        {
            return (QuestConstants.QuestOwnerType)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.quest_owner
                );
        }
    }

    /// <summary>
    /// Returned as stored, without clamping.
    /// </summary>
    public int _NeedLevel
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.need_Lv
                );
        }
    }

    public Constants.QuestSortType _SortType
    {
        get
        {
            return (Constants.QuestSortType)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.sort_type
                );
        }
    }

    public int _DeleteCharacter
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.delete_character
                );
        }
    }

    public int _GiveNpcCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.give_npc_code
                );
        }
    }

    /// <summary>
    /// Script codes are stored and returned as strings, unlike the int NPC codes next to them.
    /// </summary>
    public string _GiveScriptCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<string>(
                _TableCode,
                Constants.QuestColum.give_script_code
                );
        }
    }

    public int _DirectMoveCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.direct_move
                );
        }
    }
    /// <summary>
    /// Casts the stored int into SceneType, the same enum QTEManager checks for PvpField.
    /// </summary>
    public SceneType _CompleteScene
    {
        get
        {
            return (SceneType)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.complete_scene
                );
        }
    }


    public int _ConfirmNpcCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.confirm_npc_code
                );
        }
    }

    public string _ConfirmScriptCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<string>(
                _TableCode,
                Constants.QuestColum.confirm_script_code
                );
        }
    }

    public int _HelpNpcCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.help_npc_code
                );
        }
    }

    /// <summary>
    /// Popup and bubble texts are returned as raw table strings and are not passed through
    /// LocalizationUtil.
    /// </summary>
    public string _HelpNpcPopupMent
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<string>(
                _TableCode,
                Constants.QuestColum.help_npc_popup_ment
                );
        }
    }

    public string _HelpNpcBubbleMent
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<string>(
                _TableCode,
                Constants.QuestColum.help_npc_bubble_ment
                );
        }
    }

    /// <summary>
    /// Each float cell is read separately; X, Y, Z and rotation Y are not combined into a vector
    /// here.
    /// </summary>
    public float _TransformX
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<float>(
                _TableCode,
                Constants.QuestColum.transform_x
                );
        }
    }

    public float _TransformY
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<float>(
                _TableCode,
                Constants.QuestColum.transform_y
                );
        }
    }

    public float _TransformZ
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<float>(
                _TableCode,
                Constants.QuestColum.transform_z
                );
        }
    }

    public float _RotationY
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<float>(
                _TableCode,
                Constants.QuestColum.rotation_y
                );
        }
    }

    public QuestConstants.OperatorType _OperatorType
    {
        get
        {
            return (QuestConstants.OperatorType)Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.operator_type
                );
        }
    }

    /// <summary>
    /// Flags such as party_able and auto_give come back as plain ints, not bools.
    /// </summary>
    public int _PartyAble
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.party_able
                );
        }
    }

    public int _AutoGive
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.auto_give
                );
        }
    }

    /// <summary>
    /// The column name is the prefix plus the index, so index 1 reads quest_complete_type_1.
    /// </summary>
    public int GetQuestCompleteType(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "quest_complete_type_" + index
                );
    }
    

    public int GetQuestTermCode(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "quest_term_code_" + index
                );
    }

    /// <summary>
    /// First and second complete codes are separate column families that share an index, so index 2
    /// reads first_complete_code_2 here and second_complete_code_2 below.
    /// </summary>
    public int GetFirstCompleteCode(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "first_complete_code_" + index
                );
    }

    public int GetSecondCompleteCode(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "second_complete_code_" + index
                );
    }

    /// <summary>
    /// The only indexed column read as float; every other indexed column is read as int.
    /// </summary>
    public float GetItemRate(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<float>(
                _TableCode,
                "get_item_rate_" + index
                );
    }

    public int GetCompleteValue(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "complete_value_" + index
                );
    }

    /// <summary>
    /// Fixed reward amounts from the get_xp, get_gem, get_gold and get_coin columns;
    /// QuestRewardProtocolBase holds the amounts parsed from replies separately.
    /// </summary>
    public int _XP
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_xp
                );
        }
    }

    public int _Gem
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_gem
                );
        }
    }

    public int _Gold
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_gold
                );
        }
    }

    public int _HeroCoin
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_coin
                );
        }
    }

    /// <summary>
    /// Reward item and count that don't depend on class; the class-specific items follow.
    /// </summary>
    public int _ItemCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item
                );
        }
    }

    public int _ItemCount
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_count
                );
        }
    }

    /// <summary>
    /// One reward column per hero class; GetRewardItemCode picks one of them.
    /// </summary>
    public int _ItemKnightCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_knight
                );
        }
    }

    public int _ItemArcherCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_archer
                );
        }
    }

    public int _ItemWizardCode
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_wizard
                );
        }
    }

    public int _ItemHammerlinCode 
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_hammerlin
                );
        }
    }

    public int _ItemAssassinCode 
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.get_item_assassin
                );
        }
    }

    /// <summary>
    /// Reads the current hero's class from CharacterManager on every call. For example, an Archer
    /// gets get_item_archer, and a class outside the five cases returns 0.
    /// </summary>
    public int GetRewardItemCode()
    {
        int code = 0;

        Constants.HeroClassCode heroClassCode = (Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        switch (heroClassCode)
        {
            case Constants.HeroClassCode.Knight:
                code = _ItemKnightCode;
                break;

            case Constants.HeroClassCode.Archer:
                code = _ItemArcherCode;
                break;

            case Constants.HeroClassCode.Wizard:
                code = _ItemWizardCode;
                break;

            case Constants.HeroClassCode.Hammerlin:
                code = _ItemHammerlinCode;
                break;

            case Constants.HeroClassCode.Assassin:
                code = _ItemAssassinCode;
                break;
        }

        return code;
    }

    /// <summary>
    /// Reads next_quest_ plus the index, for example next_quest_1 for index 1.
    /// </summary>
    public int GetNextQuestCode(int index)
    {
        return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                "next_quest_" + index
                );
    }

    public int _NpcIcon
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                _TableCode,
                Constants.QuestColum.npc_icon
                );
        }
    }

    public int _PrefabKey
    {
        get
        {
            return Constants.GenericTable<Constants.QuestColum>.GetTable<int>(
                    _TableCode,
                    Constants.QuestColum.prefab_key
                    );
        }
    }
}
