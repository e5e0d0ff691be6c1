/*
 * Runs one quest step as a small state machine, from None to Progress to Complete, around a
 * QuestTriggerList. Init binds the list, StartStep moves to Progress and starts the triggers, and
 * updates and messages are forwarded only in Progress; ComplteteStep ends the step. Trigger
 * additions and removals run as coroutines on this component.
 */
using UnityEngine;

public class QuestStepBase : MonoBehaviour
{
    public QuestStepState _StepState { get; protected set; }

    [HideInInspector]
    [SerializeField]
    protected QuestTriggerList _questTriggerList;

    public void Init()
    {
        _questTriggerList.Init( this );
    }

    /// <summary>
    /// Only a step not yet started (None) can start, so calling this again does not restart its triggers.
    /// </summary>
    public void StartStep()
    {
        if ( _StepState != QuestStepState.None )
        {
            return;
        }

        _StepState = QuestStepState.Progress;
        _questTriggerList.StartTriggers();
    }

    public void StopTriggers()
    {
        _questTriggerList.StopTriggers();
    }

    public void AddQuestTrigger( QuestTrigger questTrigger )
    {
        StartCoroutine( _questTriggerList.AddTrigger( questTrigger ) );
    }

    public void RemoveQuestTrigger( QuestTrigger questTrigger )
    {
        StartCoroutine( _questTriggerList.RemoveTrigger( questTrigger ) );
    }

    public void RemoveQuestTriggerAll()
    {
        StartCoroutine( _questTriggerList.RemoveTriggerAll() );
    }

    public void HandleUpdate()
    {
        // Steps in None or Complete pass nothing on, so a finished step's remaining triggers stay
        // silent.
        if ( _StepState != QuestStepState.Progress )
        {
            return;
        }

        _questTriggerList.HandleUpdate();
    }

    public void OnMessage( object sender, BaseEvent evt )
    {
        if ( _StepState != QuestStepState.Progress )
        {
            return;
        }

        _questTriggerList.OnMessage( sender, evt );
    }

    public void ComplteteStep()
    {
        // Only a running step can complete; a step that was never started stays None.
        if ( _StepState != QuestStepState.Progress )
        {
            return;
        }

        _StepState = QuestStepState.Complete;
    }

    [ContextMenu( "Create QuestTrigger" )]
    public QuestTrigger CreateQuestTrigger()
    {
        // Creates the trigger as a child GameObject of this step; it is not added to the trigger
        // list here.
        GameObject obj = new GameObject();
        obj.transform.parent = transform;

        QuestTrigger newElement = obj.AddComponent<QuestTrigger>();
        return newElement;
    }
}
