/*
 * Drives one ranking row of the asynchronous PvP list. The row's prefab comes from the
 * PrefabPoolManager pool keyed by UIAsyncPvpRankSlot's type name and goes back to it on detach.
 * SetChildObject caches the widgets and clears them. InsertItem stores an AsyncPvpInfo and enables
 * the row, and Initialize then fills it through SetBtnState. The info button opens the listed
 * player's details through OtherPlayerManager and a protocol request.
 */
using UnityEngine;
using static UIContainerRoot;
using System.Text;

public class UIAsyncPvpRankSlotBase : UILItemChildContainerBase 
{
	protected UIAsyncPvpRankSlot	_uiRoot;	
	
	protected UIButton				_btnSlotBg;	
	protected BTButton				_btnBg;	
	protected UIButton				_btnInfo;	

	protected SpriteText			_txtInfo;	
	protected PackedSprite			_imgRank;	
	protected SimpleSprite			_imgThumbnail;		
	protected SimpleSprite			_imgBattleGrade;	

	protected PackedSprite			_imgVip;	
	protected SpriteText			_txtVip;	

	protected SpriteText			_txtName;				
	protected SpriteText			_txtRank;	
	protected SpriteText			_txtBattlePoint;	
	protected SpriteText			_txtBattleGrade;	

	/// <summary>
	/// Row data; Initialize leaves the row untouched while this is null.
	/// </summary>
	public	AsyncPvpInfo			_curRankInfo;

