/*
 * Pages through items stored by int sequence in a dictionary, and mirrors them in a list that is
 * rebuilt lazily for ordered, page-sized views. A subclass fills _DictionaryContainer, sets the
 * page size with SetBaseShowCount, then calls calcPage to reset to page 1. NextPage and PrevPage
 * move _curPage and recompute _showStartIndex. GetList syncs the list before it slices out the
 * current page.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageControllBase<T>
{
    public int _curPage { get; protected set; }
    public int _totalPage { get; protected set; }
    public int _selectIndex;

    protected int _showStartIndex;
    protected int _PageShowCount;
    protected Dictionary<int, T> _DictionaryContainer = new Dictionary<int, T>();
    protected List<T> _ArrayContainer = new List<T>();

    /// <summary>
    /// With bShow false this returns the synced list object itself; otherwise it returns a new list
    /// for the current page. For example, with 23 items at 10 per page on page 3, the start is 20
    /// and the range is min(10, 3) = 3.
    /// </summary>
    public List<T> GetList(bool bShow = true)
    {
        syncContainer();
        if (!bShow)
        {
            return _ArrayContainer;
        }

        int Range = Mathf.Min(_PageShowCount, _ArrayContainer.Count - _showStartIndex);
        return _ArrayContainer.GetRange(_showStartIndex, Range);
    }

    public virtual void SetBaseShowCount(int showCount)
    {
        _PageShowCount = showCount;
    }

    /// <summary>
    /// Equal counts are taken to mean the list is in sync; only a count difference triggers a
    /// rebuild from the dictionary values.
    /// </summary>
    protected void syncContainer()
    {
        if (_DictionaryContainer.Count == _ArrayContainer.Count)
        {
            return;
        }

        _ArrayContainer.Clear();
        _ArrayContainer.AddRange(_DictionaryContainer.Values);
    }

    /// <summary>
    /// A missing sequence gives default(T), which is null for reference types, instead of throwing.
    /// </summary>
    public T GetInfo( int seq )
    {
        if( IsExist( seq ) == false )
            return default(T);

        return _DictionaryContainer[ seq ] ;
    }

    public virtual void Clear()
    {
        resetPage();
        _selectIndex = 0;
        _showStartIndex = 0;
        _ArrayContainer.Clear();
        _DictionaryContainer.Clear();
    }

    /// <summary>
    /// Returns false on the last page, and also before calcPage has run, when both counters are 0.
    /// </summary>
    public bool NextPage()
    {
        if (_curPage >= _totalPage)
        {
            return false;
        }

        _curPage++;
        _showStartIndex = calcShowStartIndex();

        return true;
    }

    public bool PrevPage()
    {
        // Page 1 is the first page, so going back stops there.
        if (_curPage < 2)
        {
            return false;
        }

        _curPage--;
        _showStartIndex = calcShowStartIndex();

        return true;
    }

    protected bool IsExist( int seq )
    {
        return _DictionaryContainer.ContainsKey( seq );
    }

    private void resetPage()
    {
        _curPage = 0;
        _totalPage = 0;
    }

    /// <summary>
    /// Total pages is a ceiling division. For example, 23 items at 10 per page gives 2 pages plus 1
    /// for the remainder, so 3. With no items, both counters stay 0. _PageShowCount must be
    /// positive here, or the division throws.
    /// </summary>
    protected void calcPage()
    {
        resetPage();
        _showStartIndex = 0;

        if (_DictionaryContainer.Count <= 0)
        {
            return;
        }

        _curPage = 1;
        _totalPage = _DictionaryContainer.Count / _PageShowCount;
        bool bRemainder = (_DictionaryContainer.Count % _PageShowCount) > 0 ? true : false;
        if ( bRemainder )
        {
            _totalPage++;
        }
    }

    private int calcShowStartIndex()
    {
        // Page 1 starts at index 0, and page 3 at 10 per page starts at 20.
        return (_curPage - 1) * _PageShowCount;
    }
}
