/*
 * Runs one quest trigger. When its And-combined condition operators are all complete, it starts
 * its action list, then optionally reloads and resets to fire again. A separate destroy condition
 * removes it from its parent step. StartTrigger sets it up and sends it a StartQuestTriggerEvent;
 * after that, HandleUpdate and OnMessage drive the condition, reload and destroy checks.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuestTrigger : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private int _id;

    public int _ID
    {
        get
        {
            return _id;
        }
    }

    protected QuestStepBase _parentStep;
    public bool _IsStarted      { get; protected set; }

    [SerializeField]
    protected int _RepeatCount;
    [SerializeField]
    protected float _ReloadTime;

    protected float _currentReloadTime;
    protected int _currentRepeatCount;

    public bool _IsAbleRepeat
    {
        get
        {
            // A negative _RepeatCount allows unlimited repeats. Otherwise repeats run until
            // _currentRepeatCount reaches it, so 0 never repeats.
            if(_RepeatCount < 0)
            {
                return true;
            }
            else if ( _currentRepeatCount < _RepeatCount )
            {
                return true;
            }
            return false;
        }
    }

    public bool _IsComplete
    {
        get
        {
            // Complete only once the actions are complete and no repeat remains.
            if ( _questTriggerActionList._IsComplete && !_IsAbleRepeat )
            {
                return true;
            }

            return false;
        }
    }
    
    protected bool _isReloading = false;

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerConditionOperatorList _questTriggerCondtionOperatorList;

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerActionList _questTriggerActionList;

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerParametersList _questTriggerTargetList;


    [HideInInspector]
    [SerializeField]
    protected QuestTriggerDestroyConditionOperator _questTriggerDestroyConditionOperatorList;

    public bool _IsAutoDestroy = true;

    public void Init()
    {
    }


    public void StartTrigger( QuestStepBase parentStep )
    {
        // Starting is skipped while started. StopTrigger clears the flag, so a stopped trigger can
        // start again and restart its operators.
        if ( _IsStarted == true )
        {
            return;
        }

        _IsStarted = true;
        _parentStep = parentStep;

        _questTriggerCondtionOperatorList.StartOperators();
        // Conditions that already hold at start fire the actions at once.
        if ( _questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And) == true )
        {
            _questTriggerActionList.StartTriggerAction();
        }

        _questTriggerDestroyConditionOperatorList.StartOperator();

        StartQuestTriggerEvent event_start = new StartQuestTriggerEvent();
        OnMessage( this, event_start );

        HandleUpdate();
    }

    public void StopTrigger()
    {
        if ( _IsStarted == false )
        {
            return;
        }

        _IsStarted = false;
    }

    public void HandleUpdate()
    {
        if ( _IsStarted == false )
        {
            return;
        }

        // The destroy check runs before and after the condition pass, so a trigger that completes
        // during that pass is checked for removal in the same call.
        UpdateQuestTriggerDestroyCondition();
        if ( _IsComplete == true )
        {
            return;
        }

        UpdateReloadTime();
        // No conditions are evaluated while a reload is pending.
        if ( _isReloading == false )
        {
            UpdateQuestTriggerCondition();
        }

        UpdateQuestTriggerDestroyCondition();
    }

    private void UpdateQuestTriggerCondition()
    {
        _questTriggerCondtionOperatorList.HandleUpdate();
        if ( _questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And) == true )
        {
            _questTriggerActionList.StartTriggerAction();
            StartReload();
        }
    }

    private void UpdateQuestTriggerDestroyCondition()
    {
        if (_IsComplete && _IsAutoDestroy && !_IsAbleRepeat )
        {
            _parentStep.RemoveQuestTrigger( this );
        }
        else
        {
            _questTriggerDestroyConditionOperatorList.HandleUpdate();
            if ( _questTriggerDestroyConditionOperatorList._IsComplete )
            {
                _parentStep.RemoveQuestTrigger( this );
            }
        }
    }

    private void StartReload()
    {
        if ( _IsAbleRepeat == false )
        {
            return;
        }

        _currentReloadTime = 0;

        // A _ReloadTime of 0 completes the reload at once, in the same call.
        if ( _ReloadTime == 0 )
        {
            CompleteReload();
        }
        else
        {
            _isReloading = true;
        }
    }

    private void StopReload()
    {
        _currentReloadTime = 0;
        _isReloading = false;
    }

    private void CompleteReload()
    {
        StopReload();
        // For example, with _RepeatCount 1 the first reload raises the count to 1 and no repeat
        // remains. Nothing is reset, and the trigger counts as complete once its actions are.
        _currentRepeatCount++;

        if( _IsAbleRepeat == true )
        {
            _questTriggerCondtionOperatorList.ResetOperatorList();
            _questTriggerActionList.ResetTriggerAcion();
        }
    }

    private void UpdateReloadTime()
    {
        if ( _isReloading == false )
        {
            return;
        }

        if ( _IsAbleRepeat == false )
        {
            StopReload();
            return;
        }

        // The time is compared before it is added. With _ReloadTime 0.5 and frames of 0.2, it
        // reaches 0.6 on the third call and completes on the fourth.
        if ( _currentReloadTime >= _ReloadTime )
        {
            CompleteReload();
        }
        else
        {
            _currentReloadTime += Time.deltaTime;
        }
    }

    public void OnMessage( object sender, BaseEvent evt )
    {
        // Messages are dropped before start, after completion and during a reload, which also
        // keeps them from the destroy operator.
        if ( _IsStarted == false || _IsComplete == true || _isReloading == true )
        {
            return;
        }

        bool err = _questTriggerCondtionOperatorList.OnMessage( sender, evt );
        if ( err && _questTriggerCondtionOperatorList._IsComplete(QuestTriggerOperatorType.And) )
        {
            _questTriggerActionList.StartTriggerAction();
            StartReload();
        }
        
        // Any message that passes the guard also goes to the destroy operator, which removes the
        // trigger when it reports a change and is complete.
        if(_questTriggerDestroyConditionOperatorList.OnMessage(sender, evt))
        {
            if( _questTriggerDestroyConditionOperatorList._IsComplete )
            {                
                _parentStep.RemoveQuestTrigger( this );
            }
        }
    }


}
