/*
 * Scene marker that exposes its world position and its serialized list of linked GameObjects;
 * GetLink returns that same list instance, so changes through it alter the marker's links.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovePointInfo : MonoBehaviour
{
	#region Private Sturct
	[SerializeField] private List<GameObject> _link;
	#endregion

	#region Public Property
	public Vector3 GetPos 
	{
		get { return transform.position; }
	}
	public List<GameObject> GetLink 
	{
		get { return _link; }
	}
	#endregion
}
