/*
 * Data holders for passive and active options; only the passive one stores a value type and
 * default and total values.
 */
namespace Constants
{
	public class PassiveOptionInfo
	{
		public bool _count_lack;
		public int _option_code;
		public EquipItemOption.eBUFF_VALUE_TYPE _buffValueType;
		public float _def_value;
		public float _total_value;
		public ObjectStatusType _type;
	}
	public class ActiveOptionInfo
	{
		public bool _count_lack;
		public int _option_code;
		public ObjectStatusType _type;
	}
}
