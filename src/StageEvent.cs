/*
 * Reads a stage code and event code from a packet dictionary and then derives the event's type and
 * value. DataParse calls SetValue only after both codes are read. Values come from the data table
 * when it has them, with fixed defaults otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageEvent
{
    public StageEvent(Dictionary<string, object> packetDic)
    {
        DataParse(packetDic);
    }
    public int StageCode { get; protected set; }
    public int EventCode { get; protected set; }
    public int EventType { get; protected set; }
    public float EventValue { get; protected set; }
    public enum StageEventType
    {
        GoldUp,
        ExpUp,
        StaminaDecrease,
    }

    public void DataParse(Dictionary<string, object> data)
    {
        if (data == null)
        {
            // With null data nothing is parsed and SetValue is skipped, so earlier values remain.
            Debug.LogError("data is null");
            return;
        }

        if (data.ContainsKey("code"))
        {
            StageCode = Convert.ToInt32(data["code"]);
        }

        if (data.ContainsKey("stage_event"))
        {
            EventCode = Convert.ToInt32(data["stage_event"]);
        }
        SetValue();
    }

    void SetValue()
    {
        // The last digit minus one gives the type: code 1002 gives 2 − 1 = 1, matching ExpUp's
        // position. A last digit of 0 gives −1, which matches no member of StageEventType.
        EventType = (EventCode % 10) - 1;
        if (OBTARIX.DataTable.Instance.HasData(EventCode, "event_value"))
        {
            EventValue = (float)OBTARIX.DataTable.Instance.GetData(EventCode, "event_value");
        }
        else
        {
            // When the table has no value for the event, it falls back to 1.
            EventValue = 1;
        }
    }

    /// <summary>
    /// Returns 0 when the table has no icon key for the event.
    /// </summary>
    public int GetEventIconPathKey()
    {
        if (OBTARIX.DataTable.Instance.HasData(EventCode, "icon_img_key"))
        {
            return (int)OBTARIX.DataTable.Instance.GetData(EventCode, "icon_img_key");
        }
        return 0;
    }
}
