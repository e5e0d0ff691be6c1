/// <summary>
/// Implementers reposition themselves for sorting, given a single z position value.
/// </summary>
public interface IUISort
{
	void SortPosition(float posZ);
}