	public UIAsyncPvpRankSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// The same type-name key is used by GetChildResource, so a returned row can be handed out
	/// again.
	/// </summary>
	protected override	void	DetachChildObject()
	{
		if(_uiRoot == null)
		{
			_uiRoot	= _child.GetComponent<UIAsyncPvpRankSlot>();
		}
		
		if(_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIAsyncPvpRankSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}	
	}
	protected	override	int		GetChildObjectPathKey()
	{
		return UIAsyncPvpRankSlot.GetPrefabPathKey();
	}
	/// <summary>
	/// Returns null when the pool yields no UIAsyncPvpRankSlot.
	/// </summary>
	protected	override GameObject	GetChildResource()
	{
		UIAsyncPvpRankSlot root = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIAsyncPvpRankSlot).ToString()) as UIAsyncPvpRankSlot;
		if(root == null)
			return null;
		return root.gameObject;
	}
	/// <summary>
	/// Each lookup searches under a widget found just before it (_btnBg under _btnSlotBg, _btnInfo
	/// and most others under _btnBg, _txtVip under _imgVip), so the order matters.
	/// </summary>
	protected	override	void	SetChildObject()
	{
		if(_child == null)
			return;
		
		_uiRoot				= _child.GetComponent<UIAsyncPvpRankSlot>();
		_btnSlotBg			= FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
		_btnBg				= FindChildComponent<BTButton>(_btnSlotBg.transform, "_btnBg");
		_btnInfo			= FindChildComponent<UIButton>(_btnBg.transform, "_btnInfo");
		_btnInfo.SetInputDelegate(OnClickInfo);
		_txtInfo			= FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
		_imgRank			= FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRank");
		_imgThumbnail		= FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgThumbnail");
		_imgBattleGrade		= FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgBattleGrade");
		_imgVip				= FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVip");
		_txtVip				= FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
		_txtName			= FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
		_txtRank			= FindChildComponent<SpriteText>(_btnBg.transform, "_txtRank");
		_txtBattlePoint		= FindChildComponent<SpriteText>(_btnBg.transform, "_txtBattlePoint");
		_txtBattleGrade		= FindChildComponent<SpriteText>(_btnBg.transform, "_txtBattleGrade");

		ResetBtnState();
	}

	protected override	void	Initialize()
	{
		if(_curRankInfo != null)
		{
			SetBtnState();
		}
	}

	/// <summary>
	/// Stores the info before enabling the child and then refreshes the clip rect so the new row is
	/// clipped correctly.
	/// </summary>
	public void	InsertItem(AsyncPvpInfo rankInfo)
	{
		_curRankInfo	= rankInfo;

		_isInit 		= true;

		EnableChildObject();

		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// The StringBuilder is reused for the battle point and the rank text, and its Length is set to
	/// 0 after each use.
	/// </summary>
	private void SetBtnState()
	{
		if(_child == null)
			return;

		StringBuilder	sb		= new StringBuilder();
		// A class code of 0 or less clears the thumbnail instead of loading one.
		if(_curRankInfo != null && _curRankInfo._ClassCode > 0)
		{
			ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curRankInfo._ClassCode, "thumbnail_key"), 70, 70);
		}
		else
		{
			_uiRoot.ClearSimpleSprite(_imgThumbnail);
		}

		// A positive grade code shows the tier image; otherwise the image is hidden and a
		// localized text is shown in its place.
		int 		gradeCode		= SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(_curRankInfo._BattlePoint, _curRankInfo._Rank);
		if(gradeCode > 0)
		{
			_imgBattleGrade.gameObject.SetActive(true);
			_txtBattleGrade.gameObject.SetActive(false);

			int 	gradeImgKey			= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "tier_img_key");
			if(gradeImgKey > 0)
			{
				ChangeSimpleSprite(_imgBattleGrade, gradeImgKey, 100, 100);
			}
			else
			{
				_uiRoot.ClearSimpleSprite(_imgBattleGrade);
			}
		}
		else
		{
			_imgBattleGrade.gameObject.SetActive(false);
			_txtBattleGrade.gameObject.SetActive(true);

			_txtBattleGrade.Text			= LocalizationUtil.GetMent(920291013);

			GameUtil.AutoChangeSpriteText(_txtBattleGrade, 100.0f, 24.0f);
		}
		
		_txtName.Text	= _curRankInfo._Name;

		
		_txtInfo.Text	= LocalizationUtil.GetMent(920234005);

		
		// "N0" adds group separators and no decimals, e.g. 12345 becomes "12,345" under an English
		// culture.
		sb.Append(_curRankInfo._BattlePoint.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920291017));

		_txtBattlePoint.Text	= sb.ToString();
		sb.Length = 0;

		// Ranks 1 to 5 play the sprite animation named by the rank number.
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
		// Rank 0 shows a fixed localized text instead of a number.
		case 0:
			_imgRank.gameObject.SetActive(false);
			_txtRank.gameObject.SetActive(true);
	
			_txtRank.Text			= LocalizationUtil.GetMent(920233206);
			break;
		// Any other rank shows the number with a localized suffix, e.g. 12 becomes "12" followed
		// by that suffix.
		default:
			_imgRank.gameObject.SetActive(false);
			_txtRank.gameObject.SetActive(true);
			sb.Append(_curRankInfo._Rank);
			sb.Append(LocalizationUtil.GetMent(920234006));
			_txtRank.Text	= sb.ToString();
	
			GameUtil.AutoChangeSpriteText(_txtRank, 85.0f, 40.0f);
			sb.Length = 0;

			break;
		}

		// Disables the info button on the local user's own row, matched by user sequence.
		_btnInfo.controlIsEnabled		= !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._UserSeq);



		_txtVip.Text	= _curRankInfo._Vip.ToString();

		_uiLitemRoot.RefreshClipedRect();
	}


	/// <summary>
	/// Does nothing for a path key of 0 or less; the clip rect is refreshed in the completion
	/// callback, only when the sprite change succeeds.
	/// </summary>
	public void ChangeSimpleSprite(SimpleSprite targetSprite, int pathKey, int width, int height)
	{
		if(pathKey > 0)
		{
			_uiRoot.ChangeSimpleSprite(targetSprite, pathKey, width, height, false, (success) => 
			{
				if(success)
				{
					_uiLitemRoot.RefreshClipedRect();
				}
			});	
		}
	}

	/// <summary>
	/// Hides the rank image and grade text and clears both sprites, so a reused row shows no
	/// earlier data until SetBtnState runs.
	/// </summary>
	public void ResetBtnState()
	{
		if(_child == null)
			return;

		_imgRank.gameObject.SetActive(false);
		
		_txtBattleGrade.gameObject.SetActive(false);

		if(_uiRoot != null)
		{
			_uiRoot.ClearSimpleSprite(_imgThumbnail);
			_uiRoot.ClearSimpleSprite(_imgBattleGrade);
		}
	}

	/// <summary>
	/// Only a TAP event acts; it detargets other pointers, plays the click action and button sound,
	/// records the searched player, then requests that character's player list.
	/// </summary>
	protected void OnClickInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(_curRankInfo._UserSeq, _curRankInfo._CharSeq, _curRankInfo._ClassCode, _curRankInfo._Name));
			ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curRankInfo._CharSeq, null);
		}
	}
};
