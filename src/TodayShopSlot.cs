/*
 * Holds one entry of the daily shop: the code it was built from, whether it is sold out or
 * recommended, the item and amount it grants, and its price. The constructor looks up the granted
 * item through ItemTableInfo and the price through the shared DataTable, so both tables must be
 * loaded before a slot is built.
 */
using UnityEngine;

public class TodayShopSlot
{
    /// <summary>
    /// The three slot keys hold slot row codes on a daily shop row. The price keys and buy_able are
    /// read from the row that a slot code points at.
    /// </summary>
    public const string TABLE_DATA_KEY_SLOT1 = "slot1";
    public const string TABLE_DATA_KEYE_SLOT2 = "slot2";
    public const string TABLE_DATA_KEY_SLOT3 = "slot3";
    public const string TABLE_DATA_KEY_PRICE_GEM = "price_gem";
    public const string TABLE_DATA_KEY_PRICE_GOLD = "price_gold";
    public const string TABLE_DATA_KEY_PRICE_HEROCOIN = "price_herocoin";
    public const string TABLE_DATA_KEY_PRICE_POWDER = "price_powder";
    public const string TABLE_DATA_KEY_BUYABLE = "buy_able";

    public enum PriceType
    {
        None,
        Gem,
        Gold,
        HeroCoin,
        Powder
    }

    public int      _Index;
    public bool     _SoldOut;
    public int      _ItemCode;
    public bool     _isRecommend;
    public int      _GetItemCode;
    public int      _GetAmount;
    public int      _Price;
    public PriceType _PriceType;

    /// <summary>
    /// itemCode is the key into both ItemTableInfo and the DataTable, so one code names the granted
    /// item and the price row.
    /// </summary>
    public TodayShopSlot(int index, bool soldOut, int itemCode)
    {
        _Index = index;
        _SoldOut = soldOut;
        _ItemCode = itemCode;
        _isRecommend = false;
        _GetItemCode = ItemTableInfo.GetItemInfo(_ItemCode).GetItem;
        _GetAmount = ItemTableInfo.GetItemInfo(_ItemCode).GetItemCount;
        _PriceType = GetPriceType(_ItemCode, out _Price);
    }

    /// <summary>
    /// Tries the price columns in a fixed order (gem, gold, hero coin, powder) and returns the
    /// first one above zero, with its value in price. Example: gem 0 and gold 500 give Gold with
    /// price 500. If no column is positive it returns None.
    /// </summary>
    public PriceType GetPriceType(int todayCode, out int price)
    {
        price = 0;

        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(todayCode, TABLE_DATA_KEY_PRICE_GEM) == true)
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TABLE_DATA_KEY_PRICE_GEM);
        }
        if(price > 0)
        {
            return PriceType.Gem;
        }
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(todayCode, TABLE_DATA_KEY_PRICE_GOLD) == true)
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TABLE_DATA_KEY_PRICE_GOLD);
        }
        if(price > 0)
        {
            return PriceType.Gold;
        }
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(todayCode, TABLE_DATA_KEY_PRICE_HEROCOIN) == true)
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TABLE_DATA_KEY_PRICE_HEROCOIN);
        }
        if(price > 0)
        {
            return PriceType.HeroCoin;
        }
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(todayCode, TABLE_DATA_KEY_PRICE_POWDER) == true)
        {
            price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(todayCode, TABLE_DATA_KEY_PRICE_POWDER);
        }
        if(price > 0)
        {
            return PriceType.Powder;
        }
        return PriceType.None;
    }
}
