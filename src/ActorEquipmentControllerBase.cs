using System.Collections.Generic;
using Constants;

/// <summary>
/// The gear an actor shows, one item per part; setting it rebuilds the actor's meshes (how is the
/// subclass's part).
/// </summary>
public abstract class ActorEquipmentControllerBase
{
	protected Dictionary<EquipmentParts, EquipmentItem> _equipItems = new Dictionary<EquipmentParts, EquipmentItem>();

	public Dictionary<EquipmentParts, EquipmentItem> GetEquipItemList()
	{
		return _equipItems;
	}

	public void SetEquipedItems(Dictionary<EquipmentParts, EquipmentItem> items)
	{
		_equipItems = items != null ? new Dictionary<EquipmentParts, EquipmentItem>(items) : new Dictionary<EquipmentParts, EquipmentItem>();
		SetMeshObject();
	}

	public void Clear()
	{
		_equipItems.Clear();
	}

	protected abstract void SetMeshObject();
}
