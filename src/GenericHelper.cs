/*
 * Holds two static collection helpers: one copies any ICollection into a new array of exactly its
 * size, the other adds every entry of one dictionary into another.
 */
using UnityEngine;
using System.Collections.Generic;
public class GenericHelper
{
    //--------------------------------------------------------------------------------------//
    // public
    //------------------------------------------------------//
	/// <summary>
	/// Dictionary를 Array화 시키기
	/// </summary>
	static public T[] DicToArray<T>(ICollection<T> collection)
	{
		if(collection == null)
		{
			// A null collection is logged as an error and yields an empty array rather than null.
			Debug.LogError("collection is Null");
			return new T[0];
		}

		T[] temp = new T[collection.Count];
		collection.CopyTo(temp,0);
		return temp;
	}

    /// <summary>
    /// Merge two dictionarys
    /// </summary>
    static public void DicAddAll<K, V>(Dictionary<K, V> dest, Dictionary<K, V> source)
    {
        // A null source or destination is ignored without any log.
        if(source == null || dest == null)
            return;

        // Dictionary.Add throws on a key that dest already has, and the entries added before it
        // stay in place.
        Dictionary<K, V>.Enumerator copyEnumerator = source.GetEnumerator();
        while(copyEnumerator.MoveNext())
            dest.Add(copyEnumerator.Current.Key, copyEnumerator.Current.Value);
    }
}
