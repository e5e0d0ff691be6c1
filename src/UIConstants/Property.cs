using UnityEngine;

namespace UIConstants
{
    // UIManager.cs의 m_arrPropertyRoot 배열에 순서 변경하면 안됨.
    public enum Property
    {
        /// <summary>
        /// Position matters here: values index into an array in declaration order, None 0 through
        /// SyncCoin 11, so reordering or inserting changes which entry each currency uses.
        /// </summary>
        None,

        HeroCoin,
        Gem,
        Gold,
        Stamina,
        Gs,
        Powder,		//룬재화  
        SoulStone,	//룬재화
        PremiumPowder,	//룬재화
        StageInstant,
        AsyncLeagueCoin, //비동기 PVP 코인
        SyncCoin, //동기 PVP 코인
    };
}
