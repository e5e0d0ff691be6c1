/// <summary>
/// The use of a box (ConsumableType.OpenBox) from the bag: opened with its keys, or the key shop
/// offered when too few are held (BoxOpenManager).
/// </summary>
public class OpenBox : UseableItemBase
{
	public void Use(Actor actor, ItemBase item)
	{
		SingletonBase<BoxOpenManager>.Instance.UseBox(item);
	}
}
