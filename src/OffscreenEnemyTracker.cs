/*
 * Keeps a list of monster actors with one UI marker each, refreshes the markers every LateUpdate
 * and shows at most the three nearest. Create adds the component on a new child object. Setup must
 * run next, because _targets stays null until then and UpdateMarkers does nothing without it.
 * Every eleven passes the list is re-sorted by distance from the tracker's position, which decides
 * which markers may show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OffscreenEnemyTracker : MonoBehaviour
{

	//最大表示数
	const int		_MaxMarkerCount = 3;
	protected List<MonsterRootBase>									_targets;
	protected Dictionary<MonsterRootBase, UIOffscreenEnemyMarker>	_markers;
	protected bool													_isVisible;

	/// <summary>
	/// Counts UpdateMarkers passes that run while visible and with targets. Past 10 it forces every
	/// marker to refresh, re-sorts and restarts at 1, so a sort happens every 11 passes.
	/// </summary>
	protected int													_lastUpdateFrameCount;
	/// <summary>
	/// Sorts nearest first because positive differences return 1; with the check i &lt; 3 in
	/// UpdateMarkers, the three nearest targets are marked.
	/// </summary>
	class EnemyDistanceSortComparer : IComparer<MonsterRootBase>
	{
		/// <summary>
		/// Static, so every comparer instance measures from the last position that UpdateMarkers
		/// stored.
		/// </summary>
		public static Vector3 _Target;
		public int Compare(MonsterRootBase x, MonsterRootBase y)
		{
			float distance = (x.transform.position - _Target).sqrMagnitude - (y.transform.position - _Target).sqrMagnitude;
			if(distance > 0) {
				return 1;
			} else if(distance < 0) {
				return -1;
			} else {
				return 0;
			}
		}
	}

	public static OffscreenEnemyTracker Create(Transform parent)
	{

		GameObject parentObj = new GameObject("offscreenEnemyTracker");
		
		if(parentObj != null) {
			parentObj.transform.parent = parent;
			parentObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			parentObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			
			OffscreenEnemyTracker tracker = parentObj.AddComponent<OffscreenEnemyTracker>();
						
			return tracker;
		} else {
			return null;
		}
	}

	void LateUpdate()
	{
		UpdateMarkers();
	}

	public void Setup()
	{

		_targets = new List<MonsterRootBase>();
		_markers = new Dictionary<MonsterRootBase, UIOffscreenEnemyMarker>();
		_isVisible = true;
		_lastUpdateFrameCount = 0;

		//targetsの設定
		List<Actor> actors = ObjectManager.Instance.GetActorsList();
		// Adds only actors that are MonsterRootBase and whose exist type carries the monster mark.
		if(actors != null && actors.Count > 0) {
			for(int i = 0, count = actors.Count; i < count; i++) {
				if (actors[i] is MonsterRootBase) {
					Actor actor = actors[i];
					if (actor != null && GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ActorExistType.Monster)) {
						AddTarget(actors[i] as MonsterRootBase);
					}
				}
			}
		}
		_targets.Sort(new EnemyDistanceSortComparer());

		UpdateMarkers(true);
	}

	private void UpdateMarkers(bool isForced = false)
	{
		if(_isVisible && _targets != null && _targets.Count > 0) {
			// Walks backwards so RemoveAt does not shift targets not yet visited.
			for(int i = _targets.Count - 1; i > -1; i--) {
				if(_targets[i] == null) {
					RemoveMarker(_targets[i]);
					_targets.RemoveAt(i);
				} else {
					UIOffscreenEnemyMarker marker = _markers.ContainsKey(_targets[i]) ? _markers[_targets[i]] : null;
					if(marker != null) {
						if(isForced || _lastUpdateFrameCount > 10 || marker.CheckUpdate()) {
							marker.UpdatePosition();
							// The three-marker limit applies only to markers that already report
							// visible.
							if(marker.IsVisible()) {
								marker.SetVisible(i < _MaxMarkerCount);
							}
						}
					}
				}
			}
			if(_lastUpdateFrameCount > 10) {
				_lastUpdateFrameCount = 0;
				EnemyDistanceSortComparer._Target = transform.position;
				_targets.Sort(new EnemyDistanceSortComparer());
			}
			_lastUpdateFrameCount++;
		}
	}

	/// <summary>
	/// Destroys every marker, then this component.
	/// </summary>
	public void Destroy()
	{
		IEnumerator e = _markers.Values.GetEnumerator();
		while(e.MoveNext()) {
			(e.Current as UIOffscreenEnemyMarker).Destroy();
		}
		ResourceManager.Instance.DestroyObject(this, 0f);
	}

	public void SetVisible(bool isVisible)
	{
		if(_isVisible != isVisible) {
			_isVisible = isVisible;
			IEnumerator e = _markers.Values.GetEnumerator();
			while(e.MoveNext()) {
				(e.Current as UIOffscreenEnemyMarker).SetVisible(_isVisible);
			}
		}
	}

	public bool IsTargetExist(MonsterRootBase monsterBase)
	{
		if(_targets != null) {
			return _targets.Contains(monsterBase);
		}

		return false;
	}

	public void RemoveTarget(MonsterRootBase monsterBase)
	{
		if(_targets != null) {
			RemoveMarker(monsterBase);
			_targets.Remove(monsterBase);
		}
	}

	/// <summary>
	/// A new target is appended unsorted, so it competes for the three visible markers only after
	/// the next periodic sort.
	/// </summary>
	public void AddTarget(MonsterRootBase monsterBase)
	{
		if(_targets != null) {
			if(!_targets.Contains(monsterBase)) {
				_targets.Add(monsterBase);
			}
			AddMarker(monsterBase);
		}
	}

	public void RemoveMarker(MonsterRootBase monsterBase)
	{
		if(_markers != null && _markers.ContainsKey(monsterBase)) {
			_markers[monsterBase].Destroy();
			_markers.Remove(monsterBase);
		}
	}

	public void AddMarker(MonsterRootBase monsterBase)
	{

		if(_markers != null && !_markers.ContainsKey(monsterBase)) {
			_markers.Add(monsterBase, UIOffscreenEnemyMarker.Create(monsterBase, this.transform));
		}
	}
}
