/*
 * Stores one chat line: sender name, text, message type, an optional item and a level, plus a
 * display window measured in Time.realtimeSinceStartup seconds. Instances are created only through
 * the static CreateInfo overloads. The usual path shows a line for five seconds from creation,
 * while the timed overload takes start and end offsets from the current time.
 */
using UnityEngine;

public class ChatInfo
{
	public string _Name { get; protected set; }
	public string _Message { get; protected set; }
	public Chat.MessageType _Type { get; protected set; }
	public EquipmentItem _Item { get; protected set; }
	public int _Level { get; protected set; }

    public float _startTime;
    public float _endTime;

	protected ChatInfo(string name, string message, Chat.MessageType type, EquipmentItem item = null, int level = 0)
    {
        Initialize(name, message, type, item, level);
    }
    protected ChatInfo(string message, Chat.MessageType type, float startTime, float remain)
    {
        _Message = message;
        _Type = type;
        // Both offsets count from the same moment, so remain is measured from creation, not from
        // the start. For example, startTime 2 and remain 5 give a window from now+2 to now+5.
        _startTime = Time.realtimeSinceStartup + startTime;
        _endTime = Time.realtimeSinceStartup + remain;
    }

    public static ChatInfo CreateInfo(string name, string message, int level, Chat.MessageType type, EquipmentItem item = null)
    {
        return new ChatInfo(name, message, type, item, level);
    }
	public static ChatInfo CreateInfo(string name, string message, Chat.MessageType type, EquipmentItem item = null)
	{
        return new ChatInfo(name, message, type, item);
    }
	public static ChatInfo CreateInfo(string message, Chat.MessageType type, EquipmentItem item = null)
	{
        return new ChatInfo(string.Empty, message, type, item);
    }

    public static ChatInfo CreateInfo(string message, Chat.MessageType type, float startTime, float remain)
    {
        return new ChatInfo(message, type, startTime, remain);
    }

    protected void Initialize(string name, string message, Chat.MessageType type, EquipmentItem item = null, int level = 0)
    {
        _Name = name;
        _Message = message;
        _Type = type;
        _Item = item;
        _Level = level;       
        // The window is fixed at five seconds; for example, a line created at 100.0 ends at 105.0.
        _startTime = Time.realtimeSinceStartup ;
        _endTime = _startTime + 5.0f;
    }
}
