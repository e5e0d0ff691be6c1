/// <summary>
/// An item dropped in the field: its model is the item's own.
/// </summary>
public class FieldDropItem : DropItemBase
{
	protected override int GetModelPathKey()
	{
		return ItemTableInfo.GetItemInfo(_Code).PrefabKey;
	}
}
