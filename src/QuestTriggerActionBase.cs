/*
 * Base component for quest trigger actions. StartTriggerAction runs at most once until Reset,
 * calls InitStart and rolls the percentage chance. It then starts a coroutine that waits the
 * optional delay, calls the overridable TriggerActionProccess and marks the action complete.
 * Subclasses put their effect in TriggerActionProccess.
 */
using UnityEngine;
using System.Collections;
using System;

[ExecuteInEditMode]
public class QuestTriggerActionBase : MonoBehaviour
{
    [SerializeField]
    protected float _delayTime = 0f;
    [SerializeField]
    protected float _actionChance = 100f;

    public int Step_InEditorParam = 100;
    [HideInInspector]
    public int _Step = 100;

    public bool _IsStarted { get; protected set; }
    public bool _IsComplete { get; protected set; }

    public void StartTriggerAction()
    {
        if (_IsStarted)
            return;

        _IsStarted = true;

        InitStart();


        bool isAction = true;

        // Chances of 100 or more skip the roll; otherwise a roll from 0 to 100 must not exceed the
        // chance. Example: chance 30 and a roll of 42.5 skip the action, which then stays started
        // but not complete until Reset.
        if (_actionChance < 100f)
        {
            float randValue = UnityEngine.Random.Range(0f, 100f);

            if (randValue <= _actionChance)
            {
                isAction = true;
            }
            else
            {
                isAction = false;
            }
        }

        if (isAction == true)
        {
            StartCoroutine(TriggerAction());
        }
    }

    protected virtual void InitStart()
    {

    }

    protected IEnumerator TriggerAction()
    {
        if (_delayTime > 0f)
            yield return new UnityEngine.WaitForSeconds(_delayTime);

        TriggerActionProccess();
        ActionComplete();
    }

    protected virtual void TriggerActionProccess()
    {
    }

    protected void ActionComplete()
    {
        if (_IsComplete)
            return;

        _IsComplete = true;
    }

    public void Reset()
    {
        _IsStarted = false;
        _IsComplete = false;
    }

    public void SetActionChance(float chance)
    {
        _actionChance = chance;
    }
}
