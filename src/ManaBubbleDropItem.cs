/*
 * Sets up the mana bubble drop: a small pickup radius, a model path key and the Up, Wait and
 * Direction states. Two end-of-frame waits run before the first state change. The spawn state
 * creates the shadow and the wait state removes it.
 */
using UnityEngine;
using System.Collections;

public class ManaBubbleDropItem : DropItemBase
{
	//그림자
	public GameObject _Shadow;
	protected int _ShadowPathKey = 567618;

	public ManaBubbleDropItem() { }

	protected override void _Init()
	{
		_Radius = 0.005f;
	}

	protected override int GetModelPathKey()
	{
		return 567617;
	}

	protected override void InitStates()
	{
		_stateMachine.AddState(Constants.DropItemState.Up, new ManaBubbleDropUpState(this));
		_stateMachine.AddState(Constants.DropItemState.Wait, new ManaBubbleDropWaitState(this));
		_stateMachine.AddState(Constants.DropItemState.Direction, new ManaBubbleDropDirectionState(this));

		StartCoroutine(ChangeStartState());
	}

	protected IEnumerator ChangeStartState()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame(); //Arrangement Caseを使っていると、一回のFrameに処理しきれなくてこのタイミングが行われることもある。

		_stateMachine.ChangeState(Constants.DropItemState.Up);
	}

	//그림자 만들기
	public void CreateShadow()
	{
		if(_Shadow == null)
		{
			GameObject shadow = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_ShadowPathKey, null, true) as GameObject;
			// The shadow is attached under this item's transform, so it moves with the bubble.
			GameUtil.SafeTransformAttachParent(transform, shadow.transform);
			_Shadow = shadow;
		}
	}

	//그림자 없애기
	public void DestroyShadow()
	{
		if(_Shadow != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_Shadow, 0f);
		}
	}
}
