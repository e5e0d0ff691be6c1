/*
 * Holds a tree of display text in which each node has a main string, an ordered list of child
 * nodes and a height set from outside. GetTotalHeight walks this tree to sum the heights.
 */
using System.Collections.Generic;

public class PolicyContents
{
	private string			_mainString;		// 상위 이야기

	/// <summary>
	/// Never null, because every constructor creates it, so children can be added right away.
	/// </summary>
	private List<PolicyContents>	_subStrings;	// 하위 이야기	

	private float			_contentsHeight;

	public string _MainString
	{
		get { return _mainString; }
		private set { _mainString = value; }
	}

	public List<PolicyContents> _SubStrings
	{
		get { return _subStrings; }
		private set { _subStrings = value; }
	}

	public float _ContentsHeight
	{
		get { return _contentsHeight; }
		private set { _contentsHeight = value; }
	}

	private int _ChildCount
	{
		get { return _SubStrings.Count; }
	}

	public PolicyContents()
	{
		_subStrings = new List<PolicyContents>();
	}

	public PolicyContents(string mainString)
	{
		_subStrings = new List<PolicyContents>();
		_mainString = mainString;
	}

	/// <summary>
	/// Each string becomes a leaf child with no children and height 0. A null list throws on Count.
	/// </summary>
	public PolicyContents(string mainString, List<string> subStrings)
	{
		_subStrings = new List<PolicyContents>();
		_mainString = mainString;

		for (int i = 0, cnt = subStrings.Count; i < cnt; ++i)
		{
			AddSubString(subStrings[i]);
		}
	}

	/// <summary>
	/// The given nodes are added as the same instances, so later changes to them show up in this
	/// tree.
	/// </summary>
	public PolicyContents(string mainString, List<PolicyContents> subStrings)
	{
		_subStrings = new List<PolicyContents>();
		_mainString = mainString;

		for (int i = 0, cnt = subStrings.Count; i < cnt; ++i)
		{
			AddSubString(subStrings[i]);
		}
	}

	public void SetMainString(string mainString)
	{
		_mainString = mainString;
	}

	public void AddSubString(string subString)
	{
		PolicyContents content = new PolicyContents(subString);
		_subStrings.Add(content);
	}

	public void AddSubString(PolicyContents subString)
	{
		_subStrings.Add(subString);
	}

	public void SetHeight(float height)
	{
		_ContentsHeight = height;
	}

	// PolicyContents이 가지고 있는 모든 subString의 높이를 구함
	public float GetTotalHeight()
	{
		// Adds each child's total, in order, to this node's height, and stops after the first
		// child whose total is 0. For example, own height 10 with children totalling 5, 0 and 7
		// gives 15.
		float height = _ContentsHeight;

		{
			for (int i = 0; i < _ChildCount; ++i)
			{
				height += _SubStrings[i].GetTotalHeight();

				if (_SubStrings[i].GetTotalHeight() == 0)
					return height;
			}
		}

		return height;
	}
}
