/*
 * Gives an object a child trigger collider that lets the player select it, plus a table of the
 * interaction types it supports. Each InterectionInfo holds a callback and an enable counter.
 * Whenever entries are added, removed or toggled, RenewCollider rebuilds the trigger only while at
 * least one entry is enabled, and takes the owner off the InterectionObjectSelecter when none is.
 * Player trigger enter and exit add and remove the owner there, and Interection_On,
 * Interection_Off and Interection report to the owner through OnMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InterectionInfo
{
	public Constants.InterectionType _InterectionType { get; protected set; }
	public bool _IsPassible { get { return _IsEnable; } }
	public bool _IsEnable { get; protected set; }

	private Action _InterectionAction;
	/// <summary>
	/// Counts enables minus disables, floored at zero, so nested enables need as many disables;
	/// _IsPassible just mirrors the result. Constructed with true it starts at 1, and
	/// SetEnable(true) then SetEnable(false) leaves it at 1 and still enabled. Constructed with
	/// false, the -1 is clamped to 0.
	/// </summary>
	private int _enableCount;

	public InterectionInfo(Constants.InterectionType interectionType, Action interectionAction, bool isEnable)
	{
		_InterectionType = interectionType;
		_InterectionAction = interectionAction;
		SetEnable(isEnable);
	}

	public void Interection()
	{
		// A disabled entry ignores the call, so the callback runs only while the counter is above
		// zero.
		if (_IsPassible == false) return;

		if (_InterectionAction != null) _InterectionAction();
	}

	public void SetEnable(bool isEnable)
	{
		if (isEnable) {
			_enableCount++;
		} else {
			_enableCount--;
			if (_enableCount < 0) _enableCount = 0;
		}

		if (_enableCount > 0) {
			_IsEnable = true;
		} else {
			_IsEnable = false;
		}
	}
}

public class ObjectInterectionController : MonoBehaviour
{
	public bool _IsInterectionOn;

	public ObjectBase _owner { get; protected set; }

	protected ColliderType _colliderType;
	protected Action _EnableInterectionEffectAction;
	protected Action _DisableInterectionEffectAction;
	protected Collider _collider;
	/// <summary>
	/// Set on player trigger enter and cleared on exit, so RenewCollider removes the owner from the
	/// selecter only when this controller had added it.
	/// </summary>
	private bool _isPlayerRegistered;
	/// <summary>
	/// Keyed by type, so each type has at most one entry, and AddInterection replaces an existing
	/// one.
	/// </summary>
	protected Dictionary<Constants.InterectionType, InterectionInfo> _interectionInfoList = new Dictionary<Constants.InterectionType, InterectionInfo>();

	public static ObjectInterectionController Create(ObjectBase owner, Vector3 localPosition, Vector3 localScale, ColliderType colliderType)
	{
		GameObject go = new GameObject("ObjectInterectionController");
		ObjectInterectionController oic = go.AddComponent<ObjectInterectionController>();

		oic.Init(owner, localPosition, localScale, colliderType);

		return oic;
	}

	public void Init(ObjectBase owner, Vector3 localPosition, Vector3 localScale, ColliderType colliderType)
	{
		this._owner = owner;
		this.transform.parent = owner.transform;

		this.transform.localPosition = localPosition;

		this.transform.localScale = localScale;

		this.transform.localRotation = new Quaternion(0, 0, 0, 0);

		// The dictionary is still empty at this point, so no collider exists until AddInterection
		// supplies an enabled entry.
		ChangeColliderType(colliderType);
	}

	public void AddInterection(InterectionInfo interectionInfo)
	{
		if (_interectionInfoList.ContainsKey(interectionInfo._InterectionType) == false) {
			_interectionInfoList.Add(interectionInfo._InterectionType, interectionInfo);
		} else {
			_interectionInfoList[interectionInfo._InterectionType] = interectionInfo;
		}
		RenewCollider();
	}

	public void RemoveInterection(Constants.InterectionType interectionType)
	{
		if (_interectionInfoList.ContainsKey(interectionType)) {
			_interectionInfoList.Remove(interectionType);
			RenewCollider();
		}
	}

	public void ChangeColliderType(ColliderType colliderType)
	{
		if (_colliderType == colliderType) return;
		_colliderType = colliderType;
		RenewCollider();
	}

	protected void RenewCollider()
	{
		// Any existing collider is destroyed first, so each rebuild adds a fresh component of the
		// current type.
		DestroyCollider();

		// When no entry is enabled the trigger is not rebuilt, so the owner is taken off the
		// selecter here if the player had registered it.
		if (_isPlayerRegistered && GetPossibleInterectionType() == Constants.InterectionType.None) {
			SingletonGameObjectBase<InterectionObjectSelecter>.Instance.RemoveObject(_owner);
			_isPlayerRegistered = false;
		}

		if (_interectionInfoList.Count == 0) return;

		if (GetPossibleInterectionType() == Constants.InterectionType.None) return;

		switch (_colliderType) {
		case ColliderType.Capsule:
			_collider = gameObject.AddComponent<CapsuleCollider>();
			break;
		case ColliderType.Box:
			_collider = gameObject.AddComponent<BoxCollider>();
			break;
		}
		_collider.isTrigger = true;
	}

	protected void DestroyCollider()
	{
		if (_collider != null) {
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_collider, 0f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// Skips a collider attached to a rigidbody whose own GameObject carries a different
		// collider. Only that main collider, or a collider with no rigidbody, counts.
		if (col.attachedRigidbody != null && col.attachedRigidbody.collider != null && col != col.attachedRigidbody.collider) {
			return;
		}

		if (GetPossibleInterectionType() == Constants.InterectionType.None) return;

		// The tag is read from the body object that GameUtil resolves for the collider, and only
		// the Player tag registers the owner.
		switch (GameUtil.GetBodyObject(col).tag) {
		case "Player":
			SingletonGameObjectBase<InterectionObjectSelecter>.Instance.AddObject(_owner);
			_isPlayerRegistered = true;
			break;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.attachedRigidbody != null && col.attachedRigidbody.collider != null && col != col.attachedRigidbody.collider) {
			return;
		}

		if (GetPossibleInterectionType() == Constants.InterectionType.None) return;

		switch (GameUtil.GetBodyObject(col).tag) {
		case "Player":
			SingletonGameObjectBase<InterectionObjectSelecter>.Instance.RemoveObject(_owner);
			_isPlayerRegistered = false;
			break;
		}
	}

	public void SetInterection_OnOff_Effect(Action enableEffect, Action disableEffect)
	{
		_EnableInterectionEffectAction = enableEffect;
		_DisableInterectionEffectAction = disableEffect;
	}

	public void Interection_On()
	{
		_IsInterectionOn = true;
		if (_EnableInterectionEffectAction != null) _EnableInterectionEffectAction();

		// The event carries every currently enabled type, not just the preferred one.
		ObjectInterectionEvent eventInfo = new ObjectInterectionEvent(Constants.InterectionEventType.OnStart, GetPossibleInterectionTypes());
		_owner.OnMessage(this, eventInfo);
	}

	public void Interection_Off()
	{
		_IsInterectionOn = false;
		if (_DisableInterectionEffectAction != null) _DisableInterectionEffectAction();

		ObjectInterectionEvent eventInfo = new ObjectInterectionEvent(Constants.InterectionEventType.OffStart, GetPossibleInterectionTypes());
		_owner.OnMessage(this, eventInfo);
	}

	public void EnableInterection(Constants.InterectionType interectionType, bool isEnable)
	{
		// An unknown type changes no counter but still rebuilds the collider.
		if (_interectionInfoList.ContainsKey(interectionType)) {
			_interectionInfoList[interectionType].SetEnable(isEnable);
		}
		RenewCollider();
	}

	public Constants.InterectionType GetPossibleInterectionType()
	{
		// Sorting makes this the enabled type with the lowest enum value, or None when nothing is
		// enabled; RenewCollider and the trigger handlers treat None as nothing to interact with.
		List<Constants.InterectionType> possibleInteractionList = new List<Constants.InterectionType>();
		possibleInteractionList = GetPossibleInterectionTypes();
		if (possibleInteractionList.Count > 0) {
			possibleInteractionList.Sort();
			return possibleInteractionList[0];
		}
		return Constants.InterectionType.None;
	}

	public List<Constants.InterectionType> GetPossibleInterectionTypes()
	{
		List<Constants.InterectionType> possibleInteractionList = new List<Constants.InterectionType>();

		IEnumerator<InterectionInfo> interectionInfoEnumerator = _interectionInfoList.Values.GetEnumerator();
		while (interectionInfoEnumerator.MoveNext()) { 
			if (interectionInfoEnumerator.Current._IsPassible == true) possibleInteractionList.Add(interectionInfoEnumerator.Current._InterectionType);
		}
		return possibleInteractionList;
	}

	/// <summary>
	/// Only the acted-on type goes into the Action event, whereas On and Off send every enabled
	/// type.
	/// </summary>
	public void Interection(Constants.InterectionType interectionType)
	{
		if (_interectionInfoList.ContainsKey(interectionType) && _interectionInfoList[interectionType]._IsPassible) {
			_interectionInfoList[interectionType].Interection();

			List<Constants.InterectionType> possibleInteractionList = new List<Constants.InterectionType>();
			possibleInteractionList.Add(interectionType);

			ObjectInterectionEvent eventInfo = new ObjectInterectionEvent(Constants.InterectionEventType.Action, possibleInteractionList);
			_owner.OnMessage(this, eventInfo);
		}
	}
}
