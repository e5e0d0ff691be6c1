using System.Collections;
using System.Collections.Generic;

namespace Containers
{
	/// <summary>
	/// A dictionary whose keys each hold a list of values. A key is present while its list is not
	/// empty; reading a missing key gives null.
	/// </summary>
	public class MultiDictionary<TKey, TValue>
	{
		private Dictionary<TKey, ArrayList> _lists = new Dictionary<TKey, ArrayList>();

		public ArrayList this[TKey key]
		{
			get
			{
				ArrayList list;
				return _lists.TryGetValue(key, out list) ? list : null;
			}
		}

		public bool Contains(TKey key)
		{
			return _lists.ContainsKey(key);
		}

		public void Add(TKey key, TValue value)
		{
			ArrayList list;
			if (!_lists.TryGetValue(key, out list))
			{
				list = new ArrayList();
				_lists.Add(key, list);
			}
			list.Add(value);
		}

		public void AddAll(MultiDictionary<TKey, TValue> other)
		{
			foreach (KeyValuePair<TKey, ArrayList> pair in other._lists)
			{
				for (int i = 0; i < pair.Value.Count; i++)
				{
					Add(pair.Key, (TValue)pair.Value[i]);
				}
			}
		}

		/// <summary>
		/// Removes the key with all its values.
		/// </summary>
		public void Delete(TKey key)
		{
			_lists.Remove(key);
		}

		public void DeleteAll(TKey key)
		{
			Delete(key);
		}

		/// <summary>
		/// Removes one value; the key goes when its last value does.
		/// </summary>
		public void Delete(TKey key, TValue value)
		{
			ArrayList list;
			if (!_lists.TryGetValue(key, out list))
				return;

			list.Remove(value);
			if (list.Count == 0)
			{
				_lists.Remove(key);
			}
		}

		public void Clear()
		{
			_lists.Clear();
		}

		public IEnumerator<TKey> GetKeyEnumerator()
		{
			return _lists.Keys.GetEnumerator();
		}
	}
}
