/*
 * Base for protocol handlers plus static helpers that build request payloads. Subclasses override
 * Process and Error to handle a reply dictionary, and callers attach per-index callbacks with
 * SetProcessAfterEvent that ProcessAfterEvent runs once and then discards. Hash and Dic turn a
 * flat alternating key/value argument list into a table, and MakeMoneyPaket packs currency amounts
 * in a fixed order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProtocolBase
{
    /// <summary>
    /// Maps a request index to its after-callbacks; registering twice for one index combines both
    /// into a single multicast delegate.
    /// </summary>
    protected Dictionary<int, Action<bool>> processAfterEvent = null;

	public ProtocolBase()
	{
		processAfterEvent = new Dictionary<int, Action<bool>>();
	}

    /// <summary> Hashtable 생성 </summary>
    public static Hashtable Hash(params object[] args)
    {
        // Arguments pair up as key then value: Hash("a", 1, "b", 2) gives {a:1, b:2}; an odd count
        // logs and returns null, and a repeated key makes Hashtable.Add throw.
        if (args.Length % 2 != 0)
        {
			Debug.LogError("Error: Hash requires an even number of arguments!");
            return null;
        }

        Hashtable hash = new Hashtable(args.Length/2);
        for (int i = 0; i < args.Length-1; i += 2)
        {
            hash.Add(args[i], args[i + 1]);
        }
        return hash;
    }	

    /// <summary> Dictionary 생성 </summary>
    public static Dictionary<string, object> Dic(params object[] args)
    {
        // Same pairing as Hash, but each key is cast to string, so a non-string key throws
        // InvalidCastException and a repeated key throws ArgumentException.
        if (args.Length % 2 != 0)
        {
			Debug.LogError("Error: Hash requires an even number of arguments!");
            return null;
        }

        Dictionary<string, object> dic = new Dictionary<string, object>(args.Length/2);
        for (int i = 0; i < args.Length-1; i += 2)
        {
            dic.Add((string)args[i], args[i + 1]);
        }
        return dic;
    }

    public static void SetReceivedData(string key, Dictionary<string, object> receivedData, Action<object> receivedDataDelegate)
    {
        if (receivedDataDelegate == null)
        {
            return;
        }

        // Missing data, an empty key or an absent key all return silently without calling the
        // delegate.
        if (receivedData != null && !string.IsNullOrEmpty(key) && receivedData.ContainsKey(key))
        {
			receivedDataDelegate(receivedData[key]);
        }
    }
    
    public virtual void Error(Dictionary<string, object> receivedData)
    {
    }

    public virtual void Process(Dictionary<string, object> receivedData)
    {
    }

	public virtual void ProcessAfterEvent(int idx, bool isSuccess)
    {
		// Run-then-remove makes each registration fire at most once per index; an unknown index
		// does nothing.
		if(processAfterEvent.ContainsKey(idx))
        {
			processAfterEvent[idx](isSuccess);
			processAfterEvent.Remove(idx);
		}
    }

	public virtual void SetProcessAfterEvent(int idx, Action<bool> afterEvent)
    {
		// Indexes of zero or less and null callbacks are dropped, so they can never be triggered.
		if(idx > 0 && afterEvent != null)
        {
			if(processAfterEvent.ContainsKey(idx))
            {
				processAfterEvent[idx] += afterEvent;
			}
			else
            {
				processAfterEvent.Add(idx, afterEvent);
			}
		}
	}

    /// <summary>
    /// Has the Action&lt;bool&gt; shape so it can be registered as an after-event; the success flag
    /// is ignored.
    /// </summary>
    protected void HideLodingIndicator(bool isSuccess)
    {
        UILoadingIndicator.Hide();
    }

    public static ArrayList MakeMoneyPaket(
        int gem,
        int gold = 0,
        int heroCoin = 0,
        int powder = 0)
    {
        // Order is gem, gold, heroCoin, powder; MakeMoneyPaket(5) gives [5, 0, 0, 0].
        ArrayList ar = new ArrayList()
        {
            gem,
            gold,
            heroCoin,
            powder
        };
        return ar;
    }
}
