using UnityEngine;

/// <summary>
/// Base of the infinity mode states; they drive the rounds through ModeInfinityManager.
/// </summary>
public class ModeInfinityState : State<Object>
{
	protected ModeInfinityManager _Manager { get { return SingletonGameObjectBase<ModeInfinityManager>.Instance; } }
}
