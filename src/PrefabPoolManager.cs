using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps UI slot objects that a list no longer shows, by key, so the list can reuse them instead of
/// building new ones. A kept object waits inactive under the pool; releasing the pool destroys
/// what it keeps.
/// </summary>
public class PrefabPoolManager : SingletonGameObjectBase<PrefabPoolManager>
{
	private Dictionary<string, Stack<Component>> _pools = new Dictionary<string, Stack<Component>>();

	public void AddPrefab(string key, Component prefab)
	{
		if (prefab == null)
			return;

		Stack<Component> pool;
		if (_pools.TryGetValue(key, out pool) == false)
		{
			pool = new Stack<Component>();
			_pools.Add(key, pool);
		}

		prefab.transform.parent = transform;
		prefab.gameObject.SetActive(false);
		pool.Push(prefab);
	}

	/// <summary>
	/// A kept object of that key, made active again; null when none is kept.
	/// </summary>
	public Component GetResource(string key)
	{
		Stack<Component> pool;
		if (_pools.TryGetValue(key, out pool) == false)
			return null;

		while (pool.Count > 0)
		{
			Component prefab = pool.Pop();
			if (prefab == null)
				continue;

			prefab.gameObject.SetActive(true);
			return prefab;
		}

		return null;
	}

	public override void Release()
	{
		_pools.Clear();
	}
}
