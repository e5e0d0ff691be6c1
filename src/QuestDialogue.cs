/*
 * Serializable record of one dialogue line: NPC and ment codes, dialogue type, screen position,
 * background style, emphasis and manager type. _QuestCode is hidden from the inspector and lets
 * RemoveQuestDialogue drop a quest's lines.
 */
using UnityEngine;

[System.Serializable]
public class QuestDialogue
{
    // 네타 위치
    public enum NpcPosition
    {
        Left,
        Right,
        Center,
    }

    // 네타 배경 타입
    public enum BackgroundType
    {
        GrayBlock,
        AlphaBlock,
        None,
    }

    [HideInInspector]
    public int _QuestCode;

    public int _NpcCode;
    public int _MentCode;
    public QuestDialogueType _questDialogueType;
    public NpcPosition _NpcPosition;
    public BackgroundType _BackgroundType;
    public bool _isEmphasisMent;
    public QuestBase.ManagerType _managerType;
}
