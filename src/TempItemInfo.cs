/// <summary>
/// EquipmentItem built from loose values: the long constructor packs op0 to op4 into a five-element
/// option array, and the short one passes the given array with zero exp, level and enchant. _Parts
/// starts as Unequip. ToString prints sequence, code, amount and each option.
/// </summary>
public class TempItemInfo : EquipmentItem
{
    public Constants.EquipmentParts _Parts = Constants.EquipmentParts.Unequip;

    public TempItemInfo() :  base() {}

    public TempItemInfo(int itemCode, int amount, int[] options = null) : base(0, 0, string.Empty, itemCode, amount, 0, 0, 0, options, 0, 0) {}

    public TempItemInfo(int idx, int seq, string serial, int code, int amount, int exp = 0, int level = 0, int enchant = 0,
        int op0 = 0, int op1 = 0, int op2 = 0, int op3 = 0, int op4 = 0, int opChangeCount = 0, int ofWearing = 0) 
		: base(idx, seq, serial, code, amount, exp, level, enchant, new int [] {op0, op1, op2, op3, op4}, opChangeCount, ofWearing) {}

    public override string ToString()
    {
        string[] options = new string[_options.Length];
        for (int i = 0; i < _options.Length; i++)
        {
            options[i] = _options[i].ToString();
        }
        return "RandomItemInfo(" + _ItemSequence + ", " + _ItemCode + ", " + ", " + _Amount + ", int[] {" + string.Join(", ", options) + "})";
    }
}
