/// <summary>
/// A resource path key of a prefab kept in an asset bundle, made from a UIContainerList entry and
/// passed wherever a path key (int) is taken.
/// </summary>
public struct BundleInPath
{
	private readonly int _pathKey;

	public BundleInPath(int pathKey)
	{
		_pathKey = pathKey;
	}

	public static explicit operator BundleInPath(UIContainerList container)
	{
		return new BundleInPath((int)container);
	}

	public static implicit operator int(BundleInPath path)
	{
		return path._pathKey;
	}
}
