/*
 * Keeps a singleton set of integer path keys, answers membership checks, and returns the keys as
 * new lists, either raw or converted to strings through ResourcePathManager.
 */
using System.Collections.Generic;

public partial class AssetBundleInfo : SingletonBase<AssetBundleInfo>
{
	private HashSet<int> _assetBundles = new HashSet<int>();

	private AssetBundleInfo()
	{
		Init();
	}

	public bool IsAssetBundle(int pathKey)
	{
		return _assetBundles.Contains(pathKey);
	}

	public List<int> GetList()
	{
		List<int> ret = new List<int>();
		
		// HashSet enumeration order is unspecified, so callers shouldn't rely on list order.
		foreach (int v in _assetBundles)
		{
			ret.Add(v);
		}
		
		return ret;
	}

	public List<string> GetPathList()
	{
		List<string> ret = new List<string>();
		
		foreach (int v in _assetBundles)
		{
			// Each key is passed to Transition one at a time, so the result lines up with the
			// keys.
			ret.Add(SingletonGameObjectBase<ResourcePathManager>.Instance.Transition(v));
		}

		return ret;
	}
}
