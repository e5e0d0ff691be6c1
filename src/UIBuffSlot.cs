/*
 * UIBuffSlot is the prefab component and is reset to unit scale on load. UIBuffSlotBase shows one
 * buff icon in a list item and is filled by one of three InsertItem overloads: a buff by code with
 * an optional duration, a bless record with its own start time and localized time suffixes, or a
 * passive skill with a stack count. Once the child exists, SetBtnState chooses the icon path key
 * from the data table by scene and buff kind. Update counts down timed buffs, writes the village
 * countdown, pulses the icon in the last second, and on expiry asks the current scene's HUD to
 * rebuild its buff slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Plugins.Core;

public class UIBuffSlot : UIContainerRoot
{
	public UIBuffSlot(){}

	public static int GetPrefabPathKey()
	{
		return 351214;
	}

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}

public class UIBuffSlotBase : UILItemChildContainerBase
{
	enum BuffType
	{
		None = 0,
		Passive = 1
	}

	protected UIBuffSlot _uiRoot;

	// Node List
	protected UIButton _btnSlotBg;
	protected SimpleSprite _imgBuff;
	protected SpriteText _txtBuff;

	// BuffTime
	protected float _buffStartTime;
	/// <summary>
	/// Duration in seconds; -1 means untimed, and any value of 0 or more makes the buff timed.
	/// </summary>
	protected float _remainTime = -1;
	protected bool _isTimeBuff;
	protected bool _isVillageBuff;
	private BuffType _buffType;

	public int _BuffCode{ get; protected set; }
	public int _Count;

	/// <summary>
	/// Unit suffixes for the village countdown; only the bless overload fills them.
	/// </summary>
	public bool _isRemainTime;
	public string _dayString = string.Empty;
	public string _hourString = string.Empty;
	public string _minString = string.Empty;
	public string _secString = string.Empty;

	public UIBuffSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position){}

	protected override void DetachChildObject()
	{
		if(_uiRoot == null) _uiRoot = _child.GetComponent<UIBuffSlot>();
		if(_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIBuffSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return  UIBuffSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		UIBuffSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIBuffSlot).ToString()) as UIBuffSlot;
		if(resource == null) return null;
		return resource.gameObject;
	}

	protected override void SetChildObject()
	{
		if(_child == null) return;
		
		_uiRoot = _child.GetComponent<UIBuffSlot>();
		
		// Node Setting
		_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
		_imgBuff = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnSlotBg.transform, "_imgBuff");
		_txtBuff = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtBuff");
		
		ResetBtnState();
	}

	protected override void Initialize()
	{
		// A code of 0 or less leaves the slot cleared.
		if(_BuffCode > 0) SetBtnState();
	}

	public void InsertItem(int buffCode, float remainTime = -1)
	{
		_BuffCode = buffCode;
		_remainTime = remainTime;
		_buffStartTime = Time.realtimeSinceStartup;
		// A duration of exactly 0 still counts as timed.
		_isTimeBuff = _remainTime >= 0 ? true : false;
		_isRemainTime = true;
		_isInit = true;
		EnableChildObject();

		if(_uiLitemRoot != null)
			_uiLitemRoot.RefreshClipedRect();
	}
	
	public void InsertItem(BlessInfo blessInfo, bool isCash)
	{
		if(blessInfo != null)
		{
			_BuffCode = blessInfo._BuffCode;
			// Only fishing rod and fishing XP blesses get the village countdown text.
			_isVillageBuff = blessInfo._BlessType == BlessInfo.BlessType.FishingRod || blessInfo._BlessType == BlessInfo.BlessType.FishingXp;
			_remainTime = blessInfo._RestTime;
			// Update measures the countdown against Time.realtimeSinceStartup, so this start time
			// must be on that same clock.
			_buffStartTime = blessInfo._StartTime;
			_isTimeBuff = _remainTime >= 0 ? true : false;
			_isRemainTime = true;
			_isInit = true;
			EnableChildObject();

			if(_uiLitemRoot != null)
				_uiLitemRoot.RefreshClipedRect();

			_dayString = LocalizationUtil.GetMent(920276001);
			_hourString = LocalizationUtil.GetMent(920276002);
			_minString = LocalizationUtil.GetMent(920276003);
			_secString = LocalizationUtil.GetMent(920276004);
		}
	}

	public void InsertItem(int skillCode, int count)
	{
		_BuffCode = skillCode;
		_buffType = BuffType.Passive;
		_buffStartTime = Time.realtimeSinceStartup;
		_isTimeBuff = false;
		_isRemainTime = false;
		_isInit = true;
		_isVillageBuff = false;
		_Count = count;
		
		EnableChildObject();
		if(_uiLitemRoot != null)
			_uiLitemRoot.RefreshClipedRect();
	}
	
	public void RefreshPassive(int count)
	{
		_Count = count;
		_buffStartTime = Time.realtimeSinceStartup;
		// Restarts the start time and shows the new stack count at once.
		SetBuffText(_Count.ToString());
	}

	void SetBtnState()
	{
		if(_child == null) return;
		_imgBuff.SetColor(new Color(1f, 1f, 1f, 1f));
		// In MyVillage, village buffs use their "village_icon_img_key" icon at 46 by 49. Every
		// other case uses a 42 by 42 icon.
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.MyVillage:
			int villageSmallIconKey;
			if(_isVillageBuff)
			{
				villageSmallIconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "village_icon_img_key");
				
				if(villageSmallIconKey>0)
					_uiRoot.ChangeSimpleSprite(_imgBuff, villageSmallIconKey, 46, 49, false, (bool isSuccess) => {
						if(isSuccess && _uiLitemRoot != null) _uiLitemRoot.RefreshClipedRect();
					}, false);
			}
			else
			{
				int itemIconKey = 0;
				// Codes in category 48 read "buff_small_icon"; all other codes go through
				// FindPathKey.
				if(GameUtil.GetCategory(_BuffCode, 0.0000001f) == 48)
				{
					itemIconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_small_icon");
				}
				else
				{
					itemIconKey = FindPathKey();
				}
				
				if(itemIconKey>0)
					_uiRoot.ChangeSimpleSprite(_imgBuff, itemIconKey, 42, 42, false, (bool isSuccess) => {
						if(isSuccess && _uiLitemRoot != null) _uiLitemRoot.RefreshClipedRect();
					}, false);
			}
			break;
			
		default:
			int itemSmallIconKey = 0;
			if(GameUtil.GetCategory(_BuffCode, 0.0000001f) == 48)
			{
				itemSmallIconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_small_icon");
			}
			else
			{
				itemSmallIconKey = FindPathKey();
			}
			
			// Outside the village, non-passive buffs drop the village flag, so Update stops
			// writing the countdown; passive buffs show their stack count.
			if(_buffType != BuffType.Passive)
				_isVillageBuff = false;
			else
				SetBuffText(_Count.ToString());
			
			if(itemSmallIconKey>0)
				_uiRoot.ChangeSimpleSprite(_imgBuff, itemSmallIconKey, 42, 42, false, (bool isSuccess) => {
					if(isSuccess && _uiLitemRoot != null) _uiLitemRoot.RefreshClipedRect();
				}, false);
			break;			
		}
	}

	public override void Refresh()
	{
		ResetBtnState();
		SetBtnState();
	}

	int FindPathKey()
	{
		int pathKey = 0;

		// Tries buff_img_key, then buff_icon_key, then icon_img_key, and the first column present
		// wins. With none it returns 0, and callers then leave the icon unchanged.
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_BuffCode, "buff_img_key"))
			pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_img_key");
		else if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_BuffCode, "buff_icon_key"))
			pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "buff_icon_key");
		else if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_BuffCode, "icon_img_key"))
			pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_BuffCode, "icon_img_key");

		return pathKey;
	}

	void ResetBtnState()
	{
		if(_child == null) return;
		
		if(_imgBuff != null) _imgBuff.SetColor(new Color(1f, 1f, 1f, 1f));
		_uiRoot.ClearSimpleSprite(_imgBuff);
		
		// A passive slot keeps its count visible after a reset.
		if(_buffType != BuffType.Passive)
			SetBuffText(string.Empty);
		else
			SetBuffText(_Count.ToString());
	}
	
	public override void Update()
	{
		base.Update();

		if(_isTimeBuff)
		{
			// Remaining seconds = duration + start - now; a 90 s buff started at 100 s has 60 s
			// left at 130 s.
			float remainTime = _remainTime + _buffStartTime - Time.realtimeSinceStartup;
			if(_isVillageBuff)
			{
				if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
				{
					// Shows the largest unit that is at least 1: 90000 s gives 1.04 days, 5400 s
					// gives 1.5 hours.
					float day = remainTime / 24 / 3600;
					if(day >= 1f)
					{
						SetRemainTime(day, _dayString);
					}
					else
					{
						float hour = remainTime / 3600;
						if(hour >= 1f)
						{
							SetRemainTime(hour, _hourString);
						}
						else
						{
							float min = remainTime / 60;
							if(min >= 1f)
							{
								SetRemainTime(min, _minString);
							}
							else
							{
								// Under a minute, remainTime % 60 equals remainTime; a negative
								// value blanks the text.
								float sec = remainTime % 60;
								if(sec >= 0f)
									SetRemainTime(sec, _secString);
								else
									SetBuffText(string.Empty);
							}
						}
					}
				}
				else
				{
					// Leaving the village blanks the text and clears the village flag, so the
					// countdown does not come back without a new InsertItem.
					SetBuffText(string.Empty);
					_isVillageBuff = false;
				}
			}
			
			// With a second or more left, any running pulse is stopped and the branch below
			// restores full alpha. Under one second, a looping 0.4 s fade toward alpha 0.3 starts
			// once and is kept in _uiRoot._hotweenList.
			if(remainTime >= 1f)
			{
				if(Holoville.HOTween.HOTween.IsTweening(_imgBuff))
					Holoville.HOTween.HOTween.Kill(_imgBuff);
			}

			if(!Holoville.HOTween.HOTween.IsTweening(_imgBuff))
			{
				_imgBuff.SetColor(new Color(1f, 1f, 1f, 1f));
				
				if(remainTime < 1f)
				{
					Holoville.HOTween.Tweener tw = Holoville.HOTween.HOTween.To(_imgBuff, 0.4f, new Holoville.HOTween.TweenParms()
						.Prop ("Color", new PlugColor(new Color(1f, 1f, 1f, 0.3f))).Ease(Holoville.HOTween.EaseType.Linear)
						.Loops(-1, Holoville.HOTween.LoopType.Restart));
					_uiRoot._hotweenList.Add(tw);
				}
			}
			
			// Clearing both flags makes expiry handling run once. Only the listed scenes refresh a
			// HUD; any other scene gets no refresh.
			if(remainTime < 0f)
			{
				_isRemainTime = false;
				_isTimeBuff = false;
				switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
				{
				case SceneType.MyVillage:
				case SceneType.Field:
				case SceneType.ModeInfinity:
				case SceneType.ModeBossRelay:
				case SceneType.BossRaid:
					UIPlayerStateBar.CallRefreshBuffSlot();
					break;
				case SceneType.PvpField:
					UIModePVPHUD.CallRefreshBuffSlot();
					break;
				}
			}
		}
	}

	public void SetRemainTime(float remainTime, string addString)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Convert.ToInt32 rounds to the nearest integer and sends halves to even, so 1.5 hours
		// shows "2" and 2.5 hours also shows "2".
		sb.Append(System.Convert.ToInt32(remainTime)); 
		sb.Append(addString);
		SetBuffText(sb.ToString());
		sb.Length = 0;
	}

	public void SetBuffText(string text)
	{
		// Text is dropped until the child's nodes have been found.
		if(_txtBuff != null)
			_txtBuff.Text = text;
	}
}
