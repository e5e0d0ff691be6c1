/*
 * Keeps an aggro table for one owner object. Each ThreatLevelData entry holds a target, its
 * accumulated threat and an order level: 1 for in range, 2 for out of range, 3 for dead. SetThreat
 * and SetAbsoluteTarget add entries. Update re-levels them on each call and reorders the list on a
 * timer, and GetTargetByRank reads the result, preferring an absolute target while it still
 * exists. A separate raid path picks targets at random by distance on its own timer, and
 * ForceSetTarget overrides that choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreatLevelData
{
	public ObjectBase _Object;
	public int _UniqueCode;
	public int _ThreatPoint;
	public int _OrderLevel;

	/// <summary>
	/// New entries start at order level 1 and cache the unique code, so the object can be looked up
	/// again after its reference is lost.
	/// </summary>
	public ThreatLevelData( ObjectBase obj, int threatPoint )
	{
		_Object = obj;
		_UniqueCode = obj._UniqueCode;
		_ThreatPoint = threatPoint;
		_OrderLevel = 1;
	}

	/// <summary>
	/// Re-fetches the object by cached code, first among live objects and then among dead ones.
	/// False means the object is in neither, and ArrangeList then drops the entry.
	/// </summary>
	public bool ResetObject()
	{
		_Object = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( _UniqueCode );
		if( _Object == null )
			_Object = SingletonGameObjectBase<ObjectManager>.Instance.GetDieObject(_UniqueCode);
		
		if( _Object != null )
			return true;
		
		return false;
	}
}

public class ThreatLevel 
{
	/// <summary>
	/// Highest order level. SortThreatList sorts each level from 1 to 3 as its own block.
	/// </summary>
	private static int _MaxOrderLevel = 3;
	/// <summary>
	/// Seed used by GetRandomValue. It starts at 0 and is replaced after each draw, so raid rolls
	/// follow their own sequence.
	/// </summary>
	private int	_checkSeed;
	protected float _checkTime;
	protected float _curCheckTime;
	protected float _limitRatio;
	protected float _downRatio;
    public ThreatLevel(ObjectBase owner)
    {
		// The check interval is a random value between two table entries, and both ratios come
		// from table entries too. All are read once per instance.
		_checkTime = Random.Range((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109004, "value"),(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109005, "value"));
		_limitRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109006, "value");
		_downRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109007, "value");
		_curCheckTime = _checkTime;
		_owner = owner;
	}

	protected ObjectBase _owner;
	
	protected List<ThreatLevelData> _threatList = new List<ThreatLevelData>();
	/// <summary>
	/// When null, Update and RefreshTargetRandom use the owner's _NotifySight as the range.
	/// </summary>
	protected float? _range = null;
	
	/// <summary>
	/// 0 means no absolute target. Any other value is a unique code that GetTargetByRank returns
	/// ahead of the ranking.
	/// </summary>
	protected int	_absoluteTargetUniqueCode = 0;
	
    public int Count
    {
        get
        {
            return _threatList.Count;
        }
    }

	/// <summary>
	/// 어그로에 설정되어있는 ObjectBase형태의 리스트를 가져옴
	/// </summary>
	public List<ObjectBase> GetThreatObjectList()
	{
		List<ObjectBase> objectList = new List<ObjectBase>();
		foreach( ThreatLevelData data in _threatList )
		{
			objectList.Add( data._Object );
		}
		return objectList;
	}

    public bool IsExistThreatActor(int ObjectSeq)
    {
        foreach(ThreatLevelData data in _threatList)
        {
            if(data._UniqueCode == ObjectSeq)
                return true;
        }
        return false;
    }
	
	/// <summary>
	/// Returns the list position of the code, or -1 if it is absent. Null slots are skipped.
	/// </summary>
	protected int GetThreatDataIndex( int ObjectSeq )
	{
		for ( int i = 0, cnt = _threatList.Count; i < cnt; i++ )
		{
			if ( _threatList[i] != null && _threatList[i]._UniqueCode == ObjectSeq )
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Both lookups scan linearly. An unlisted code gives -1 here and 0 threat below, so a threat
	/// of 0 alone does not tell an absent entry from zero threat.
	/// </summary>
	public int GetOrderLevel( int ObjectSeq )
	{
		int orderLevel = -1;
		for ( int i = 0, cnt = _threatList.Count; i < cnt; i++ )
		{
			if ( _threatList[i] != null && _threatList[i]._UniqueCode == ObjectSeq )
			{
				orderLevel = _threatList[i]._OrderLevel;
				break;
			}
		}
		return orderLevel;
	}
	
	public int GetTotalThreatPoint( int ObjectSeq )
	{
		int threatPoint = 0;
		for ( int i = 0, cnt = _threatList.Count; i < cnt; i++ )
		{
			if ( _threatList[i] != null && _threatList[i]._UniqueCode == ObjectSeq )
			{
				threatPoint = _threatList[i]._ThreatPoint;
				break;
			}
		}
		return threatPoint;
	}
	
	/// <summary>
	/// Null clears the absolute target. Otherwise the object gets an entry with 0 threat if it has
	/// none yet, so it also takes part in ranking.
	/// </summary>
	public void SetAbsoluteTarget( ObjectBase Obj )
	{
		if ( Obj == null )
		{
			_absoluteTargetUniqueCode = 0;
			return ;
		}
		
		int uniqueCode = Obj._UniqueCode;
		int threatDataIndex = GetThreatDataIndex( uniqueCode );
		if ( threatDataIndex <= -1 )
		{
			ThreatLevelData newThreatLevelData = new ThreatLevelData( Obj, 0 );
			_threatList.Add( newThreatLevelData );
		}
		
		_absoluteTargetUniqueCode = Obj._UniqueCode;
	}
	
	/// <summary>
	/// With add true, non-positive points are ignored for an existing entry, so 50 plus -10 leaves
	/// 50. With add false the value replaces the old one. A new entry always takes the given value
	/// as is.
	/// </summary>
	public void SetThreat( ObjectBase obj, int threatPoint, bool add )
	{
		int uniqueCode = obj._UniqueCode;
		int threatDataIndex = GetThreatDataIndex( uniqueCode );
		if( threatDataIndex > -1 )
		{
			if (add)
			{
				if (threatPoint <= 0)
					return;

				_threatList[threatDataIndex]._ThreatPoint += threatPoint;
			}
			else
			{
				_threatList[threatDataIndex]._ThreatPoint = threatPoint;
			}
		}
		else
		{
			threatDataIndex = _threatList.Count;
			ThreatLevelData newThreatLevelData = new ThreatLevelData( obj, threatPoint );
			_threatList.Add( newThreatLevelData );
		}
		
	}
	
	/// <summary>
	/// Rank 0 is the top target. If the absolute target is no longer among live objects, it is
	/// dropped and the ranked list is used instead. A rank past the end gives null.
	/// </summary>
	public ObjectBase GetTargetByRank( int rank )
	{
		if ( _absoluteTargetUniqueCode != 0 )
		{
			ObjectBase target = SingletonGameObjectBase< ObjectManager >.Instance.GetObject( _absoluteTargetUniqueCode );
			if ( target == null )  ///< 절대어글 대상이 사라졌다면.
			{
				_absoluteTargetUniqueCode = 0;
			}
			else
			{
				return target;
			}
		}
		
		// ArrangeList runs first so that ranks index only entries whose object can be resolved.
		ArrangeList();
		if ( rank <= _threatList.Count - 1 )
			return _threatList[rank]._Object;
		
		return null;
	}
	
	/// <summary>
	/// Walks backwards so removals don't shift indices not yet visited. An entry survives when its
	/// object reference is set or can be re-fetched.
	/// </summary>
	protected void ArrangeList()
	{
		for ( int i = _threatList.Count - 1; i >= 0; i-- )
		{
			bool bDelete = false;
			if ( _threatList[i] == null ) 
			{
				bDelete = true;
			}

			if ( bDelete == false && _threatList[i]._Object == null && _threatList[i].ResetObject() == false ) 
			{
				bDelete = true;
			}

			if( bDelete == true )
			{
				_threatList.Remove( _threatList[i] );
			}
		}
	}
	
	public int GetOrderLevelByRank( int rank )
	{
		int orderLevel = -1;
		ArrangeList();
		if ( rank <= _threatList.Count - 1 )
			orderLevel = _threatList[rank]._OrderLevel;
		
		return orderLevel;
	}
	
	public void SetRange( float? range = null )
	{
		_range = range;
	}
	
	public void Update() 
	{
		ArrangeList();
		// Each entry is re-levelled on every call. Dead is 3, farther than range plus the target's
		// radius is 2, and anything else is 1. For example, with range 10 and radius 1, a target
		// at distance 11.5 goes to level 2.
		for ( int i = _threatList.Count - 1; i >= 0; i-- )
		{
			float radius = _owner._NotifySight;
			if ( _range != null )
				radius = (float)_range;
			
			if ( _threatList[i]._Object._IsDie == true )
			{
				_threatList[i]._OrderLevel = 3;
			}
			else if ( Vector3.Distance( _owner.transform.position, _threatList[i]._Object.transform.position ) > radius + _threatList[i]._Object._Radius )
			{
				_threatList[i]._OrderLevel = 2;
			}
			else
			{
				_threatList[i]._OrderLevel = 1;
			}
		}

		bool bCheck = false;
		bool bCheckSortType = false;

		// The timer counts down by frame time. When it expires, it requests the sort mode that may
		// keep the top target in place.
		_curCheckTime -= Time.deltaTime;
		if (_curCheckTime <= 0f)
		{
			bCheck = true;
			bCheckSortType = true;
		}

		// A top entry that is out of range or dead forces an immediate re-sort and switches off
		// the timed mode, even if the timer also expired.
		if (_threatList.Count > 0 && _threatList[0] != null && _threatList[0]._OrderLevel > 1)
		{
			bCheck = true;
			bCheckSortType = false;
		}

		// Sorting needs two entries. With one entry, an expired timer stays expired until a second
		// entry arrives.
		if (bCheck == true && _threatList.Count >= 2)
		{
			_curCheckTime = _checkTime;
			SortThreatList(bCheckSortType);
		}
	}
	
	public void RemoveTarget(Actor actor)
	{

	}
	
	public void ClearList()
	{
		_threatList.Clear();
	}

	/// <summary>
	/// With check true, the top entry keeps first place unless an in-range rival reaches
	/// _limitRatio of its threat. In that case the top threat is scaled by _downRatio and the whole
	/// list is re-sorted. Example: top 1000 and _limitRatio 0.8; a level-1 rival at 850 is at least
	/// 800, so with _downRatio 0.5 the top drops to 500 before sorting.
	/// </summary>
	protected void SortThreatList( bool check )
	{
		bool bIsTopChange = true;

		if (check == true)
		{
			for (int i = 1; i <= _threatList.Count - 1; ++i)
			{
				if (_threatList[i]._OrderLevel == 1 && _threatList[i]._ThreatPoint > 0 && _threatList[i]._ThreatPoint >= (int)(_threatList[0]._ThreatPoint * _limitRatio))
				{
					_threatList[0]._ThreatPoint = (int)(_threatList[0]._ThreatPoint * _downRatio);
					bIsTopChange = false;
					break;
				}
			}
		}
		else
		{
			bIsTopChange = false;
		}

		ThreatLevelData topTarget = null;
		if (bIsTopChange == true)
		{
			topTarget = _threatList[0];
			_threatList.Remove(_threatList[0]);
		}
		// Entries are ordered by level first, then each level's block is sorted by threat, highest
		// first. List.Sort is not stable, so entries with equal values may swap.
		_threatList.Sort( new SortAscendingOrderLevel() );

		int startIdx = 0;
		int idxLength = 0;
		// GetIdxLength relies on the level sort above, which makes each level one contiguous block
		// starting at its first index.
		for ( int i = 1; i <= _MaxOrderLevel; i++ )
		{
			GetIdxLength( i, ref startIdx, ref idxLength );
			if ( startIdx >= 0 )
				_threatList.Sort( startIdx, idxLength, new SortDescendingThreatPoint() );
		}

		//맨 위에가 탑이 바뀔 수 있도록 영향을 줌.  (바로 사냥하기)
		if (bIsTopChange == true)
		{
			_threatList.Insert(0, topTarget);
		}
	}
	
	class SortDescendingThreatPoint : IComparer< ThreatLevelData >
	{
		public int Compare( ThreatLevelData x, ThreatLevelData y )
		{
			if ( x._ThreatPoint < y._ThreatPoint )
				return 1;
			else if ( x._ThreatPoint > y._ThreatPoint )
				return -1;
			return 0;
		}
	} 
	
	class SortAscendingOrderLevel : IComparer< ThreatLevelData >
	{
		public int Compare( ThreatLevelData x, ThreatLevelData y )
		{
			if ( x._OrderLevel > y._OrderLevel )
				return 1;
			else if ( x._OrderLevel < y._OrderLevel )
				return -1;
			
			return 0;
		}
	} 
	
	/// <summary>
	/// Reports -1 and 0 when no entry has the level.
	/// </summary>
	private void GetIdxLength( int orderLevel, ref int startIdx, ref int count )
	{
		startIdx = -1;
		count = 0;
		for ( int i = 0; i <= _threatList.Count - 1; i++ )
		{
			if ( _threatList[i]._OrderLevel == orderLevel )
			{
				if ( startIdx == -1 )
					startIdx = i;
				
				count++;
			}
		}
	}
	
	public void ShowDatas()
	{
		for ( int i = 0, cnt = _threatList.Count; i < cnt; i++ )
		{
		}
	}
	
	/// <summary>
	/// Reads the first entry as it stands, without ArrangeList, so the result reflects the last
	/// sort.
	/// </summary>
	public int GetThreatPointTopAggro()
	{
		if ( _threatList.Count <= 0 )
			return 0;
		
		return _threatList[0]._ThreatPoint;
	}
	
	/// <summary>
	/// Sorts by threat alone, ignoring levels, and marks the new top as level 1 until the next
	/// Update re-levels it.
	/// </summary>
	public void SortByThreatPoint()
	{
		if ( _threatList.Count <= 0 )
			return ;
		
		_threatList.Sort( new SortDescendingThreatPoint() );
		_threatList[0]._OrderLevel = 1;
	}

	#region RaidAggro
	/// <summary>
	/// Raid targeting state: a 3-second change timer, a 50-in-100 pick chance per candidate, and
	/// the current pick.
	/// </summary>
	private float _checkTargetChangeTime = 3f;
	private float _targetChangeTime = 3f;
	private float _targetRate = 50f;
	private bool _ableChangeTarget = false;
	private ObjectBase _curSelectTarget = null;
	/// <summary>
	/// The timer counts down by frame time on each call, so it advances only while this is called.
	/// Once it expires, or when nothing is picked, the call re-rolls.
	/// </summary>
	public ObjectBase GetTargetByRandom()
	{
		_checkTargetChangeTime -= Time.deltaTime;
		if (_checkTargetChangeTime <= 0f)
			_ableChangeTarget = true;

		if (_ableChangeTarget == true || _curSelectTarget == null)
			RefreshTargetRandom();

		return _curSelectTarget;
    }

	/// <summary>
	/// Sets the pick and restarts the timer, so the forced target holds until the timer runs out
	/// again.
	/// </summary>
	public void ForceSetTarget(ObjectBase forceTarget)
	{
		_checkTargetChangeTime = _targetChangeTime;
		_ableChangeTarget = false;
		_curSelectTarget = forceTarget;
	}

    /// <summary>
    /// An empty list leaves the pick null without resetting the timer, so each later call retries.
    /// A single entry is taken as is, even if dead or out of range.
    /// </summary>
    public void RefreshTargetRandom()
	{
		_curSelectTarget = null;

		int max = _threatList.Count;
		if (max <= 0)
		{
			return;
		}

		_checkTargetChangeTime = _targetChangeTime;
		_ableChangeTarget = false;

		if (max == 1)
		{
			_curSelectTarget = _threatList[0]._Object;
			return;
		}

		// Sorting by distance reorders _threatList itself, so the rank order from SortThreatList
		// is lost until that sort runs again.
		SortTargetListDistance();

        float radius = _owner._NotifySight;
        if (_range != null)
            radius = (float)_range;

		// Walks from nearest to farthest; each living, in-range entry is chosen with a chance of
		// _targetRate out of 100, so nearer targets are favoured. If none is chosen, the farthest
		// valid entry is the fallback.
		ObjectBase lastValid = null;
		for (int i = 0; i < max; ++i)
		{
			ObjectBase obj = _threatList[i]._Object;
			if (obj._IsDie == true || Vector3.Distance(_owner.transform.position, obj.transform.position) > radius + obj._Radius)
				continue;

			lastValid = obj;
			float value = GetRandomValue();
			if (_targetRate >= value)
			{
				_curSelectTarget = _threatList[i]._Object;
				return;
			}
		}

		// If no entry is valid, the farthest entry is used even if it is dead or out of range.
		_curSelectTarget = (lastValid != null) ? lastValid : _threatList[max - 1]._Object;
    }

	/// <summary>
	/// Orders entries by unique code, highest first.
	/// </summary>
	protected void SortTargetListUniqueCode()
	{
		_threatList.Sort(new SortDescendingUniqueCode());
	}

	protected void SortTargetListDistance()
	{
		_threatList.Sort(new SortAscendingDistance(_owner));
	}

	class SortDescendingUniqueCode : IComparer< ThreatLevelData >
	{
		public int Compare( ThreatLevelData x, ThreatLevelData y )
		{
			if ( x._UniqueCode < y._UniqueCode )
				return 1;
			else if ( x._UniqueCode > y._UniqueCode )
				return -1;
			
			return 0;
		}
	}

	class SortAscendingDistance : IComparer< ThreatLevelData >
	{
		private ObjectBase _owner = null;

		public SortAscendingDistance(ObjectBase owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Nearest first. Distances are recomputed on every comparison rather than cached.
		/// </summary>
		public int Compare( ThreatLevelData x, ThreatLevelData y )
		{
			float distanceX = Vector3.Distance(_owner.transform.position, x._Object.transform.position);
			float distanceY = Vector3.Distance(_owner.transform.position, y._Object.transform.position);

			if (distanceX > distanceY )
				return 1;
			else if (distanceX < distanceY )
				return -1;
			
			return 0;
		}
	}

	/// <summary>
	/// Swaps in the private seed, draws a value from 0 to 100 and a new private seed from 10000 to
	/// 59999, then sets the shared seed back to the value it held before.
	/// </summary>
	private float GetRandomValue()
	{
		int randomSeed = Random.seed;
		Random.seed = _checkSeed;

		float value = Random.Range(0f, 100f);
		_checkSeed = Random.Range(10000, 60000);

		Random.seed = randomSeed;

		return value;
	}
	#endregion
}
