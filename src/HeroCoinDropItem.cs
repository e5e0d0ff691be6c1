/// <summary>
/// A HeroCoin drop: it waits for the hero and flies to him (DropItemBase's states).
/// </summary>
public class HeroCoinDropItem : DropItemBase
{
}
