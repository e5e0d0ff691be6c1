/*
 * Keeps the latest timestamp for each communication stamp type, starting types 0 and 1 at zero.
 * SetStamp ignores any older value, so a stored stamp only moves forward.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommunicationTimeStamp
{
    private Dictionary<Communication.StampType, double> _stamp;

    public CommunicationTimeStamp()
    {
        if (_stamp == null)
        {
            _stamp = new Dictionary<Communication.StampType, double>();
        }

        // 일단 있는건 넣어본다.
        if (_stamp.Count == 0)
        {
            for (int i = 0; i < 2; ++i)
            {
                _stamp.Add((Communication.StampType)i, 0);
            }
        }
    }

    public void SetStamp(Communication.StampType type, double stamp)
    {
        // An equal value is accepted. A type outside the two preset keys makes the dictionary
        // indexer throw.
        if (stamp < _stamp[type])
            return;

        _stamp[type] = stamp;
    }

    public double GetStamp(Communication.StampType type)
    {
        return _stamp[type];
    }
}
