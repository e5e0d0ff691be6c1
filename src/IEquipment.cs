/// <summary>
/// Single-method contract for anything that can be equipped by calling Equip.
/// </summary>
public interface IEquipment
{
	void Equip();
}
