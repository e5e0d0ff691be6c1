using System.Collections.Generic;

/// <summary>
/// Keeps the UIs of one sort type (e.g. the name tags over players) in depth order: each update sorts
/// them with the comparer and gives the i-th one the depth i * addOffsetZ, so later ones are drawn in
/// front of earlier ones.
/// </summary>
public class UISortController
{
	protected float _addOffsetZ;
	protected IComparer<IUISort> _comparer;
	protected List<IUISort> _uiList = new List<IUISort>();

	public UISortController(float addOffsetZ, IComparer<IUISort> comparer)
	{
		_addOffsetZ = addOffsetZ;
		_comparer = comparer;
	}

	public void RegisterSortUI(IUISort ui)
	{
		if (ui != null && !_uiList.Contains(ui))
			_uiList.Add(ui);
	}

	public void UnRegisterSortUI(IUISort ui)
	{
		_uiList.Remove(ui);
	}

	public int GetUIListCount()
	{
		return _uiList.Count;
	}

	public void UpdateSort()
	{
		if (_comparer != null)
			_uiList.Sort(_comparer);

		for (int i = 0; i < _uiList.Count; i++)
		{
			if (_uiList[i] != null)
				_uiList[i].SortPosition(i * _addOffsetZ);
		}
	}
}
