/*
 * Plain data carriers for dropped items, per-stage reward items, clear-screen reward entries and
 * treasure-box coin rewards, plus named item-code constants; the types only store the values
 * passed to their constructors and hold no behaviour.
 */
using UnityEngine;

namespace Drop
{
	/// <summary>
	/// Fixed item codes exposed as constants so code can compare against them instead of repeating
	/// the literals.
	/// </summary>
	public class DropItemCode
	{
		public const int GoldCode =			100210001;
		public const int GemCode =			100210002;
		public const int HeroCoinCode =		100210003;
		public const int PowderCode =		100210020;
	}
	
	// 드랍 정보
	public struct DropInfo
	{
		public DropType _DropType;	
		public int 		_Code;
		public Vector3 	_Position;
		public int		_Amount;
		public bool		_bLucky;
	
		/// <summary>
		/// Shorter overload that always leaves _bLucky false; use the five-argument overload to set
		/// it.
		/// </summary>
		public DropInfo( DropType type, int itemCode, Vector3 position, int amount )
		{
			_DropType 	= type;
			_Code 		= itemCode;
			_Position 	= position;
			_Amount		= amount;
			_bLucky 	= false;
		}
		
		public DropInfo( DropType type, int itemCode, Vector3 position, int amount, bool lucky )
		{
			_DropType 	= type;
			_Code 		= itemCode;
			_Position 	= position;
			_Amount		= amount;
			_bLucky 	= lucky;
		}
	}
	
	/// <summary>
	/// _dropOrder starts at 0 and _taken at false; both are public and left for other code to
	/// change.
	/// </summary>
	public class RewardItemInfo
	{
		public int 		_Code; 
		public int 		_Count; 
		public int 		_dropOrder;
		public bool     _taken;
		
		public RewardItemInfo(int itemcode, int count)
		{
			_Code = itemcode;
			_Count = count;
			_dropOrder = 0;	
			_taken = false;
		}
	}

	public class ClearRewardItemInfo
	{
		public int		_ImagePathKey;
		public int		_ItemCode;
		public int 		_grade;
		public int 		_Count; 
		public int 		_ShowOrder;
		public string   _name;
		
		/// <summary>
		/// The argument order differs from the field order: image key comes second, grade fourth.
		/// _ShowOrder always starts at 0.
		/// </summary>
		public ClearRewardItemInfo(int ItemCode, int imgPathkey, int count, int grade, string name)
		{
			_ItemCode = ItemCode;
			_ImagePathKey = imgPathkey;
			_Count = count;
			_grade = grade;
			_ShowOrder = 0;	
			_name = name;
		}
	}
	
	/// <summary>
	/// Holds a coin amount with a _taken flag that starts false.
	/// </summary>
	public class RewardTreasureBoxInfo
	{
		public int 		_Coin; 
		public bool     _taken;
		
		public RewardTreasureBoxInfo(int coin)
		{
			_Coin = coin;
			_taken = false;
		}
	}
}
