/*
 * Reads rank fields from the data table row _rankCode, with a fresh lookup on each property read,
 * plus a localized name and description. GetRankInfo hands out one shared static instance and only
 * rewrites its code.
 */
using System.Data;
using UnityEngine;

public class ItemRank
{
	private static ItemRank _rank = null;

	public int _rankCode = 0;

	public ItemRank(int code)
	{
		_rankCode = code;
	}

	/// <summary>
	/// Example: a = GetRankInfo(10) and b = GetRankInfo(20) are the same object, so a.EvolveMax
	/// then reads row 20.
	/// </summary>
	public static ItemRank GetRankInfo(int code)
	{
		if(_rank == null)
		{
			_rank = new ItemRank(code);
			return _rank;
		}
		else
		{
			_rank._rankCode = code;
			return _rank;
		}
	}

	#region ITEM RANK
	public Constants.eItemRank RankValue	{	get	{ return (Constants.eItemRank)((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "rank_value"));	}	}
	public int EvolveMax					{	get	{ return (int)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "evolve_max"));	}	}
	public int EvolveGrade					{	get	{ return (int)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "evolve_grade"));	}	}
	public float BuffValueAtk				{	get	{ return (float)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "buff_value_atk"));	}	}
	public float BuffValueDef				{	get	{ return (float)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "buff_value_def"));	}	}
	public float OptionCorrection			{	get	{ return (float)(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "set_option_correction"));	}	}
	public int RankImgKey					{	get	{ return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rankCode, "rank_img_key"); } }
	#endregion


	#region NAME DESC
	public string Name	{	get	{	return LocalizationUtil.FindName(_rankCode);	}	}
	public string Desc	{	get	{	return LocalizationUtil.FindDescription(_rankCode);	}	}
	#endregion
}
