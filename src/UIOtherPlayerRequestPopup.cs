/*
 * Queues and shows popups for requests from other players, each one showing the requester's class
 * name, level, a second stat value and a class thumbnail. Show adds the info to the shared
 * _gamePopupList, either at the front or at the back. Popup takes the next queued info and either
 * reuses the open container, when its path key matches, or creates a new one. It then runs Init,
 * which fills the extra fields from OtherPlayerRequestPopupInfo.
 */
using UnityEngine;
using ProtocolEnum = PD.HD.Protocol.Constants.ProtocolEnum;
using Protocol = PD.HD.Protocol.Constants.Protocol;
using Holoville.HOTween.Core;

public class UIOtherPlayerRequestPopup : UISystemPopUp
{
	private SpriteText _txtInfoName;
	private PackedSprite _imgHsBg;
	private SpriteText _txtHs;

	/// <summary>
	/// With isAbsolute, the info goes to the front and is shown at once. If the open popup has the
	/// same path key, its current info is appended to the back so it is shown again later.
	/// Otherwise the info is appended and shown only when no popup of this kind is open.
	/// </summary>
	new public static void Show(SystemPopupInfo popupInfo, bool isAbsolute = false)
	{
		if(isAbsolute)
		{
			_gamePopupList.Insert(0, popupInfo);

			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
			{
				UIOtherPlayerRequestPopup pSP = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIOtherPlayerRequestPopup;

				if(pSP != null)
				{
					if(pSP._systemPopupInfo._PathKey == popupInfo._PathKey) //현재 띄워져 있는 내용과 같으면 다시 넣기.
						_gamePopupList.Add(pSP._systemPopupInfo);
				}
			}

			Popup();
		}
		else
		{
			_gamePopupList.Add(popupInfo);

			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == false)
				Popup();
		}
	}

	/// <summary>
	/// When DeQueueGamePopupInfo returns null, the container is destroyed instead of shown.
	/// </summary>
	protected static void Popup()
	{
		string defaultName = GetDefaultName();
		SystemPopupInfo popupInfo = DeQueueGamePopupInfo();

		if(popupInfo == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(defaultName);
			return;
		}

		UIOtherPlayerRequestPopup uiModesseProcces = null;

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName) == true)
		{
			uiModesseProcces = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIOtherPlayerRequestPopup;

			if(uiModesseProcces._systemPopupInfo._PathKey != popupInfo._PathKey)
				uiModesseProcces = Create<UIOtherPlayerRequestPopup>(defaultName, popupInfo._PathKey) as UIOtherPlayerRequestPopup; //다른 내용일 경우
		}
		else
			uiModesseProcces = Create<UIOtherPlayerRequestPopup>(defaultName, popupInfo._PathKey) as UIOtherPlayerRequestPopup; //새팝업

		uiModesseProcces._systemPopupInfo = popupInfo;
		uiModesseProcces.Init();
	}

	protected override void SetChild()
	{
		base.SetChild();
		_txtInfoName = UIContainerRoot.FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtInfoName");
		_imgHsBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnMentBg.transform, "_imgHsBg");
		_txtHs = UIContainerRoot.FindChildComponent<SpriteText>(_imgHsBg.transform, "_txtHs");
	}

	/// <summary>
	/// Other popup infos hide the three extra widgets. For a request info, the texts are given a
	/// render queue one above the stat background so they draw over it, and the OK and Cancel
	/// buttons are placed side by side at x = -155 and 155.
	/// </summary>
	protected override void Init()
	{
		base.Init();


		var info = _systemPopupInfo as OtherPlayerRequestPopupInfo;

		if (info == null)
		{
			_txtInfoName.gameObject.SetActive(false);
			_imgHsBg.gameObject.SetActive(false);
			_txtHs.gameObject.SetActive(false);

			return;
		}

		int renderQueue = _imgHsBg.renderer.material.renderQueue + 1;

		_txtHs.renderer.material.renderQueue = renderQueue;
		_txtInfoName.renderer.material.renderQueue = renderQueue;

		_btnOk.transform.localPosition = new Vector3(-155, -165, -10);
		_btnCancel.transform.localPosition = new Vector3(155, -165, -10);

		SetInfo(info._classCode, info._levels[0], info._hs);
	}

	/// <summary>
	/// Returns without changes unless the class code has both a "name_code" and a "thumbnail_key"
	/// entry. The text is the level ment, the level, a space and the class name; a thumbnail key of
	/// zero or less leaves the picture as it was.
	/// </summary>
	private void SetInfo(int classCode, int level, int hs)
	{
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(classCode, "name_code") == false)
			return;

		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(classCode, "thumbnail_key") == false)
			return;

		string className = LocalizationUtil.FindName(classCode);
		_txtInfoName.Text = LocalizationUtil.GetMent(920250011) + level + ' ' + className;
		_txtHs.Text = hs.ToString();

		int classThumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "thumbnail_key");

		if(classThumbnailKey > 0)
			ChangeSimpleSprite(_imgPicture, classThumbnailKey, 76, 76); 	//캐릭터 썸네일
	}

    /// <summary>
    /// A positive picture sequence shows the picture frame and looks up that friend's class code
    /// for the thumbnail; the message text is moved to y = -45. A zero or negative sequence hides
    /// the frame.
    /// </summary>
    public override void SetFriendImgPicture()
	{
        if(_systemPopupInfo._pictureSequence > 0)
		{
            _imgPictureBg.gameObject.SetActive(true);
            int classCode = SingletonGameObjectBase<FriendManager>.Instance.FriendClassCode(_systemPopupInfo._pictureSequence);

            if(classCode > 0)
			{
                int classThumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "thumbnail_key");

			if(classThumbnailKey > 0)
                    ChangeSimpleSprite(_imgPicture, classThumbnailKey, 76, 76); 	//캐릭터 썸네일
			}
		
            _txtMent.transform.localPosition = new Vector3(_txtMent.transform.localPosition.x, -45, _txtMent.transform.localPosition.z);
		}
        else
            _imgPictureBg.gameObject.SetActive(false);
	}
}
