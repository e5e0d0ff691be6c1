/*
 * Adds foreach-style helpers that call a delegate on each element of a List, an ArrayList or a
 * Dictionary, by key only or by key and value. It also adds a check that a dictionary holds every
 * key in a list.
 */
using System.Collections;
using System.Collections.Generic;

public static partial class ExtensionMethods
{
    static public void ExForeach<T>(this List<T> list, System.Action<T> action)
    {
        // Count is read on each pass, so items the action appends are visited too.
        for(int i = 0; i < list.Count; ++i)
            action(list[i]);
    }

    static public void ExForeach<T1, T2>(this Dictionary<T1,T2> dic, System.Action<T1> action)
    {
        // Changing the dictionary inside the action makes the next MoveNext throw
        // InvalidOperationException.
        var etor = dic.GetEnumerator();
        while (etor.MoveNext())
        {
            action(etor.Current.Key);
        }
    }

    static public void ExForeach<T1, T2>(this Dictionary<T1, T2> dic, System.Action<T1, T2> action)
    {
        var etor = dic.GetEnumerator();
        while(etor.MoveNext())
        {
            action(etor.Current.Key, etor.Current.Value);
        }
    }

    static public void ExForeach(this ArrayList arrayList, System.Action<object> action)
    {
        for(int i = 0; i < arrayList.Count; ++i)
        {
            action(arrayList[i]);
        }
    }

    static public bool ExContainsKeyList<T1,T2>(this Dictionary<T1, T2> dic, List<T1> list)
    {
        // Stops at the first missing key; an empty list returns true.
        for(int i = 0; i < list.Count; ++i)
        {
            if(!dic.ContainsKey(list[i]))
                return false;
        }

        return true;
    }
}
