/*
 * Holds one area's progress and rewards, built either from plain values or from a server packet
 * dictionary. The packet constructor reads each key only when present, so missing keys keep their
 * defaults. When the parsed intro state is CanWatch, it tells StageManager the chapter start code.
 * AreaRewardUpdate can be called again later to refresh only the three reward values.
 */
using System.Collections.Generic;

// 챕터 정보 패킷
public class AreaInfo
{
    public Constants.ChapterIntroState _State { get; private set; }
    public int _ClearAreaCode { get; private set; }
    public int _AreaReward1 { get; private set; }
    public int _AreaReward2 { get; private set; }
    public int _AreaReward3 { get; private set; }
    public int _AchiveClearCount { get; private set; }

    /// <summary>
    /// This constructor never sets _State, so it keeps the enum's default value.
    /// </summary>
    public AreaInfo(int clearAreaCode, int AchiveCount, int reward1, int reward2, int reward3)
    {
        _ClearAreaCode = clearAreaCode;
        _AreaReward1 = reward1;
        _AreaReward2 = reward2;
        _AreaReward3 = reward3;
        _AchiveClearCount = AchiveCount;
    }

    public AreaInfo(Dictionary<string, object> packetDic)
    {
        // Convert.ToInt32 returns 0 for a null value and throws on a value it cannot convert.
        if (packetDic.ContainsKey("clear_area_code"))
        {
            _ClearAreaCode = System.Convert.ToInt32(packetDic["clear_area_code"]);
        }
        if (packetDic.ContainsKey("area_achieve_count"))
        {
            _AchiveClearCount = System.Convert.ToInt32(packetDic["area_achieve_count"]);
        }
        if (packetDic.ContainsKey("intro_watched"))
        {
            _State = (Constants.ChapterIntroState)System.Convert.ToInt32(packetDic["intro_watched"]);
        }

        // _ClearAreaCode is parsed above, so the start code handed to StageManager is the one from
        // this packet.
        if (_State == Constants.ChapterIntroState.CanWatch)
        {
            SingletonGameObjectBase<StageManager>.Instance.SetChapterStartCode(_ClearAreaCode);
        }

        AreaRewardUpdate(packetDic);
    }

    public void AreaRewardUpdate(Dictionary<string, object> packetDic)
    {
        if (packetDic.ContainsKey("area_reward1"))
        {
            _AreaReward1 = System.Convert.ToInt32(packetDic["area_reward1"]);
        }
        if (packetDic.ContainsKey("area_reward2"))
        {
            _AreaReward2 = System.Convert.ToInt32(packetDic["area_reward2"]);
        }
        if (packetDic.ContainsKey("area_reward3"))
        {
            _AreaReward3 = System.Convert.ToInt32(packetDic["area_reward3"]);
        }
    }

    /// <summary>
    /// Only stores the state; unlike the packet constructor, it does not notify StageManager.
    /// </summary>
    public void ChangeState(Constants.ChapterIntroState State)
    {
        _State = State;
    }
}
