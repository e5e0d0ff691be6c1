/// <summary>
/// An interface, not a base class: Use takes an actor and an item.
/// </summary>
public interface UseableItemBase
{
	void Use(Actor actor, ItemBase item);
}
