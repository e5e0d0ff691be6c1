/*
 * Defines VIP data types: a reward entry pairing a table code with a count, a row accessor that
 * reads VIP columns from the shared OBTARIX.DataTable singleton, and a per-player container of
 * buffs and rewards. VipTableInfo.GetData returns one shared static instance and changes its _code
 * on every call. A reference kept from an earlier call therefore reads whichever row was requested
 * last, so read the properties you need before calling GetData again. Each property is a live
 * table lookup whose result is cast to int or float, and no value is cached in the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipRewardData
{
	public int _code;						// 상품 테이블 코드
	public int _count;						// 받을 갯수

	/// <summary>
	/// Stores both values exactly as given, with no check on the code or the count.
	/// </summary>
	public VipRewardData(int code, int count )
	{
		_code = code;
		_count = count;
	}
}

#region VipTableInfo
public class VipTableInfo
{
	/// <summary>
	/// Created lazily by GetData and then reused by every later GetData call, whatever code each
	/// caller asks for.
	/// </summary>
	static VipTableInfo		_table_info;
	public	int				_code;
	/// <summary>
	/// The constructor is public, so an instance built here is independent of the shared instance
	/// and keeps its own _code.
	/// </summary>
	public VipTableInfo(int vipCode)
	{
		_code		=	vipCode;
	}

	/// <summary>
	/// Checks the column on the row this instance currently points at, which for the shared
	/// instance is the code from the most recent GetData call.
	/// </summary>
	public bool HasData( string column ) { return HasData( _code, column ); }
	/// <summary>
	/// Takes an explicit code and ignores _code, so a caller can test a different row without
	/// moving the shared instance.
	/// </summary>
	public bool HasData( int code, string column )
	{
		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, column);
	}

	//--------------------------------------------------------------------
	//	GetData
	//--------------------------------------------------------------------
	public static VipTableInfo		GetData( int code )
	{
		// Example: GetData(5) and then GetData(7) both return the same object, and after the
		// second call its _code is 7. Vip_value read through the first reference then comes from
		// row 7.
		if ( _table_info == null )
		{
			_table_info	=	new VipTableInfo( code );
		}
		else
		{
			_table_info._code		=	code;
		}
		return _table_info;
	}

	public int	Vip_value
	{
		get	{
			// Every getter below follows this pattern: it looks up the column by name on the row
			// in _code at the moment of the read, then casts the result.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "vip_value");
		}
	}
	public int	Vip_max
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "vip_max");
		}
	}
	public int	Need_gem
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "need_gem");
		}
	}
	public int	Accumulate_gem
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "accumulate_gem");
		}
	}
	public float	Xp_buff
	{
		get	{
			// The buff columns are cast to float, while the count and limit columns are cast to
			// int.
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "xp_buff");
		}
	}
	public float	Gold_buff
	{
		get	{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "gold_buff");
		}
	}
	public float	Item_drop_buff
	{
		get	{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "item_drop_buff");
		}
	}
	public float	Enchant_buff
	{
		get	{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "enchant_buff");
		}
	}
	public int	Stamina_charge
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "stamina_charge");
		}
	}
	public int	Dungeon_skip_max
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "dungeon_skip_max");
		}
	}
	public int	Dungeon_skip_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "dungeon_skip_refresh");
		}
	}
	public int	Dungeon_ticket_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "dungeon_ticket_refresh");
		}
	}
	public int	Async_count_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "async_count_refresh");
		}
	}
	public int	Async_list_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "async_list_refresh");
		}
	}
	public int	Infinite_count_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "infinite_count_refresh");
		}
	}
	public int	Bossrelay_count_refresh
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "bossrelay_count_refresh");
		}
	}
	public int	Pvp_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "pvp_count");
		}
	}
	public int	Infinite_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "infinite_count");
		}
	}
	public int	Bossrelay_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "bossrelay_count");
		}
	}
	public int	Today_shop_refresh_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "today_shop_refresh_count");
		}
	}
	public int	Limit_buy_gold
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "limit_buy_gold");
		}
	}
	public int	Use_potion
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "use_potion");
		}
	}
	public int	Free_revival
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "free_revival");
		}
	}
	public int	Raid_revival
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "raid_revival");
		}
	}

	//--------------------------------------------------------------------
	//	GetData : 일일 특별 상품
	//--------------------------------------------------------------------
	public int	Daily_buy_price_gem
	{
		get	{
			// The item counts are only counts; this class holds no column that says which item
			// each count belongs to.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_buy_price_gem");
		}
	}
	public int	Daily_buy_item1_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_buy_item1_count");
		}
	}
	public int	Daily_buy_item2_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_buy_item2_count");
		}
	}
	public int	Daily_buy_item3_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_buy_item3_count");
		}
	}
	public int	Daily_buy_item4_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "daily_buy_item4_count");
		}
	}

	//--------------------------------------------------------------------
	//	GetData : 매일 수령하는 상품 ( 비VIP인 경우에도 사용 )
	//--------------------------------------------------------------------
	public int	Special_reward_gem
	{
		get	{
			// Like the daily columns, these are read from the row in _code, so the caller chooses
			// which row serves the daily rewards by the code it passes to GetData.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "special_reward_gem");
		}
	}
	public int	Special_reward_item1_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "special_reward_item1_count");
		}
	}
	public int	Special_reward_item2_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "special_reward_item2_count");
		}
	}
	public int	Special_reward_item3_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "special_reward_item3_count");
		}
	}
	public int	Special_reward_item4_count
	{
		get	{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "special_reward_item4_count");
		}
	}
}
#endregion

/// <summary>
/// Per-player VIP state. Both dictionaries start empty, so a new instance never holds null
/// collections, but the fields are public and can be replaced.
/// </summary>
public class VipInfo
{
	/// <summary>
	/// The values are stored as object, so each reader must cast them to whatever type matches the
	/// BenefitType key.
	/// </summary>
	public System.Collections.Generic.Dictionary<BenefitType,object>					_buff		=	new System.Collections.Generic.Dictionary<BenefitType, object>();
	/// <summary>
	/// Each reward type maps to a list of code and count pairs, and one type can grant several
	/// entries.
	/// </summary>
	public System.Collections.Generic.Dictionary<eVipRewardType,System.Collections.Generic.List<VipRewardData>>	_reward		=	new System.Collections.Generic.Dictionary<eVipRewardType, System.Collections.Generic.List<VipRewardData>>();
	/// <summary>
	/// Defaults to false on a new instance, and nothing in this class sets it.
	/// </summary>
	public bool		_isRewardGot;
}
