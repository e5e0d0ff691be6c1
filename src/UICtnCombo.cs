/*
 * Shows a shaking combo counter built from per-digit sprites and keeps one shared instance in
 * `_Container`. `Show` looks for an instance in order: the cached one, then one still registered
 * with `UIControlManager`, then a new one. It then calls `Reset`, which sets the life time, hides
 * every digit and lays out the new count. `SetChild` finds the shell, lifts it, records its rest
 * position and loads four digit sprites once. Each frame `Update` runs down the life time and
 * steps through Shake, then Wait, then Disappear; Disappear only hides the container, so the next
 * `Show` can reuse it.
 */
using System.Collections.Generic;
using UnityEngine;
using UICommon;

public class UICtnCombo : UIContainerBase
{
	/// <summary>
	/// Full display time. It is read from `GameDefines` the first time `ReSetLifeTime` runs while
	/// this is still zero, and kept after that.
	/// </summary>
	private float _lifeTime;
	private GameObject _comboShell;
	private ComboUI.ComboUIState _state;
	/// <summary>
	/// With a 0.3 s shake and a 0.03 s tick, the shell moves to about ten offset positions before
	/// it settles.
	/// </summary>
	private float _totalShakeTime = 0.3f;
	private float _curShakeTime = 0f;
	private float _shakeTickTime = 0.03f;
	private float _curShakeTickTime = 0f;
	private float _shakeGap = 3f;
	private int _curIndex = 0;
	/// <summary>
	/// Four diagonal unit directions, used in this order. Each is scaled by `_shakeGap`, so index 0
	/// gives (+3, +3).
	/// </summary>
	private Vector2[] _positions = new Vector2[4];
	/// <summary>
	/// Rest position of the shell after the 120-unit lift. Shake offsets are added to it, and the
	/// shell goes back to it when the shake ends.
	/// </summary>
	private Vector3 _oriLocalPos = new Vector3(0f, 0f, 0f);
	protected PackedSprite _packShellBg;
	protected float _curLifeTime = 3f;
	/// <summary>
	/// Holds one digit sprite per place value. The keys are 0 to 3 cast to `PositionalNumber`,
	/// created once in `SetChild`.
	/// </summary>
	Dictionary<ComboUI.PositionalNumber, PackedSprite> _positionalNumbers;

	public static UICtnCombo _Container { get; protected set; }

	public static new string GetDefaultName()
	{
		return "UICtnCombo";
	}

	/// <summary>
	/// If `caching` is true, the life time is only 0.01 s, so the counter is set up and disappears
	/// on the next frame.
	/// </summary>
	public static UICtnCombo Show(int count, bool caching = false)
	{
		UICtnCombo cContainer = null;
		
		// 이미 로드 되어 있는 경우.		
		cContainer = _Container;
		
		// The static reference is null, but the manager still holds the container, so it is
		// fetched rather than created again.
		if(cContainer == null && UIControlManager.Instance.IsExistUIContainer(GetDefaultName()) == true){
			//현재 window object 가 teardown 된 상태이므로 다시 만들기
			cContainer = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UICtnCombo;
		}
		if(cContainer == null){
			cContainer = UICtnCombo.Create();
		}

		cContainer.Reset(count, caching);
		
		if(_Container == null){
			_Container = cContainer;
		}
		
		return cContainer;
	}

	public static UICtnCombo Create()
	{
		// Returns null when a container with this name already exists. `Show` only gets here after
		// both lookups have failed.
		if(!UIControlManager.Instance.IsExistUIContainer(GetDefaultName())){
			UICtnCombo container = UICtnCombo.Create<UICtnCombo>(GetDefaultName(), 351082);
	        
			return container;
		}
		return null;
	}

	protected override void SetActivatedInputBack()
	{		
		_IsActivatedInputBack = false;
	}

	public void HideUI()
    {
		_curLifeTime = 0.0f;
		IsVisible = false;
    }

