/*
 * Holds one stage's code, area, clear and reward state, play count and three achievement values.
 * The packet constructor delegates to UpdateStageInfo, which copies only the keys present, so it
 * can be called again to apply partial updates. Clear and Reward are never set from a packet; only
 * the three-value constructor and SetStageClear set them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageInfo
{
    public int Code { get; protected set; }
    public int AreaCode { get; protected set; }
    public int Clear { get; protected set; }
    public int Reward { get; protected set; }
    public int PlayCount { get; protected set; }
    public int[] Achieves { get; protected set; }

    public StageInfo(int code, int clear, int reward)
    {
        Code = code;
        Clear = clear;
        Reward = reward;
        Achieves = new int[3];
    }

    /// <summary>
    /// Achieves is allocated inside UpdateStageInfo, not here, and only when the data is not null.
    /// </summary>
    public StageInfo(Dictionary<string, object> packetDic)
    {
        UpdateStageInfo(packetDic);
    }

    /// <summary>
    /// Copies element by element only when both arrays have the same length; otherwise nothing
    /// changes.
    /// </summary>
    public void SetStageAchieves(int[] achieves)
    {
        if (Achieves.Length == achieves.Length)
        {
            for (int i = 0; i < Achieves.Length; ++i)
            {
                Achieves[i] = achieves[i];
            }
        }
    }

    public void SetStageClear(int clear)
    {
        Clear = clear;
    }

    public void UpdateStageInfo(Dictionary<string, object> data)
    {
        if (data == null)
        {
            Debug.LogError("data is null");
            return;
        }
        if (data.ContainsKey("stage_code"))
        {
            Code = System.Convert.ToInt32(data["stage_code"]);
        }

        if (data.ContainsKey("area_code"))
        {
            AreaCode = System.Convert.ToInt32(data["area_code"]);
        }

        // Allocates the array only on the first update, so later updates keep the slots they do
        // not mention.
        if (Achieves == null)
        {
            Achieves = new int[3];
        }
        // Each achievement slot is updated independently; a missing key keeps the previous value.
        if (data.ContainsKey("stage_achieve1"))
        {
            Achieves[0] = System.Convert.ToInt32(data["stage_achieve1"]);
        }
        if (data.ContainsKey("stage_achieve2"))
        {
            Achieves[1] = System.Convert.ToInt32(data["stage_achieve2"]);
        }
        if (data.ContainsKey("stage_achieve3"))
        {
            Achieves[2] = System.Convert.ToInt32(data["stage_achieve3"]);
        }

        if (data.ContainsKey("stage_play_count"))
        {
            PlayCount = System.Convert.ToInt32(data["stage_play_count"]);
        }
    }
}
