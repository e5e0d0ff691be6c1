/// <summary>
/// Kinds used by the map pieces (MapCulling) that show their props and monsters only while the
/// hero is inside them.
/// </summary>
public class DynamicMapCulling
{
	public enum MapType
	{
		Other,
		Village,
	}

	//! 켜고 끌 대상.
	public enum CullingType
	{
		Prop,
		Monster,
		Both,
	}
}
