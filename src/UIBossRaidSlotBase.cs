/*
 * Drives one row of a boss-raid ranking list. It takes a pooled UIBossRaidSlot prefab as its
 * child, finds the named child controls once in SetChildObject, and fills them from the
 * RaidRankerInfo that InsertItem stores. InsertItem saves the ranker, flags the slot as
 * initialised and enables the child, and Initialize then renders the row through SetBtnState. When
 * the child is detached, its UIBossRaidSlot goes back to the PrefabPoolManager pool under the
 * type's name. Tapping the info button records the ranker in OtherPlayerManager and requests that
 * character's player list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBossRaidSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Component on the current child; DetachChildObject reads it from the child if it was never
	/// set, so the instance can still be pooled.
	/// </summary>
	protected UIBossRaidSlot _uiRoot;

	// Node List
	protected UIButton _btnSlotBg;
	protected BTButton _btnBg;
	protected UIButton _btnInfo;
	protected SpriteText _txtInfo;
	protected PackedSprite _imgRank;
	protected SimpleSprite _imgThumbnail;
	protected PackedSprite _imgVip;
	protected SpriteText _txtVip;
	protected SpriteText _txtName;
	protected SpriteText _txtRank;
	protected BTButton _btnDamage;
	protected SpriteText _txtDamage;
	protected SpriteText _txtDamageValue;

	/// <summary>
	/// The ranker this row shows; SetBtnState dereferences it without a null check past the
	/// thumbnail branch, so InsertItem must set it before the row renders.
	/// </summary>
	public RaidRankerInfo _curRankInfo;

	public UIBossRaidSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position){}

	protected override void DetachChildObject()
	{
		if(_uiRoot == null) _uiRoot = _child.GetComponent<UIBossRaidSlot>();
		if(_uiRoot != null)
		{
			// The pool key is the type-name string; GetChildResource takes instances back out with
			// the same key, so the two must stay identical.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIBossRaidSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return  UIBossRaidSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		// Reuses an instance that DetachChildObject stored under the same key; anything missing or
		// of another type yields null.
		UIBossRaidSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIBossRaidSlot).ToString()) as UIBossRaidSlot;
		if(resource == null) return null;
		return resource.gameObject;
	}

	protected override void SetChildObject()
	{
		if(_child == null) return;
		
		_uiRoot = _child.GetComponent<UIBossRaidSlot>();
		
		// Node Setting
		_btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
		// Each lookup searches under the node found just before it, so the prefab hierarchy must
		// match these names and nesting or the next lookup dereferences null.
		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(_btnSlotBg.transform, "_btnBg");
		_btnInfo = UIContainerRoot.FindChildComponent<UIButton>(_btnBg.transform, "_btnInfo");
		_btnInfo.SetInputDelegate(OnClickInfo);
		_txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
		_imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRank");
		_imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgThumbnail");
		_imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVip");
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
		_txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtRank");
		_btnDamage = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnDamage");
		_txtDamage = UIContainerRoot.FindChildComponent<SpriteText>(_btnDamage.transform, "_txtDamage");
		_txtDamageValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtDamage.transform, "_txtDamageValue");
		// Clears the rank badge and thumbnail left from an earlier use of the pooled prefab,
		// before any ranker data is applied.
		ResetBtnState();
	}

	protected override void Initialize()
	{
		// Rows with no ranker keep the cleared state from SetChildObject.
		if(_curRankInfo != null) SetBtnState();
	}

	public void InsertItem(RaidRankerInfo rankInfo)
	{
		_curRankInfo = rankInfo;
		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	void SetBtnState()
	{
		if(_child == null) return;

		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// playerInfo
		if(_curRankInfo != null && _curRankInfo._ClassCode > 0) 
		{
			// A class code of 0 or less has no class to look up, so the thumbnail is cleared
			// instead; otherwise the class's "thumbnail_key" column gives the image path key.
			int thumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curRankInfo._ClassCode, "thumbnail_key");
			ChangeThumbnail(thumbnailKey);
		}
		else
		{
			_uiRoot.ClearSimpleSprite(_imgThumbnail);
		}
		_txtName.Text = _curRankInfo._Name;
		_txtInfo.Text = LocalizationUtil.GetMent(920234005);//info버튼
		sb.Append(_curRankInfo._Score); sb.Append(LocalizationUtil.GetMent(920234007));//20명
		sb.Length = 0;
		_txtDamage.Text = LocalizationUtil.GetMent(920278008);//피해량
		// "N0" adds group separators and drops decimals, so 1234567 becomes "1,234,567" (culture
		// dependent), followed by the score unit.
		sb.Append(_curRankInfo._Score.ToString("N0")); sb.Append(_curRankInfo._ScoreUnit);//60,000,000,000점
		_txtDamageValue.Text = sb.ToString();
		sb.Length = 0;

		// Ranks 1 to 5 show the animated badge, whose animation name is the rank number (rank 3
		// plays "3"). Any other rank, including 0 or a negative rank, hides the badge and shows
		// the number plus a localized suffix in the text label.
		switch(_curRankInfo._Rank)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			_imgRank.gameObject.SetActive(true);
			_imgRank.PlayAnim(_curRankInfo._Rank.ToString());
			_txtRank.gameObject.SetActive(false);
			break;
		default:
			_imgRank.gameObject.SetActive(false);
			_txtRank.gameObject.SetActive(true);
			sb.Append(_curRankInfo._Rank); sb.Append(LocalizationUtil.GetMent(920234006));//13등
			_txtRank.Text = sb.ToString();
			sb.Length = 0;
			break;
		}
		// Disables the info button on the local user's own row, matched by user sequence.
		_btnInfo.controlIsEnabled = !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._UserSeq);
		_txtVip.Text = _curRankInfo._Vip.ToString();

		// Re-clips the list item after the text and visibility changes.
		_uiLitemRoot.RefreshClipedRect();
	}

	public void ChangeThumbnail(int pathKey)
	{
		if(pathKey > 0)
		{
			// Loads the thumbnail at 70 by 70 and re-clips only if the load succeeds; a path key
			// of 0 or less leaves the current sprite as it is.
			_uiRoot.ChangeSimpleSprite(_imgThumbnail, pathKey, 70, 70, false, (bool isSuccess) => { 
				
				if(isSuccess) _uiLitemRoot.RefreshClipedRect();  
				
			}, false);
		}
	}

	public void ResetBtnState()
	{
		if(_child == null) return;

		_imgRank.gameObject.SetActive(false);
		_uiRoot.ClearSimpleSprite(_imgThumbnail);
	}

	protected void OnClickInfo(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events on the button are ignored.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// The ranker's identity is stored in OtherPlayerManager before the player-list request
			// for the character is sent.
			SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(_curRankInfo._UserSeq, _curRankInfo._CharSeq, _curRankInfo._ClassCode, _curRankInfo._Name));
			ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curRankInfo._CharSeq);
		}
	}
}
