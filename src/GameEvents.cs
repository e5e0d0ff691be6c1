/*
 * Event payload classes built on BaseEvent, each with its own CommonEventType value. Every
 * constructor sets _commonEventType, either directly or through an intermediate base class, so a
 * receiver can tell the kind from the base type alone; the subclass's own fields then hold the
 * arguments. Mode-infinity and PvP events add a second level: their base class fixes the common
 * type, and each subclass sets a subtype field. Most payloads store their arguments as given.
 * ItemLevelUpEvent instead extracts its code from a nested server-style dictionary, and
 * ObjectInterectionEvent copies its list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// The base constructor runs before any subclass constructor, so _commonEventType is already
/// ModeInfinityEvent when a subclass such as ModeInfinityResultEvent assigns _ModeInfinityType.
/// </summary>
public class ModeInfinityEventBase : BaseEvent
{
	public ModeInfinityEventBase()
	{
        _commonEventType = CommonEventType.ModeInfinityEvent;
	}

	/// <summary>
	/// Public and mutable, and left at the enum's default value when the base class is constructed
	/// directly.
	/// </summary>
	public ModeInfinityEventType _ModeInfinityType;
}

public class ModeInfinityResultEvent : ModeInfinityEventBase
{
	public ModeInfinityResultEvent()
	{
		_ModeInfinityType = ModeInfinityEventType.Result;
	}
}


/// <summary>
/// PvP
/// </summary>
public class PvpEventBase : BaseEvent
{
    /// <summary>
    /// Same two-level scheme as ModeInfinityEventBase: the common type is fixed here and
    /// _PvpEventType picks the subtype.
    /// </summary>
    public PvpEventBase()
    {
        _commonEventType = CommonEventType.PvpEvent;
    }

    public PvpEventType _PvpEventType;
}

public class PvpResultEvent : PvpEventBase
{
	public PvpResultEvent()
	{
		_PvpEventType = PvpEventType.Result;
	}
}

public class RewardQuestEvent : BaseEvent
{
    public RewardQuestEvent(int questCode)
    {
        _commonEventType = CommonEventType.RewardQuestEvent;
        _QuestCode = questCode;
    }

    /// <summary>
    /// The quest code is kept inside a ProtectedIntVal, so _QuestCode reads and writes go through
    /// its _Value rather than a plain int field.
    /// </summary>
    private Constants.ProtectedIntVal	_questCode	= new Constants.ProtectedIntVal(); 
    public int _QuestCode   
	{
		get	{ return _questCode._Value; }
		protected set { _questCode._Value = value; }
	}
}

public class SkipQuestEvent : BaseEvent
{
	public SkipQuestEvent(int questCode)
	{
		_commonEventType = CommonEventType.SkipQuestEvent;
		_QuestCode = questCode;
	}
	
	/// <summary>
	/// Unlike RewardQuestEvent, the code here is a plain auto-property.
	/// </summary>
	public int _QuestCode   { get; protected set; }
}


public class ObjectInterectionEvent : BaseEvent
{
	public ObjectInterectionEvent(Constants.InterectionEventType	interectionEventType, List<Constants.InterectionType>	interectionTypes)
	{
        _commonEventType			= CommonEventType.ObjectInterectionEvent;
		_InterectionEventType		= interectionEventType;
		// The event always builds its own list, so later changes to the caller's list don't reach
		// it. A null argument yields an empty list, never null.
		_InterectionTypes			= new List<Constants.InterectionType>();
		if (interectionTypes != null)
		{
			for (int i=0 ; i<interectionTypes.Count ; ++i)
			{
				_InterectionTypes.Add(interectionTypes[i]);
			}
		}
	}

	public Constants.InterectionEventType	_InterectionEventType	{ get; protected set; }
	public List<Constants.InterectionType>	_InterectionTypes		{ get; protected set; }
}

public class UIInputEvent : BaseEvent
{
	public UIInputEvent(UIButton targetButton, POINTER_INFO.INPUT_EVENT inputEvent)
	{
		_commonEventType	= CommonEventType.UIInputEvent;
		_targetButton		= targetButton;
		_InputEvent			= inputEvent;
	}

	public POINTER_INFO.INPUT_EVENT _InputEvent;
	public UIButton					_targetButton;
}

public class P2PEvent : BaseEvent
{
	public P2PEvent(P2PEventType type, List<object> args)
	{
        _commonEventType	= CommonEventType.P2PEvent;
        _P2PEventType = type;
        // The argument list is kept by reference, not copied, and a null list stays null.
        _Args = args;
	}

	public P2PEventType _P2PEventType { get; protected set; }
    public List<object> _Args { get; protected set; }
}

public class ItemBuyEvent : BaseEvent
{
    public int _code;

    public ItemBuyEvent(int code)
    {
        _code = code;

        _commonEventType = CommonEventType.ItemBuy;
    }
}

public class ItemExtractAllEvent : BaseEvent
{
    public ItemExtractAllEvent()
    {
        _commonEventType = CommonEventType.ItemExtractAll;
    }
}

public class ItemExtractGradeEvent : BaseEvent
{
    public int _code;
    public UIConstants.eItemGrade _grade;

    public ItemExtractGradeEvent(int code, UIConstants.eItemGrade grade)
    {
        _code = code;
        _grade = grade;

        _commonEventType = CommonEventType.ItemExtractGrade;
    }
}

public class ItemLevelUpEvent : BaseEvent
{
    public int _code;

    /// <summary>
    /// data must not be null. The code is the item_code of the last dictionary entry in
    /// data["item_change_info"]["item_inven"]. For example, entries with codes 101 then 205 leave
    /// _code at 205. If any level is missing or has the wrong type, the constructor returns early
    /// and _code stays 0.
    /// </summary>
    public ItemLevelUpEvent(Dictionary<string, object> data)
    {
        _commonEventType = CommonEventType.ItemLevelUp;
        
		if (data.ContainsKey("item_change_info"))
		{
			Dictionary<string, object> changedata = data["item_change_info"] as Dictionary<string, object>;
			if( changedata == null )
				return;

			if( !changedata.ContainsKey("item_inven") )
				return;

			ArrayList arr = changedata["item_inven"] as ArrayList;
			if( arr == null )
				return;

			for (int i=0; i < arr.Count; i++)
			{
				// Entries that are not dictionaries are skipped, so they never overwrite an
				// earlier code.
				Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
				if (dic == null)
					continue;

				// A dictionary without "item_code" throws KeyNotFoundException. Convert.ToInt32
				// accepts boxed numbers or numeric strings, for example a long 205 or "205", and
				// throws OverflowException for values outside the int range.
				_code = System.Convert.ToInt32( dic["item_code"] );
			}
		}
    }
}

public class ItemEvolveEvent : BaseEvent
{
    public string _item_serial;

    public ItemEvolveEvent(string serial)
    {
        _commonEventType = CommonEventType.ItemEvolve;
        _item_serial = serial;
    }
}

public class ItemEnchantEvent : BaseEvent
{
    public string _serial;

    public ItemEnchantEvent(string serial)
    {
        _serial = serial;

        _commonEventType = CommonEventType.ItemEnchant;
    }
}

public class ItemOptionChangeEvent : BaseEvent
{
    public int _code;

    public ItemOptionChangeEvent(int code)
    {
        _code = code;

        _commonEventType = CommonEventType.ItemOptionChange;
    }
}

public class SkillLevelUpEvent : BaseEvent
{
    public int _seq;

    public SkillLevelUpEvent(int seq)
    {
        _seq = seq;

        _commonEventType = CommonEventType.SkillLevelUp;
    }
}

public class SkillEvolveAllEvent : BaseEvent
{
    public int _seq;

    public SkillEvolveAllEvent(int seq)
    {
        _seq = seq;

        _commonEventType = CommonEventType.SkillEvolveAll;
    }
}

public class PetLevelUpEvent : BaseEvent
{
    public int _code;

    public PetLevelUpEvent(int code)
    {
        _code = code;

        _commonEventType = CommonEventType.PetLevelUp;
    }
}

public class PetEvolveEvent : BaseEvent
{
    public int _code;

    public PetEvolveEvent(int code)
    {
        _code = code;

        _commonEventType = CommonEventType.PetEvolve;
    }
}

public class PetEnchantEvent : BaseEvent
{
    public int _code;

    public PetEnchantEvent(int code)
    {
        _code = code;

        _commonEventType = CommonEventType.PetEnchant;
    }
}

public class RuneComposeEvent : BaseEvent
{
    public List<int> _seqList;

    public RuneComposeEvent(List<int> seqList)
    {
        // The list is stored by reference, so later changes by the caller show through the event.
        _seqList = seqList;

        _commonEventType = CommonEventType.RuneCompose;
    }
}

public class PlayInfiniteBattleEvent : BaseEvent
{
    public int _result;

    public PlayInfiniteBattleEvent(int result)
    {
        _commonEventType = CommonEventType.PlayInfiniteBattle;
        _result = result;
    }
}

public class PlayBossRelayEvent : BaseEvent
{
    public bool _complete;

    /// <summary>
    /// Unlike the other Play events, this one carries a bool rather than an int result.
    /// </summary>
    public PlayBossRelayEvent(bool complete)
    {
        _complete = complete;
        _commonEventType = CommonEventType.PlayBossRelay;
    }
}

public class PlayBossRaidEvent : BaseEvent
{
    public PlayBossRaidEvent()
    {
        _commonEventType = CommonEventType.PlayBossRaid;
    }
}

public class PlaySyncPvPEvent : BaseEvent
{
    public PlaySyncPvPEvent()
    {
        _commonEventType = CommonEventType.PlaySyncPvP;
    }
}

public class PlayAsyncPvPEvent : BaseEvent
{
    public int _result;

    public PlayAsyncPvPEvent(int result)
    {
        _commonEventType = CommonEventType.PlayAsyncPvP;
        _result = result;
    }
}

public class PlayDailyDungeonEvent : BaseEvent
{
    public PlayDailyDungeonEvent()
    {
        _commonEventType = CommonEventType.PlayDailyDungeon;
    }
}
