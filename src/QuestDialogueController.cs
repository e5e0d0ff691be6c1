/*
 * Keeps a first-in, first-out queue of quest dialogue lines and shows them one at a time through
 * UIQuestMent. TryShowNextDialogue refuses while a line is current, so callers must call
 * ClearCurrentDialogue before the next line can show. When the queue runs dry, it closes the ment
 * UI and returns false.
 */
using UnityEngine;
using System.Collections.Generic;


public class QuestDialogueController : SingletonBase<QuestDialogueController>
{
    protected QuestDialogue _currentDialogue;
    protected List<QuestDialogue> _questDialogueList = new List<QuestDialogue>();

    public QuestDialogueController() { }

    public void AddDialogue( QuestDialogue[] questDialogueList )
    {
        // AddRange throws on a null array.
        _questDialogueList.AddRange( questDialogueList );
    }

    public QuestDialogue PopNextDialogue ()
    {
        if (_questDialogueList.Count <= 0)
        {
            return null;
        }

        QuestDialogue result = _questDialogueList[0];
        _questDialogueList.RemoveAt( 0 );

        return result;
    }

    public bool TryShowNextDialogue ()
    {
        if (_currentDialogue != null)
        {
            return false;
        }

        _currentDialogue = PopNextDialogue();
        if (_currentDialogue == null)
        {
            if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIQuestMent.GetDefaultName() ) == true )
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIQuestMent.GetDefaultName() );
            }

            return false;
        }
        
        UIQuestMent.Show(_currentDialogue);
        return true;
    }

    public void ClearCurrentDialogue ()
    {
        _currentDialogue = null;
    }

    public bool IsExistNextDialogue ()
    {
        if( _questDialogueList.Count > 0 )
        {
            return true;
        }

        return false;
    }

    public void Clear()
    {
        ClearCurrentDialogue();
        // Clear empties this state only; an open UIQuestMent stays open.
        _questDialogueList.Clear();
    }

    public void RemoveQuestDialogue(int questCode)
    {
        // Walking backwards keeps RemoveAt from shifting entries that are still to be checked.
        for(int i = _questDialogueList.Count -1; i >= 0; --i )
        {
            if(_questDialogueList[i]._QuestCode == questCode)
            {
                _questDialogueList.RemoveAt( i );
            }
        }
    }
}
