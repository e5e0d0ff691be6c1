/*
 * Records a finished quest as its owner type and quest code; the code is kept in a ProtectedIntVal
 * that _Code reads and writes through.
 */
using UnityEngine;

using QuestConstants;

public class CompletedQuest
{
    public int _Code { get { return _code._Value; } protected set { _code._Value = value; } }
    public QuestOwnerType _OwnerType { get; protected set; }

    private Constants.ProtectedIntVal _code = new Constants.ProtectedIntVal();

    public CompletedQuest(QuestOwnerType ownerType, int code)
    {
        _OwnerType = ownerType;
        _Code = code;
    }
}
