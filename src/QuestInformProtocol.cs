/*
 * Turns server dictionaries for quest state, quest acceptance and rewards into typed values,
 * converting each field with Convert.ToInt32. Base classes parse the shared fields, and subclasses
 * call base.ParseData before reading their own keys, so a derived object holds both sets. Reading
 * a key that is absent from the dictionary throws KeyNotFoundException instead of leaving a
 * default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestInformProtocolBase
{
    public int _QuestCode { get; private set; }
    public int _QuestCondition { get; private set; }

    /// <summary>
    /// A null dictionary leaves both properties at 0.
    /// </summary>
    public virtual void ParseData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
            return;

        _QuestCode = Convert.ToInt32(receivedData["quest_code"]);
        _QuestCondition = Convert.ToInt32(receivedData["quest_condition"]);
    }
}

public class QuestInformProtocol : QuestInformProtocolBase
{
    public List<int> _QuestRequireValueList { get; private set; }

    /// <summary>
    /// Always builds a three-entry list, in order require_value1 to require_value3; on null input
    /// the list stays null.
    /// </summary>
    public override void ParseData(Dictionary<string, object> receivedData)
    {
        base.ParseData(receivedData);

        if (receivedData == null)
            return;

        _QuestRequireValueList = new List<int>();
        _QuestRequireValueList.Add(Convert.ToInt32(receivedData["require_value1"]));
        _QuestRequireValueList.Add(Convert.ToInt32(receivedData["require_value2"]));
        _QuestRequireValueList.Add(Convert.ToInt32(receivedData["require_value3"]));
    }
}

public class QuestAcceptProtocol
{
    public int _questCode { get; private set; }
    public int _questCondition { get; private set; }

    public void ParseData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
            return;

        _questCode = Convert.ToInt32(receivedData["quest_code"]);
        _questCondition = Convert.ToInt32(receivedData["quest_condition"]);
    }
}

public class QuestRewardProtocolBase
{
    public int _Xp { get; private set; }
    public int _Cash { get; private set; }
    public int _Gold { get; private set; }
    public int _HeroCoin { get; private set; }

    /// <summary>
    /// Reads experience, cash, gold and hero coin amounts; null input leaves all four at 0.
    /// </summary>
    public virtual void ParseData(Dictionary<string, object> receivedData)
    {
        if (receivedData == null)
            return;

        _Xp = Convert.ToInt32(receivedData["exp"]);
        _Cash = Convert.ToInt32(receivedData["cash"]);
        _Gold = Convert.ToInt32(receivedData["gold"]);
        _HeroCoin = Convert.ToInt32(receivedData["hero_coin"]);
    }
}

public class QuestRewardProtocol : QuestRewardProtocolBase
{
    public int _QuestCode { get; private set; }
    public bool _CompleteOperationState { get; private set; }

    public override void ParseData(Dictionary<string, object> receivedData)
    {
        base.ParseData(receivedData);

        _QuestCode = Convert.ToInt32(receivedData["quest_code"]);
    }
}

public class TutorialRewardProtocol : QuestRewardProtocolBase
{
    public int _TutorialCode { get; private set; }

    /// <summary>
    /// Shares the reward fields with quest rewards but reads the tutorial key where quest rewards
    /// read quest_code.
    /// </summary>
    public override void ParseData(Dictionary<string, object> receivedData)
    {
        base.ParseData(receivedData);

        _TutorialCode = Convert.ToInt32(receivedData["tutorial"]);
    }
}
