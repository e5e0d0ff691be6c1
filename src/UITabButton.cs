/*
 * Tab bar over a list of toggle buttons. Init hooks a CmdSelectTab into each button and lays the
 * buttons out with the configured gaps. A tap on a tab goes through OnChangeTab to ChangeTab,
 * which marks the selected tab and shows its child objects while hiding those of the other
 * unlocked tabs. Locked tabs are hidden and cannot be selected. Resize rebuilds the buttons from a
 * copy of the first one, and an optional command and input delegate are notified after a
 * successful change.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITabButton : MonoBehaviour {
	enum eBUTTONSTATE {  
		ENABLE  = 0 , 
		DISABLE = 1
	}
	#region UI

	[SerializeField] private List<UIStateToggleBtn> _listTab = null;
	[SerializeField] private int _tabBtnGapX = 0;
	[SerializeField] private int _tabBtnGapY = 0;
	private List< bool > _listLock;

	private CommandPattern		_cmdChangeTab;
	private EZInputDelegate		_delChangeTab;

	private int _curTab;

	#endregion

	void Awake() {
		Init();
	}

	public void Init() {
		if (_listTab == null)
			return;

		_listLock = new List<bool>();

		for (int i = 0; i < _listTab.Count; ++i ) {
			if( _listTab[i] == null )
				continue;

			CmdSelectTab commander = new CmdSelectTab(this, i);
			_listTab[i].AddInputDelegate( new EZInputDelegate(commander.execute));
			// Lock flags are added only for non-null tabs, so _listLock indices match _listTab
			// only while every entry is set.
			_listLock.Add( false );
		}

		ArrangePosition();
	}

	// UI 간격 배치 
	private void ArrangePosition() {
		if (_listTab == null || _listTab.Count <= 0) {
			return;
		}

		if (_tabBtnGapX <= 0 && _tabBtnGapY <= 0) {
			return;
		}

		float width = _listTab[0].width;
		float height = _listTab[0].height;
		float x = this.transform.localPosition.x;
		float y = this.transform.localPosition.y;

		// Example: with the bar at x 0, three tabs 100 wide and a gap of 10, the first tab starts
		// at -150, the next at -40 and the last at 70. Both axes step at once when both gaps are
		// positive.
		if (_tabBtnGapX > 0) 
			x = (x - width * _listTab.Count) * 0.5f;
		
		if (_tabBtnGapY > 0) 
			y = (y - height * _listTab.Count) * 0.5f;


		for (int i = 0; i < _listTab.Count; ++i) {
			_listTab[i].transform.localPosition = new Vector3(x, y, -10);
			if (_tabBtnGapX > 0)
				x += width + _tabBtnGapX;
			if( _tabBtnGapY > 0 )
				y += height + _tabBtnGapY;
			
		}
	}

	public void Resize(int cnt) {
		if (_listTab == null || _listTab.Count <= 0) {
			return;
		}
		if( cnt <= 0 ) {
			Component[] listCom = this.gameObject.GetComponentsInChildren< UIStateToggleBtn >();
			for( int i = 0; i < listCom.Length; ++ i ) {
				GameObject.Destroy( listCom[i].gameObject );
			}

			return;
		}

		// The first tab is copied into a temporary template because every existing button, the
		// first included, is destroyed before the new ones are made.
		GameObject origin = new GameObject();
		UIStateToggleBtn org = origin.AddComponent< UIStateToggleBtn >();
		org.Copy( _listTab[0] );
		Component[] listComp = this.gameObject.GetComponentsInChildren< UIStateToggleBtn >();
		for( int i = 0; i < listComp.Length; ++ i ) {
			GameObject.Destroy( listComp[i].gameObject );
		}
		_listTab.Clear();
		for (int i = 0; i < cnt; ++i ) {
			GameObject newObj = new GameObject();
			UIStateToggleBtn newTab = newObj.AddComponent< UIStateToggleBtn >();
			newTab.Copy( org );
			newTab.gameObject.layer = LayerMask.NameToLayer("UICONCOM");
			newTab.name = "_clone" + i;
			newTab.transform.parent = this.transform;
			newTab.transform.localScale = new Vector3(1,1,1);
			_listTab.Add( newTab );
		}
		GameObject.Destroy( org );
		GameObject.Destroy( origin );

		// Init gives the new buttons their tap handlers and positions.
		Init();
	}

	void Start() {
		// Selects _curTab at startup with a simulated press. OnChangeTab does not check the event
		// type, so the press gets through even though CmdSelectTab forwards only taps.
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		OnChangeTab( ref ptr, _curTab );
	}

	public int GetTabCount() {
		if (_listTab == null) {
			return 0;
		}
		return _listTab.Count;
	}

	public UIStateToggleBtn GetTabBtn(int idx) {
		if (_listTab == null) {
			return null;
		}

		if (idx < 0 || idx >= _listTab.Count) {
			return null;
		}

		return _listTab[idx];
	}

	/// <param name="start">시작 index부터 end개의 ui를 lock시킨다.</parm>
	public void InputLock(int start) {
		InputLock( start, _listLock.Count - start );
	}
	/// <summary>
	/// The second argument is a count, not an index. With four tabs, InputLock(1, 2) locks and
	/// hides tabs 1 and 2, and unlocks and shows tabs 0 and 3.
	/// </summary>
	public void InputLock(int start, int end) {
		for( int i = 0; i < _listLock.Count; ++ i ) {
			if( i >= start && i < start + end ) {
				_listLock[i] = true;
			}
			else {
				_listLock[i] = false;
			}
			_listTab[ i ].controlIsEnabled	= !_listLock[ i ];
			_listTab[ i ].gameObject.SetActive( !_listLock[ i ] );
		}
	}

	/// <summary>
	/// Unlike InputLock, only this tab changes, and the others keep their lock state.
	/// </summary>
	public void InputLockIndex(int idx) {
		if( idx < 0 || idx >= _listLock.Count )
			return;

		_listLock[ idx ]	= true;
		_listTab[ idx ].controlIsEnabled	= !_listLock[ idx ];
		_listTab [idx].gameObject.SetActive( !_listLock[ idx ] );
	}

	public int GetSelectTab() {
		return _curTab;
	}


	#region -command & eventdelegate-

	public void SetCmdChangeTab(CommandPattern cmd) { _cmdChangeTab = cmd; } 
	public void SetCmdChangeTab(EZInputDelegate del) { _delChangeTab = del; }
	public void Clear() { _listTab.Clear(); }

	public void OnChangeTab(ref POINTER_INFO ptr, int idx) {
		bool ret = ChangeTab( idx );
		if( ret && _delChangeTab != null )
			_delChangeTab( ref ptr );
	}

	/// <param name="idx">인덱스 처음 시작은 0</parm>
	public bool ChangeTab(int idx) {
		if( idx < 0 || idx >= _listTab.Count )
			return false;

		if( _listLock[ idx ] )
			return false;

		_curTab	= idx;

		int cnt  = _listTab.Count;
		int count = 0;
		bool state = false;
		for( int i = 0; i < cnt; ++ i ) {
			if( idx == i )
				state	= true;
			else
				state	= false;

			// Locked tabs are skipped and keep the hidden, disabled state that InputLock gave
			// them.
			if( _listLock[ i ] )
				continue;


			// The selected tab is made unclickable, set to state 0 and shows its children. Every
			// other unlocked tab is made clickable, set to state 1 and hides its children.
			_listTab[ i ].controlIsEnabled	= !state;
			_listTab[ i ].SetState( state ? (int)eBUTTONSTATE.ENABLE : (int)eBUTTONSTATE.DISABLE );

			count = _listTab[ i ].transform.childCount;
			Transform childObject = null;
			for( int j = 0; j < count; ++ j ) {
				childObject = _listTab[ i ].transform.GetChild( j );
				if( childObject == null )
					continue;

				childObject.gameObject.SetActive(state);
			}
		}

		if( _cmdChangeTab != null )
			_cmdChangeTab.execute();

		return true;
	}

	#region command

	public class CmdSelectTab {	
		private UITabButton _wnd;
		int					_idx;
		public CmdSelectTab(UITabButton wnd, int idx) { _wnd = wnd; _idx = idx; }
		public void execute(ref POINTER_INFO ptr) {
			// Only taps select a tab, and other pointers are detargeted before the tab change is
			// forwarded.
			if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
				return;

			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			if (_wnd == null)
				return;

			_wnd.OnChangeTab( ref ptr, _idx );
		}
	}

	#endregion

	#endregion

}
