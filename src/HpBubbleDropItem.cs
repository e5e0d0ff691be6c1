/*
 * Sets up a drop item with two states, Wait and Direction, gives it a shadow loaded from the
 * resource table and parented to it, and starts it in Wait.
 */
using UnityEngine;

/// <summary>
/// A bubble that heals the hero: it waits for him with its shadow, then flies to him.
/// </summary>
public class HpBubbleDropItem : DropItemBase
{
	const int ShadowPathKey = 567618;

	public GameObject _Shadow;

	protected override void _Init()
	{
		_Radius = 0.005f;
	}

	protected override void InitStates()
	{
		_stateMachine.AddState(Constants.DropItemState.Wait, new HpBubbleDropWaitState(this));
		_stateMachine.AddState(Constants.DropItemState.Direction, new HpBubbleDropDirectionState(this));
		CreateShadow();
		_stateMachine.ChangeState(Constants.DropItemState.Wait);
	}

	public void CreateShadow()
	{
		// The guard keeps one shadow per bubble, so a repeated call loads nothing more.
		if (_Shadow != null)
			return;

		GameObject shadow = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(ShadowPathKey, null, true) as GameObject;
		if (shadow == null)
			return;
		// As a child of the bubble, the shadow moves with it.
		GameUtil.SafeTransformAttachParent(transform, shadow.transform);
		_Shadow = shadow;
	}

	public void DestroyShadow()
	{
		if (_Shadow != null)
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_Shadow, 0f);
	}
}
