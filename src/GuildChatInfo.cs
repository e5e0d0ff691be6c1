/*
 * Adds the sender's guild grade to a chat line and creates instances only through its two
 * CreateInfo overloads.
 */
using UnityEngine;

public class GuildChatInfo : ChatInfo
{
    /// <summary>
    /// The base constructor runs without level, then Initialize repeats the base setup with level
    /// and stores grade. That means level and the five-second window come from this second pass.
    /// </summary>
    protected GuildChatInfo(int grade, string name, string message, Chat.MessageType type, EquipmentItem item = null, int level = 0) : base(name, message, type, item)
    {
        Initialize(grade, name, message, type, item, level);
    }

    public int _Grade { get; protected set; }

    public static GuildChatInfo CreateInfo(int grade, string name, string message, Chat.MessageType type, EquipmentItem item, int level)
    {
        return new GuildChatInfo(grade, name, message, type, item, level);
    }
    public static GuildChatInfo CreateInfo(int grade, string name, string message, Chat.MessageType type, EquipmentItem item)
    {
        return new GuildChatInfo(grade, name, message, type, item);
    }

    /// <summary>
    /// Sets up the base fields through the protected base Initialize first, then records _Grade.
    /// </summary>
    void Initialize(int grade, string name, string message, Chat.MessageType type, EquipmentItem item = null, int level = 0)
    {
        Initialize(name, message, type, item, level);
        _Grade = grade;
    }
}
