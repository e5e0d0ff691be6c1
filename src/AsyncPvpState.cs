using UnityEngine;

/// <summary>
/// Base of the asynchronous PvP match states; they drive the match through AsyncPvpManager.
/// </summary>
public class AsyncPvpState : State<Object>
{
	protected AsyncPvpManager _Manager { get { return SingletonGameObjectBase<AsyncPvpManager>.Instance; } }
}
