using UnityEngine;

/// <summary>
/// A drop flies to the hero (easing in over FlyTime) and is picked up on arrival.
/// </summary>
public class DropItemDirectionState : State<DropItemBase>
{
	const float FlyTime = 0.5f;

	DropItemBase _item;
	Vector3 _startPos;
	float _elapsedTime;

	public DropItemDirectionState(DropItemBase item)
	{
		_item = item;
	}

	public override void Enter()
	{
		base.Enter();
		_startPos = _item.transform.position;
		_elapsedTime = 0f;
	}

	public override void Update()
	{
		base.Update();
		if (_item._Player == null)
			return;

		_elapsedTime = Mathf.Min(_elapsedTime + Time.deltaTime, FlyTime);
		Vector3 target = _item._Player.transform.position + new Vector3(0f, 0.005f, 0f);
		_item.transform.position = Vector3.Lerp(_startPos, target, GameUtil.EaseOutQuart(0f, 1f, _elapsedTime / FlyTime));

		if (_elapsedTime >= FlyTime)
			SingletonGameObjectBase<ItemDropManager>.Instance.Rooting(_item, _startPos, true);
	}
}
