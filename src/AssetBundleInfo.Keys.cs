using System.Collections.Generic;

public partial class AssetBundleInfo
{
	/// <summary>
	/// Fills the set with the keys of the shared asset bundles that the scenes load and unload by
	/// a fixed key: character select (2), FB (3), in-game (4), the dungeons (5), boss in-game (6)
	/// and boss relay (11).
	/// </summary>
	private void Init()
	{
		_assetBundles.Add(2);
		_assetBundles.Add(OBTARIX.AssetBundleManager.eBUNDLE_CODE.FB);
		_assetBundles.Add((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.IngameAssetBundle);
		_assetBundles.Add(5);
		_assetBundles.Add((int)OBTARIX.AssetBundleManager.LobbyAssetBundle.BossIngameAssetBundle);
		_assetBundles.Add(11);
	}
}
