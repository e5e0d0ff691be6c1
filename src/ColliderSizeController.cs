/*
 * Builds thin trigger box colliders as children of an owner GameObject, each sized from a from-to
 * segment, and removes them after a set number of frames. Create keeps a single controller per
 * owner and AddInfo adds one box per call. Update drops entries whose owner or box is gone.
 * LateUpdate pins each box back to its stored world position and direction, counts down its life,
 * and destroys the controller component once no boxes remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderSizeController : MonoBehaviour
{
	protected class ColliderObjectInfo
	{
		public int _LifeCount;
		public Vector3 _Dir;
		public Vector3 _Pos;
		public GameObject _Owner;
		public GameObject _ColliderObject;
	}
	
	protected List<ColliderObjectInfo> _colliderObjectInfos = new List<ColliderObjectInfo>();
	
	/// <summary>
	/// Repeated calls on the same owner share one component, so several boxes can live at once.
	/// </summary>
	public static void Create(GameObject owner, Vector3 from, Vector3 to, int lifeCount)
	{
		ColliderSizeController controller = owner.GetComponent<ColliderSizeController>();
		if(controller == null)
			controller = owner.AddComponent<ColliderSizeController>();
		
		if(controller != null)
		{
			controller.AddInfo(owner, from, to, lifeCount);
		}
	}
	
	public void AddInfo(GameObject owner, Vector3 from, Vector3 to, int lifeCount)
	{
		Vector3 dir = (to - from).normalized;
		// A zero-length segment normalizes to zero and creates nothing; LateUpdate then destroys a
		// controller left with an empty list on its next pass.
		if(dir == Vector3.zero)
		{
			return;
		}
		
		ColliderObjectInfo info = new ColliderObjectInfo();
		info._Owner = owner;
		info._LifeCount = lifeCount;
		
		float distance = Vector3.Distance(from, to);
		
		// Create Collider Object
		GameObject colliderObject = new GameObject("CheckCollider");
		colliderObject.transform.parent = owner.transform;
		colliderObject.transform.localPosition = Vector3.zero;
		colliderObject.transform.localScale = Vector3.one;
		colliderObject.transform.localRotation = Quaternion.identity;
		
		info._Dir = dir;
		colliderObject.transform.forward = info._Dir;
		// The centre sits half the segment length behind the owner along dir. For example, an
		// owner at the origin with from (0,0,0) and to (0,0,4) gives dir (0,0,1), distance 4 and a
		// centre at (0,0,-2).
		info._Pos = owner.transform.position + (-dir * distance * 0.5f);
		colliderObject.transform.position = info._Pos;
		
		
		// Add Collisioin
		BoxCollider coll = colliderObject.AddComponent<BoxCollider>();
		if(coll != null)
		{
			coll.isTrigger = true;
			coll.center = new Vector3(0, 0.01f, 0);			
			// Width is fixed at 0.01. Height is the vertical gap between the points, with a floor
			// of 0.02. Depth along the local forward axis is the full distance.
			coll.size = new Vector3(0.01f, Mathf.Max(0.02f, Mathf.Abs(from.y - to.y)), distance);
		}
		info._ColliderObject = colliderObject;
		
		_colliderObjectInfos.Add(info);
	}
	
	protected void Update()
	{
		// Walking backwards keeps the remaining indices valid after RemoveAt.
		for(int i=_colliderObjectInfos.Count-1; i>=0; --i)
		{
			bool deltaFlag = false;
			if(_colliderObjectInfos[i]._Owner == null)
			{
				deltaFlag = true;
				Destroy(_colliderObjectInfos[i]._ColliderObject);
			}
			
			// Also catches boxes that were destroyed by other code.
			if(_colliderObjectInfos[i]._ColliderObject == null)
			{
				deltaFlag = true;
			}
			
			if(deltaFlag)
			{
				_colliderObjectInfos.RemoveAt(i);
			}
		}
	}
	
	protected void LateUpdate()
	{
		for(int i=_colliderObjectInfos.Count-1; i>=0; --i)
		{
			// Reapplying the stored world values each frame keeps the box fixed in place while its
			// parent moves or turns.
			_colliderObjectInfos[i]._ColliderObject.transform.position = _colliderObjectInfos[i]._Pos;
			_colliderObjectInfos[i]._ColliderObject.transform.forward = _colliderObjectInfos[i]._Dir;
			
			// A lifeCount of 0 destroys the box on the first pass; a lifeCount of 2 survives two
			// passes and is destroyed on the third.
			if(_colliderObjectInfos[i]._LifeCount <= 0)
			{
				Destroy(_colliderObjectInfos[i]._ColliderObject);
				_colliderObjectInfos.RemoveAt(i);
				continue;
			}
			
			_colliderObjectInfos[i]._LifeCount--;
		}
		
		if(_colliderObjectInfos.Count == 0)
		{
			// Destroy(this) removes only this component, not the owner GameObject.
			Destroy(this);
		}
	}
}