	protected override void SetChild()
	{	
		Transform Backtrans = gameObject.transform.FindChild("UICtnComboShell");
		if(Backtrans == null){
			return;
		}
		
		_comboShell = Backtrans.gameObject;
		
		Transform packBg = _comboShell.transform.FindChild("UIPackedSpriteComboBg");

		// The lift comes before `_oriLocalPos` is recorded, so the shake centres on the lifted
		// position.
		_comboShell.transform.localPosition += new Vector3(0f, 120f, 0f);

		if(packBg != null) {			
			_packShellBg = packBg.gameObject.GetComponent<PackedSprite>();
		}

		_oriLocalPos = _comboShell.transform.localPosition;

		_positions[0] = new Vector2(1f, 1f);
		_positions[1] = new Vector2(-1f, -1f);
		_positions[2] = new Vector2(1f, -1f);
		_positions[3] = new Vector2(-1f, 1f);

		// This guard loads the four digit sprites only on the first `SetChild`.
		if (_positionalNumbers == null) {
			_positionalNumbers = new Dictionary<ComboUI.PositionalNumber, PackedSprite>();
			
			for(int i = 0 ; i < 4 ; ++i) {
				GameObject iconGameObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351202, null, true) as GameObject;				
				PackedSprite packNumber = iconGameObject.GetComponent<PackedSprite>();
				if(packNumber != null) {
					packNumber.transform.parent = _comboShell.transform;
					packNumber.transform.localRotation = Quaternion.identity;
					packNumber.transform.localScale = Vector3.one;
					_positionalNumbers.Add((ComboUI.PositionalNumber)i, packNumber);
				}
			}
		}
	}
	
	void ReSetLifeTime(bool caching)
	{
		// Zero means the configured life time has not been loaded yet.
		if(_lifeTime == 0.0f){
			_lifeTime = GameDefines.Instance.comboLifeTime;
		}
		
		if(caching){
			_curLifeTime = 0.01f;
		}else{
			_curLifeTime = _lifeTime;
		}
	}

	void Setup(int count)
	{
		IsVisible = true;

		SetComboCount(count);
		_curShakeTickTime = _shakeTickTime;

		_state = ComboUI.ComboUIState.Shake;
	}

	void SetComboCount(int count)
	{
		// Only the last four digits are kept, so 12345 is shown as 2345.
		if(count >= 10000) {
			int offset = count / 10000;
			count = count - (10000 * offset);
		}

		// For example, 1234 gives digits 1, 2, 3, 4 at x = -66, -22, +22, +66. That is 44 units
		// apart and centred on zero.
		if(count >= 1000) {
			int thous = count / 1000;
			int huns = (count - (thous * 1000)) / 100;
			int tens = (count - (thous * 1000) - (huns * 100)) / 10;
			int ones = count - (thous * 1000) - (huns * 100) - (tens * 10);
			
			SetComboCount(Vector3.left * 66f, thous, ComboUI.PositionalNumber.Thousand);
			SetComboCount(Vector3.left * 22f, huns, ComboUI.PositionalNumber.Hundred);
			SetComboCount(Vector3.right * 22f, tens, ComboUI.PositionalNumber.Ten);
			SetComboCount(Vector3.right * 66f, ones, ComboUI.PositionalNumber.One);
		}
		else if(count >= 100) {
			int huns = count / 100;
			int tens = (count - (huns * 100)) / 10;
			int ones = count - (huns * 100) - (tens * 10);
			
			SetComboCount(Vector3.left * 44f, huns, ComboUI.PositionalNumber.Hundred);
			SetComboCount(Vector3.zero, tens, ComboUI.PositionalNumber.Ten);
			SetComboCount(Vector3.right * 44f, ones, ComboUI.PositionalNumber.One);
		}
		else if(count >= 10) {
			int tens = count / 10;
			int ones = count - (tens * 10);
			
			SetComboCount(Vector3.left * 22f, tens, ComboUI.PositionalNumber.Ten);
			SetComboCount(Vector3.right * 22f, ones, ComboUI.PositionalNumber.One);
		}
		else {
			SetComboCount(Vector3.zero, count, ComboUI.PositionalNumber.One);
		}
	}
	
	protected void Reset(int count, bool caching)
	{
		IsVisible = true;
		
		_state = ComboUI.ComboUIState.Shake;
		
		ReSetLifeTime(caching);
		
		_totalShakeTime = 0.3f;
		_curShakeTime = 0f;
		// A zero tick lets the first shake step fire on the very next `Update`.
		_curShakeTickTime = 0f;

		// Every digit is hidden first, so going from 1234 to 7 leaves only the ones sprite active.
		Dictionary<ComboUI.PositionalNumber, PackedSprite>.Enumerator enumerator = _positionalNumbers.GetEnumerator();
		while(enumerator.MoveNext()) {
			enumerator.Current.Value.gameObject.SetActive(false);
		}

		SetComboCount(count);
	}

	protected virtual void Update()
	{
		// The life time is checked before dispatching, so expiry switches to Disappear within the
		// same frame.
		_curLifeTime -= Time.deltaTime;

		if (_curLifeTime <= 0f) {
			_state = ComboUI.ComboUIState.Disappear;
		}
		
		if(_state == ComboUI.ComboUIState.Shake) {
			UpdateShake();
		}
		else if(_state == ComboUI.ComboUIState.Wait) {
			UpdateWait();
		}
		else if(_state == ComboUI.ComboUIState.Disappear) {
			UpdateDisappear();
		}

	}

	public void RemoveSelf()
	{
		UIControlManager.Instance.DestroyUIContainer(_name, null);
	}

	void UpdateShake()
	{
		_curShakeTime += Time.deltaTime;
		_curShakeTickTime -= Time.deltaTime;
		
		if (_curShakeTickTime <= 0f) {
			float byX = _shakeGap * (_positions[_curIndex].x);
			float byY = _shakeGap * (_positions[_curIndex].y);
			
			_comboShell.transform.localPosition = new Vector3(_oriLocalPos.x + byX, _oriLocalPos.y + byY, _oriLocalPos.z);
			_curShakeTickTime = _shakeTickTime;
			_curIndex++;
			// Wraps the direction index from 3 back to 0.
			if (_curIndex > _positions.Length - 1) {
					_curIndex = 0;
			}
		}
		
		// Once 0.3 s has passed, the shell goes back exactly to its rest position, whatever offset
		// it last had.
		if (_curShakeTime >= _totalShakeTime) {
			_comboShell.transform.localPosition = _oriLocalPos;
			_state = ComboUI.ComboUIState.Wait;
		}
	}

	void UpdateWait()
	{
		if (_curLifeTime <= 0f) {
			_state = ComboUI.ComboUIState.Disappear;
		}
	}
	
	/// <summary>
	/// The container is only hidden, not destroyed.
	/// </summary>
	void UpdateDisappear()
	{
		IsVisible = false;
	}

	void SetComboCount(Vector3 pos, int count, ComboUI.PositionalNumber positionalNumber)
	{
		_positionalNumbers[positionalNumber].gameObject.SetActive(true);
		// Each digit sits 20 units toward the camera and 22 up, plus its horizontal slot.
		// `PlayAnim(count)` selects the sprite animation by the digit's index.
		_positionalNumbers[positionalNumber].transform.localPosition = (Vector3.back * 20f) + (Vector3.up * 22f) + pos;
		_positionalNumbers[positionalNumber].PlayAnim(count);
	}

	void SetChildAlpha(GameObject parent, float alpha)
	{
		int n = parent.transform.childCount;
		for (int i = 0; i < n; i++) {

			if(parent.transform.GetChild(i) != null){
				PackedSprite sprite = parent.transform.GetChild(i).GetComponent<PackedSprite>();
				
				if(sprite != null) {
				}
			}
		}
	}
}
