/*
 * Lays out a list of UIContainerRoot children in a grid. Reposition places the first child at a
 * start position taken from the pivot, then steps each following one by _padding along the chosen
 * direction, starting a new line every _column items. In the editor the required BoxCollider is
 * kept on and sized to _size. At runtime Start turns the collider off and lays the children out
 * once. InsertItem, RemoveItem and RemoveAll edit the list, close removed children and by default
 * lay the children out again.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( BoxCollider ))]
[ExecuteInEditMode]
public class UITable : MonoBehaviour
{
    public enum Direction { Horizontal, Vertical,}
    //위치가 설정되는 방향과 정사각형의 시작점을 잡는다.
    public enum NextLineDirection { Down, Up, }
    //다음줄의 시작점을 어디서 잡을 것인지, vertical, horizontal에 따라 왼쪽 또는 위에 잡을 수 있다.
    public enum Pivot { LeftTop, Center, }
    //정사각형, 정사각형의 중심을 시작점으로 잡을 수가 있다.
    public Direction _direction = Direction.Horizontal;
    public NextLineDirection _nextLineDirection = NextLineDirection.Down;
    public Pivot _pivot = Pivot.Center;
    public int _column = 0;
    public Vector2 _size = Vector2.zero;
    Vector3 _startPos = Vector3.zero;
    public float _childOffsetZ = -10.0f;
    public Vector3 _padding = Vector3.zero;
    Vector2 _nextDirection = Vector2.zero;

    [SerializeField]
    List<UIContainerRoot> _uiList = new List<UIContainerRoot>();
    //위치 정렬이 필요한 UI목록

    float _halfSizeX
    {
        get { return _size.x * 0.5f; }
    }
    float _halfSizeY
    {
        get { return _size.y * 0.5f; }
    }
    float _halfPaddingX
    {
        get { return _padding.x * 0.5f; }
    }
    float _halfPaddingY
    {
        get { return _padding.y * 0.5f; }
    }

    void Update()
    {
        // Outside play mode, keeps the collider on and sized to _size while the table runs in the
        // editor.
        if (!Application.isPlaying)
        {
            this.collider.enabled = true;
            if (this.collider is BoxCollider)
            {
                (this.collider as BoxCollider).size = new Vector3(_size.x, _size.y, 0.0f);
            }
        }
    }
    void Start()
    {
        this.collider.enabled = false;
        Reposition();
    }

    public List<UIContainerRoot> GetList()
    {
        return _uiList;
    }

    /// <summary>
    /// Down gives (1, -1) for either direction, while Up gives (1, 1) for horizontal and (-1, -1)
    /// for vertical. In Reposition, the x part scales the padding.x steps and the y part scales the
    /// padding.y steps.
    /// </summary>
    public void SetNextDirection()
    {
        if (_direction == Direction.Horizontal || _direction == Direction.Vertical)
        {
            if (_nextLineDirection == NextLineDirection.Down)
            {
                _nextDirection = new Vector2(1, -1);
            }
            else if(_nextLineDirection==NextLineDirection.Up)
            {
                if (_direction == Direction.Horizontal)
                {
                    _nextDirection = new Vector2(1, 1);
                }
                else if (_direction == Direction.Vertical)
                {
                    _nextDirection = new Vector2(-1, -1);
                }
            }
        }
    }

    void SetStartPosition()
    {
        float startPosX = 0;
        float startPosY = 0;
        if (_pivot == Pivot.LeftTop)
        {
            // Puts the first cell's centre half a padding inside the top-left corner. For example,
            // size (400, 300) and padding (100, 50) give (-150, 125).
            startPosX = -_halfSizeX + _halfPaddingX;
            startPosY = _halfSizeY + (-_halfPaddingY);
        }
        else if (_pivot == Pivot.Center)
        {
            // The line count is the ceiling of items over _column, so 5 items in 3 columns give 2
            // lines. _column must be positive, because 0 makes the integer division throw.
            int lineCnt = _uiList.Count / _column;
            lineCnt = (_uiList.Count % _column > 0) ? lineCnt + 1 : lineCnt;
            _startPos = Vector3.zero;
            if (_direction == Direction.Horizontal)
            {
                // Centres the lines on the origin. For example, 5 items, 3 columns and padding
                // (100, 60) start at (-100, 30), which gives x -100, 0 and 100 on the first line
                // and y -30 on the next line with Down.
                startPosX = (-_padding.x * _column) * 0.5f + _halfPaddingX;
                startPosY = (lineCnt - 1) * _halfPaddingY;
                
            }
            else
            {
                // Vertical mirrors this: the lines are columns, so the start y spans _column cells
                // and the start x depends on the line count.
                startPosX = (lineCnt-1) * _halfPaddingX;
                startPosY = (_padding.y * _column) * 0.5f + (-_halfPaddingY);
            }
            
        }
        // z is _childOffsetZ, and every placed child inherits it from the first.
        _startPos = new Vector3(startPosX, startPosY, _childOffsetZ);
    }
    [ContextMenu("ExecuteResposition")]
    public void Reposition() { 
		if (_uiList.Count <= 0)
			return;

        // Both pivots place items with the same loops below, and the pivot only changes _startPos.
        SetNextDirection();
        SetStartPosition();
		if (_pivot == Pivot.LeftTop)
		{
			if (_direction == Direction.Horizontal)
			{
                if (_uiList.Count > 0) _uiList[0].transform.localPosition = _startPos; else return;
                for (int i = 1; i < _uiList.Count; ++i)
                {
                    Vector3 beforePos = _uiList[i - 1].transform.localPosition;
                    // Any i that is not a multiple of _column continues the line beside the
                    // previous item. A multiple starts a new line at the start x, one padding.y
                    // step from the previous item's y.
                    if (i % _column != 0)
                    {
                        _uiList[i].transform.localPosition = new Vector3(beforePos.x + _padding.x * _nextDirection.x, beforePos.y, beforePos.z);
                    }
                    else
                    {
                        _uiList[i].transform.localPosition = new Vector3(_startPos.x,
                            beforePos.y + _padding.y * _nextDirection.y, _startPos.z);

                    }

                }
            }
            else if (_direction == Direction.Vertical)
            {
                if (_uiList.Count > 0) _uiList[0].transform.localPosition = _startPos; else return;
                for (int i = 1; i < _uiList.Count; ++i)
                {
                    Vector3 beforePos = _uiList[i - 1].transform.localPosition;
                    // Vertical swaps the roles: items step along y within a column, and each new
                    // column keeps the start y and moves one padding.x step in x.
                    if (i % _column != 0)
                    {
                        _uiList[i].transform.localPosition = new Vector3(beforePos.x,
                            beforePos.y + _padding.y * _nextDirection.y, beforePos.z);
                    }
                    else
                    {
                        _uiList[i].transform.localPosition = new Vector3(beforePos.x + _padding.x * _nextDirection.x,
                            _startPos.y, _startPos.z);

                    }

                }
            }

		}
		else if (_pivot == Pivot.Center)
		{
			if (_direction == Direction.Horizontal)
			{
                if (_uiList.Count > 0) _uiList[0].transform.localPosition = _startPos; else return;
				for (int i = 1; i < _uiList.Count; ++i )
				{
					Vector3 beforePos = _uiList[i - 1].transform.localPosition;
					if (i % _column != 0)
					{
						_uiList[i].transform.localPosition = new Vector3(beforePos.x + _padding.x * _nextDirection.x, beforePos.y, beforePos.z);
					}
					else
					{
                        _uiList[i].transform.localPosition = new Vector3(_startPos.x, 
                            beforePos.y + _padding.y * _nextDirection.y, _startPos.z);

					}

				}
			}
            else if (_direction == Direction.Vertical)
            {
                if (_uiList.Count > 0) _uiList[0].transform.localPosition = _startPos; else return;
                for (int i = 1; i < _uiList.Count; ++i)
                {
                    Vector3 beforePos = _uiList[i - 1].transform.localPosition;
                    if (i % _column != 0)
                    {
                        _uiList[i].transform.localPosition = new Vector3(beforePos.x,
                            beforePos.y + _padding.y*_nextDirection.y, beforePos.z);
                    }
                    else
                    {
                        _uiList[i].transform.localPosition = new Vector3(beforePos.x+_padding.x*_nextDirection.x,
                            _startPos.y, _startPos.z);

                    }

                }
            }

		}
    }

    public int GetItemCount()
    {
        return _uiList.Count;
    }
    public void InsertItem(UIContainerRoot child, bool reposition=true)
    {
        // No duplicate check is made, so the same child can be added twice.
        _uiList.Add(child);
        if(reposition)
            Reposition();
    }
    public void RemoveItem(UIContainerRoot child, bool reposition = true)
    {
        // A child that is not in the list only logs an error, and nothing is closed.
        if (!_uiList.Contains(child))
        {
            Debug.LogError("child=null"); return;
        }

        _uiList.Remove(child);
        // Close is called only after the child leaves the list, and only the first matching entry
        // is removed.
        child.Close();
        if(reposition)
        Reposition();
    }

    public void RemoveAll(bool reposition=true)
    {
        if (_uiList.Count <= 0)
            return;

        for (int i = 0; i < _uiList.Count; ++i)
        {
            _uiList[i].Close();
        }
        // With reposition on, Reposition after the clear returns at once because the list is
        // empty.
        _uiList.Clear();
        if(reposition)
            Reposition();
    }

    public bool Contains(UIContainerRoot child)
    {
        for (int i = 0; i < _uiList.Count; ++i)
            if (_uiList[i] == child)
                return true;
        return false;
    }

    public UIContainerRoot FindAt(int index)
    {
        // Any index outside 0 to Count - 1 gives null instead of throwing.
        if (index < 0) return null;

        if (index < _uiList.Count)
            return _uiList[index];

        return null;


    }
}
