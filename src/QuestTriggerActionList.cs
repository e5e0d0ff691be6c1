/*
 * Serializable group of quest trigger actions owned by a QuestTrigger. Starting the group starts
 * every action once, in array order. The group counts as complete only when each action has
 * finished its coroutine.
 */
using UnityEngine;

[System.Serializable]
public class QuestTriggerActionList
{
    [SerializeField]
    [HideInInspector]
    protected QuestTrigger _parentTrigger;

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerActionBase[] _questTriggerActionList;

    public QuestTrigger _ParentTrigger { get { return _parentTrigger; } }
    public bool _IsStarted { get; protected set; }
    /// <summary>
    /// An empty action array counts as complete, because the loop finds no unfinished entry.
    /// </summary>
    public bool _IsComplete
    {
        get
        {
            for (int i = 0; i < _questTriggerActionList.Length; i++)
            {
                if (_questTriggerActionList[i]._IsComplete == false)
                    return false;
            }

            return true;
        }
    }


    public QuestTriggerActionList(QuestTrigger parentTrigger)
    {
        _parentTrigger = parentTrigger;
    }
    public void StartTriggerAction()
    {
        if (_IsStarted)
            return;

        _IsStarted = true;

        for (int i = 0; i < _questTriggerActionList.Length; i++)
        {
            _questTriggerActionList[i].StartTriggerAction();
        }
    }

    /// <summary>
    /// Clears the group's started flag and resets each action, so the group and its actions can be
    /// started again.
    /// </summary>
    public void ResetTriggerAcion()
    {
        for (int i = 0; i < _questTriggerActionList.Length; i++)
        {
            _IsStarted = false;
            _questTriggerActionList[i].Reset();
        }
    }

}
