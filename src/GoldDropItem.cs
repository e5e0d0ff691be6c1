/// <summary>
/// A Gold drop: it waits for the hero and flies to him (DropItemBase's states).
/// </summary>
public class GoldDropItem : DropItemBase
{
}
