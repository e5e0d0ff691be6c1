/// <summary>
/// Event tagged AppriseDamagedEvent that keeps the ObjectBase passed to its constructor in
/// _Attacker.
/// </summary>
public class AppriseDamagedEvent : BaseEvent
{
    public AppriseDamagedEvent(ObjectBase attacker)
    {
        _commonEventType = CommonEventType.AppriseDamagedEvent;
        _Attacker = attacker;
    }

    public ObjectBase _Attacker { get; protected set; }
}
