namespace Constants
{
	/// <summary>
	/// Cache tags given with a resource (effect, particle, projectile, parts) when it is created:
	/// kept until the single map ends (AutoDelete), kept for the whole session (NoDelete), or not
	/// cached at all (NoCache). The values are the tag strings the resource managers compare.
	/// </summary>
	public static class AssetCacheType
	{
		public const string AssetBundleCacheAutoDelete = "AssetBundleCacheAutoDelete";
		public const string AssetBundleCacheNoDelete = "AssetBundleCacheNoDelete";
		public const string AssetBundleNoCache = "AssetBundleNoCache";
	}
}
