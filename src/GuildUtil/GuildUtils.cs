using UnityEngine;

namespace GuildUtil
{
    /// <summary>
    /// None is -1 so "no tab" can never collide with a real tab index; GuildRank..GuildInfo run
    /// 0..2 and Count is 3, which suits sizing per-tab arrays.
    /// </summary>
    public enum eGuildTab
    {
        None = -1,
        GuildRank = 0,
        GuildSearch,
        GuildInfo,
        Count,
    }

    /// <summary>
    /// Values run 0..5 in declaration order and Count is 6; add new slot kinds before Count so it
    /// stays the total.
    /// </summary>
    public enum eGuildSlotType
    {
        RankerGuild = 0,
        RecommendGuild,
        SearchGuild,    //둘다 받아줌
        OfferGuildInfo,
        GuildMember,
        GuildOffer,
        Count,
    }

    public enum IssueType
    {
        None = 0,
        Alert,
        GradeChange, // 등급변경
    }

    /// <summary>
    /// 문구 출력 라벨 유저 상태 enum
    /// </summary>
    public enum MemberStateType
    {
        None = 0,
        Join,               // 길드 ㄱㅇ
        Applications,       // 신청 상태
        Withdrawal,         // 당발
        Expelled,           // 강퇴
        Rejected,           // 거부
        Withdrawn,          //철회
    }

    /// <summary>
    /// None is declared last, so Name..Notice take 0..3 and None is 4 rather than 0;
    /// default(InputFormType) is Name, not None.
    /// </summary>
    public enum InputFormType
    {
        Name,
        WelCome,
        Introdution,
        Notice,
        None
    }

    /// <summary>
    /// DisAble is 0, so default(eTabState) is the disabled state.
    /// </summary>
    public enum eTabState
    {
        DisAble = 0,
        Active,
    }
}
