/*
 * Runs actions that span several frames. AsyncActionBase is a small state machine with the states
 * Wait, Progress and Complete, driven by the virtual hooks. AsyncActionManger ticks each
 * registered action once per frame until the action reports Complete. An action is updated once as
 * soon as it is added and is stored only if it is not already complete. Completed actions are
 * dropped after each frame's pass.
 */
using System.Collections.Generic;





//===============================================================================================
public class AsyncActionBase : IAsyncAction
{
    /// <summary>
    /// Holds the enum's default value until Enter sets it to Wait.
    /// </summary>
    private AsyncActionState _currentActionState;
    public AsyncActionBase()
    {
    }

    public AsyncActionState CurrentActionState
    {
        get { return _currentActionState; }
    }

    public void HandleUpdate()
    {
        switch (_currentActionState)
        {
            case AsyncActionState.Wait:
                {
                    // The state is checked right after the condition update, so an action that
                    // moves to Progress runs its first step in the same frame instead of the next
                    // one.
                    ActionConditionUpdate();
                    if (_currentActionState == AsyncActionState.Progress)
                    {
                        ActionProccess();
                    }
                }
                break;
            case AsyncActionState.Progress:
                ActionProccess();
                break;
            case AsyncActionState.Complete:
                break;
            default:
                break;
        }
    }

    protected void Enter()
    {
        // The subclass's EnterProccess runs before the state becomes Wait.
        EnterProccess();
        _currentActionState = AsyncActionState.Wait;
    }

    protected virtual void EnterProccess()
    {
    }

    protected virtual void ActionConditionUpdate()
    {
    }

    protected virtual void ActionProccess()
    {
    }

}




//===============================================================================================
public class AsyncActionManger : SingletonGameObjectBase<AsyncActionManger>
{

    private List<IAsyncAction> _asyncActionList = new List<IAsyncAction>();

    public AsyncActionManger()
    {
    }

    public void AddAsyncAction(IAsyncAction asyncAction)
    {
        // The first update runs at once, so an action that completes immediately is never stored.
        asyncAction.HandleUpdate();
        if (AsyncActionState.Complete != asyncAction.CurrentActionState)
            _asyncActionList.Add(asyncAction);
    }

    private void Update()
    {
        // Completed actions are gathered first and removed after the loop, so the list is not
        // shrunk while it is being indexed.
        List<IAsyncAction> completeList = new List<IAsyncAction>();
        for (int i = 0; i < _asyncActionList.Count; i++)
        {
            _asyncActionList[i].HandleUpdate();
            if (_asyncActionList[i].CurrentActionState == AsyncActionState.Complete)
                completeList.Add(_asyncActionList[i]);
        }

        for (int i = 0; i < completeList.Count; i++)
        {
            _asyncActionList.Remove(completeList[i]);
        }
    }

}
