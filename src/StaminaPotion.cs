/// <summary>
/// The use of a stamina potion (ConsumableType.StaminaCharge) from the bag: one is used on the
/// server, which answers the stamina it gives (ItemProtocol.ReceiveItemUsed).
/// </summary>
public class StaminaPotion : UseableItemBase
{
	public void Use(Actor actor, ItemBase item)
	{
		SingletonBase<ItemManager>.Instance.UseItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item._ItemSerialCode, actor);
	}
}
