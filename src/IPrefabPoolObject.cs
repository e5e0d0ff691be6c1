/// <summary>
/// Pooled prefab hooks: resource initialization, and an update call made while in the pool.
/// </summary>
public interface IPrefabPoolObject
{
	void InitializeResoucre();

	void UpdateInPrefabPool();
}
