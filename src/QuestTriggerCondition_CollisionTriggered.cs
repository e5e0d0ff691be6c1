/*
 * Completes when a target collider meets the linked CollisionTrigger in the configured phase.
 * Every poll re-initializes that trigger with the owner from the owner parameter set, so the
 * volume keeps following it. A ColliderTriggeredEvent counts only if it comes from that trigger
 * and reports the target collider. The target comes from the target parameter set, optionally at a
 * child path. A scene change noticed while handling an event stops the time checker.
 */
using UnityEngine;

public class QuestTriggerCondition_CollisionTriggered : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _ownerParameters = null;

	[SerializeField]
	protected QuestTriggerParameters _targetParameters = null;

	[SerializeField]
	protected ColliderTriggerState _colliderTriggerState;

	[SerializeField]
	[HideInInspector]
	protected CollisionTrigger _collisionTrigger = null;

	[SerializeField]
	protected string _targetPath = string.Empty;

	protected SceneType _currentSceneType;

	public override void StartProcess()
    {
    }

	protected override void CheckCondition()
    {
		// Runs on every poll, so Init re-enables the box colliders and snaps the trigger to its
		// owner each frame.
		SetOwner();
    }

	private void CheckScene()
	{
		if(_currentSceneType != SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
			_currentSceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
			_InTimeChecker.Stop();
		}
	}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool ret = false;

		if(evt == null)
			return ret;

		switch(evt._commonEventType)
		{
		case CommonEventType.ColliderTriggered:
		{
			ColliderTriggeredEvent colEvt = evt as ColliderTriggeredEvent;
			ret = ColliderTrigged(sender, colEvt);
		}
			break;

		default:
			break;
		}
		
		return ret;
	}

	protected bool ColliderTrigged(object sender, ColliderTriggeredEvent evt)
	{
		// Runs before the sender is filtered, so an event from any trigger can stop the checker
		// after a scene change.
		CheckScene();

		Collider triggeredTargetCollider = GetTargetCollider();
		if(evt == null)
			return false;

		if(sender != _collisionTrigger)
			return false;
				
		if(evt._ColliderTriggerState == _colliderTriggerState)
		{
			// A target that was missing at the first lookup is looked up once more after the phase
			// matches.
			if(triggeredTargetCollider == null)
				triggeredTargetCollider = GetTargetCollider();

			if(triggeredTargetCollider != null && evt._triggeredCollider == triggeredTargetCollider)
			{
				_InTimeChecker.Start();
				return true;
			}
		}
		return false;
	}

	protected Collider GetTargetCollider()
	{
		if(_targetParameters == null)
			return null;

		Collider collider = null;
		Component comp = _targetParameters.GetFirstParameter() as Component;
		if(comp == null) return null;

		Transform target = GameUtil.FindChildByPath(comp.transform, _targetPath);
		if(target != null)
		{
			// When the path finds a child, that child's collider is used even if it is null. The
			// component's own collider is used only when the path finds nothing.
			collider = target.collider;
		}
		else
		{
			collider = comp.collider;
		}

		return collider;
	}

    protected void SetOwner()
    {
		if(_collisionTrigger == null)
			return;

		if(_ownerParameters != null)
        {
            ObjectBase owner = null;
			// A first entry that is not an ObjectBase becomes null, and the trigger then stays
			// where it is.
			owner = _ownerParameters.GetFirstParameter() as ObjectBase;

			_collisionTrigger.Init(owner);
        }
        else
		{
			_collisionTrigger.Init(null);
        }
    }
}
