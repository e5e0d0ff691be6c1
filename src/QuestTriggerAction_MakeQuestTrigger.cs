/*
 * Clones a source quest trigger repeatedly while feeding it parameters. Each
 * QuestTriggerTransitionParameters copies entries from a source list into a destination list,
 * either all at once or one entry per pass. MakeTrigger first resets every transition, then loops
 * until every list reports completion. Each loop runs one Transition pass over all lists,
 * instantiates one trigger, registers the clone with the parent step and records it in
 * _createdTrigger.
 */
using UnityEngine;

[System.Serializable]
public class QuestTriggerTransitionParameters
{
    public QuestTriggerParameters _DestParameters;
    public QuestTriggerParameters _SourceParameters;
    /// <summary>
    /// When true, each Transition call moves one source entry; when false, a single call copies all
    /// ObjectBase entries.
    /// </summary>
    public bool _IsSplitTransition = true;

    public bool _IsTransitionComplete
    {
        get; protected set;
    }

    /// <summary>
    /// Index of the next source entry to move in split mode; only InitTransition resets it.
    /// </summary>
    int _currentTransitionIndex;

    public void InitTransition()
    {
        _currentTransitionIndex = 0;
        _IsTransitionComplete = false;
    }

    public void Transition()
    {
        // Once complete, calls do nothing until InitTransition runs again, so a finished list
        // keeps its destination unchanged while the other lists keep stepping.
        if(_IsTransitionComplete)
        {
            return;
        }

        if (_IsSplitTransition == true)
        {
            SplitTransition();
        }
        else
        {
            TransitionAll();
        }        
    }

    void TransitionAll()
    {
        // The destination is cleared first, and only ObjectBase entries are added; any other
        // source objects are dropped.
        _DestParameters.Clear();

        object[] pars = _SourceParameters.GetParameters();

        ObjectBase cObjectBase = null;

        for (int i = 0; i < pars.Length; ++i)
        {
            cObjectBase = pars[i] as ObjectBase;

            if (cObjectBase != null)
            {
                _DestParameters.AddTriggerTargetObject(cObjectBase);
            }
        }

        _IsTransitionComplete = true;
    }

    void SplitTransition()
    {
        object[] pars = _SourceParameters.GetParameters();

        // Each call sets one source entry into the destination. With an empty source nothing is
        // set and the first call completes. With three sources, calls one to three set entries 0,
        // 1 and 2, and the third call also marks the list complete.
        if(_currentTransitionIndex < pars.Length)
        {
            _DestParameters.SetParameter(pars[_currentTransitionIndex]);

            ++_currentTransitionIndex;
        }

        if (_currentTransitionIndex >= pars.Length)
        {
            _IsTransitionComplete = true;
        }
    }
}

public class QuestTriggerAction_MakeQuestTrigger : QuestTriggerActionBase
{
    [HideInInspector]
    [SerializeField]
    protected QuestTrigger _sourceTrigger;

    [SerializeField]
    protected QuestTriggerObjectParameters _createdTrigger;

    [SerializeField]
    protected QuestTriggerTransitionParameters[] _transitionParametersList;

    [HideInInspector]
    [SerializeField]
    protected QuestStepBase _parentStep;

    protected override void TriggerActionProccess()
    {
        MakeTrigger();
    }

    public void MakeTrigger()
    {
        bool isTransiton = false;

        InitTransitions();
        // A trigger is created after every pass, including the pass that completes. The count
        // therefore equals the length of the longest split list, or one when all lists are
        // non-split or empty, or when the array itself is empty. For example, split lists of 3 and
        // 1 entries give 3 triggers.
        while(!isTransiton)
        {
            isTransiton = Transition();
            CreateTrigger();
        }
    }

    private void InitTransitions()
    {
        for(int i = 0; i < _transitionParametersList.Length; ++i)
        {
            _transitionParametersList[i].InitTransition();
        }
    }

    private bool Transition()
    {
        bool isAllTransition = true;
        for (int i = 0; i < _transitionParametersList.Length; ++i)
        {
            _transitionParametersList[i].Transition();
            if (_transitionParametersList[i]._IsTransitionComplete == false)
            {
                isAllTransition = false;
            }
        }

        return isAllTransition;
    }

    private void CreateTrigger()
    {
        // The clone is made after this pass has set the destination lists. It is added to the
        // parent step when there is one, and stored in _createdTrigger when both exist.
        QuestTrigger cCreated = GameObject.Instantiate(_sourceTrigger) as QuestTrigger;

        if(_parentStep != null)
        {
            _parentStep.AddQuestTrigger(cCreated);
        }

        if(_createdTrigger != null && cCreated != null)
        {
            _createdTrigger.SetParameter(cCreated);
        }
    }
}
