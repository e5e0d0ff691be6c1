/*
 * Packs a party request into one string of nine fields joined with '<', in the order DataIndex
 * gives. The last field lists equipment entries of item code and enchant level, joined by commas.
 * DataToInfo splits such a string back into the array, and GetData reads one field by its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestPartyInfo
{
	public enum DataIndex
	{	
		AreaCode = 0,
        StageCode = 1,
		HardMode = 2,
        Vip = 3,
        Nick = 4,
        Level = 5,
        Gs = 6,
        ClassCode = 7,
        Equipments = 8,
        End = 9
    }

    public static readonly char _Mark = '<';

    public string[] _ArrayInfoData { get; protected set; }
    public string _InfoData { get; protected set; }

    public void DataToInfo(string data)
    {
        // The array holds as many pieces as the string has, not necessarily nine.
        _ArrayInfoData  = data.Split(_Mark);
        _InfoData       = data;
    }

    public void InfoToData(int areaCode, int stageCode, bool isHardMode, int vip, CharacterInfo info, List<ItemBase> equipItemList = null)
    {
        _ArrayInfoData      = new string[(int)DataIndex.End];
        _ArrayInfoData[0]   = System.Convert.ToString(areaCode);
        _ArrayInfoData[1]   = System.Convert.ToString(stageCode);
        _ArrayInfoData[2]   = System.Convert.ToString(isHardMode);
        _ArrayInfoData[3]   = System.Convert.ToString(vip);
        _ArrayInfoData[4]   = info._Name;
        // The level comes from the first entry of _Levels.
        _ArrayInfoData[5]   = System.Convert.ToString(info._Levels[0]._Value);
        _ArrayInfoData[6]   = System.Convert.ToString(info._Gs);
        _ArrayInfoData[7]   = System.Convert.ToString(info._CharacterClassCode);

        if(equipItemList != null && equipItemList.Count > 0)
        {
            List<string> equipItemStringList = new List<string>();
            
            for (int i = 0; i < equipItemList.Count; ++i)
            {
                // Items that are not EquipmentItem are skipped; two equipment items with codes 101
                // and 205 at enchant 3 and 0 give "101/3,205/0".
                EquipmentItem equipItem = equipItemList[i] as EquipmentItem;
                
                if (equipItem != null)
                {
                    equipItemStringList.Add(equipItem._ItemCode + "/" + equipItem._EnchantLevel);
                }
            }

            _ArrayInfoData[8]   = string.Join(",", equipItemStringList.ToArray());
        }
        else
        {
            // A null or empty list leaves the last field empty, so the joined string ends with
            // '<'.
            _ArrayInfoData[8]   = string.Empty;
        }

        _InfoData           = string.Join(_Mark.ToString(), _ArrayInfoData);
    }

    public string GetData(DataIndex idx)
    {
        return _ArrayInfoData[(int)idx];
    }
}
