using UnityEngine;

/// <summary>
/// A drop waits where it fell until the hero comes near or its time (table row 800192002) runs
/// out, then flies to the hero.
/// </summary>
public class DropItemWaitState : State<DropItemBase>
{
	const float DefaultWaitTime = 10f;

	DropItemBase _item;
	float _delayTime;

	public DropItemWaitState(DropItemBase item)
	{
		_item = item;
	}

	public override void Enter()
	{
		base.Enter();
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		_delayTime = table.HasData(800192002, "value") ? System.Convert.ToSingle(table.GetData(800192002, "value")) : DefaultWaitTime;
	}

	public override void Update()
	{
		base.Update();
		if (_item._Player == null)
			return;

		_delayTime -= Time.deltaTime;
		if (_delayTime <= 0f || Vector3.Distance(_item.transform.position, _item._Player.transform.position) < _item._Radius)
			_item.ChangeState(Constants.DropItemState.Direction);
	}
}
