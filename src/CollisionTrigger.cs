/*
 * Forwards Unity trigger enter, stay and exit callbacks to the parent Quest as
 * ColliderTriggeredEvent messages, each tagged with its phase and the collider involved. Init
 * re-enables the child box colliders and sets an owner object. Update then copies the owner's
 * position every frame, so the trigger volume moves with it. All callbacks are dropped while no
 * parent quest is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CollisionTrigger : MonoBehaviour
{
	[SerializeField]
	[HideInInspector]
	protected Quest _parent = null;

	/// <summary>
	/// Object whose position this trigger copies; while null, MoveToTarget leaves the trigger where
	/// it is.
	/// </summary>
	protected ObjectBase _ownerObj = null;

	public void Init(ObjectBase ownerObj)
	{
		// Only BoxCollider children are re-enabled, and this runs on every Init call, not just the
		// first.
		Collider[] cols = gameObject.GetComponentsInChildren<BoxCollider>();
		for(int i =0; i < cols.Length; ++i)
			cols[i].enabled = true;

		_ownerObj = ownerObj;
		MoveToTarget();
	}

	void OnTriggerEnter(Collider col)
	{
		if(_parent == null)
			return;

		// A collider on a rigidbody is replaced by that rigidbody's own collider, so listeners
		// comparing against one target collider match the whole body.
		if(col.attachedRigidbody != null && col.attachedRigidbody.collider != null)
			col = col.attachedRigidbody.collider;

		ColliderTriggeredEvent evt = new ColliderTriggeredEvent(ColliderTriggerState.Enter, col);
		_parent.OnMessage(this, evt);
	}

	void OnTriggerExit(Collider col)
	{
		if(_parent == null)
			return;

		if(col.attachedRigidbody != null && col.attachedRigidbody.collider != null)
			col = col.attachedRigidbody.collider;

		ColliderTriggeredEvent evt = new ColliderTriggeredEvent(ColliderTriggerState.Exit, col);
		_parent.OnMessage(this, evt);
	}

	void OnTriggerStay(Collider col)
	{
		if(_parent == null)
			return;

		if(col.attachedRigidbody != null && col.attachedRigidbody.collider != null)
			col = col.attachedRigidbody.collider;

		ColliderTriggeredEvent evt = new ColliderTriggeredEvent(ColliderTriggerState.Stay, col);
		_parent.OnMessage(this, evt);
	}

	private void MoveToTarget()
	{
		if(_ownerObj != null)
		{
			transform.position = _ownerObj.transform.position;
		}
	}

	private void Update()
	{
		MoveToTarget();
	}
}
