/*
 * Base for quest trigger conditions. A subclass starts the shared InTimeChecker when it is
 * satisfied, either by polling in CheckCondition or by reacting in OnMessage. Completion is read
 * from that checker.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuestTriggerConditionBase : MonoBehaviour
{
	[SerializeField]
	protected InTimeChecker _InTimeChecker = new InTimeChecker();

	public bool _IsComplete
    {
        get { return _InTimeChecker.Check(); }
    }

    public virtual void StartProcess()
    {
    }

    public void HandleUpdate()
    {
        CheckCondition();
        // The condition is checked before the checker's Update, so a Start made during this poll
        // is followed by this frame's Update.
        _InTimeChecker.Update();
    }

    protected virtual void CheckCondition()
    {
    }

    public virtual bool OnMessage(object sender, BaseEvent evt)
    {
        return false;
    }

    public virtual void ResetCondition()
    {
       	_InTimeChecker.Reset();
    }
}
