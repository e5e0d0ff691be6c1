/*
 * Whisper chat panel: the user types a target nickname into an attribute field and a message into
 * the input field, and Enter sends the message to that target. A localized placeholder nickname
 * marks that no target is set yet. Tapping the field clears it; when the field loses focus and
 * commits, an empty value falls back to the placeholder and a longer one is cut to 10 characters.
 * The open and close buttons toggle a child UIChatSecretInfo list of recent targets, and picking
 * one writes it back through SetAttribute. Setup depends on SetChild having found the children,
 * because it positions them and hands this panel to the list.
 */
using UnityEngine;

public class UIChatLargeSecret : UIChatLargeBase
{
	protected Transform	_middleCenterContainer;
	protected Transform	_leftLowerContainer;

	protected BTButton	_btnAttribute;

	protected UITextField	_txtFieldAttribute;

	protected SpriteText	_txtAttribute;
	protected SpriteText	_txtAlpha;
	protected UIButton	_btnOpenList;
	protected UIButton	_btnCloseList;

	private static string[] players = null;
	private string _emptyFromNick;

	private UIChatSecretInfo	_uiChatSecretInfo;

	public static string
	GetDefaultName()
	{
		return("UIChatLargeSecret");
	}

	public static UIChatLargeSecret
	Create(Transform parent)
	{
		var uiSecret = Create<UIChatLargeSecret>(GetDefaultName(), (int)DefaultUI.chat_large_secret,false, null);
		uiSecret.Setup(parent);
		return (uiSecret);
	}

	protected override void
	SetChild()
	{
		base.SetChild();
		_middleCenterContainer	= FindChildComponent<Transform>(transform, "_middleCenterContainer");
		_leftLowerContainer	= FindChildComponent<Transform>(transform, "_leftLowerContainer");

		_btnAttribute	= FindChildComponent<BTButton>(_middleCenterContainer.transform, "_btnAttribute");

		_txtFieldAttribute	= FindChildComponent<UITextField>(_btnAttribute.transform, "_txtFieldAttribute");
		_txtFieldAttribute.alert	= true;
		_txtAttribute	= FindChildComponent<SpriteText>(_txtFieldAttribute.transform, "_txtAttribute");
		_txtAlpha	= FindChildComponent<SpriteText>(_txtFieldAttribute.transform, "_txtAlpha");
		_btnOpenList	= AddInputDelegate<UIButton>(_btnAttribute.transform, "_btnOpenList", OnOpenList);
		_btnCloseList	= AddInputDelegate<UIButton>(_btnAttribute.transform, "_btnCloseList", OnCloseList);

		// Attaches the recent-target list under _leftLowerContainer. Setup then calls Init on it,
		// which has to come before any list refresh.
		AddChildComponent<UIChatSecretInfo>(transform, ref _uiChatSecretInfo, "_leftLowerContainer");
	}

	public override void
	Setup(Transform parent)
	{
		base.Setup(parent);

		_uiChatSecretInfo.Init(this);

		SetAnchorPosition(_btnAttribute.transform, UIConstants.Anchor.Lower_Left);
		GameUtil.LocalTranslate(_btnAttribute.transform, 140, 0+60, 0);

		SetAnchorPosition(_leftLowerContainer, UIConstants.Anchor.Lower_Left);
		GameUtil.LocalTranslate(_leftLowerContainer, 12, 0+15, 0);

		// Shifts the input background 160 units right, which leaves room for the nickname button
		// anchored at the lower left.
		GameUtil.LocalTranslate(_imgInputBg.transform, 160, 0, 0);

		_emptyFromNick	= LocalizationUtil.GetMent(920263005);

		_txtAlpha.Text	= "@";
		_txtAttribute.Text	= _emptyFromNick;
		_txtFieldAttribute.commitOnLostFocus	= true;
		_txtFieldAttribute.AddInputDelegate(OnClickAttribute);
		// Because commitOnLostFocus is set, OnCommitAttributeField also runs when focus leaves the
		// field, and not only on an explicit commit.
		_txtFieldAttribute.AddCommitDelegate(OnCommitAttributeField);

		SetListState(false);
	}

	public override void
	Refresh()
	{
		// Does not call base.Refresh; it only updates the online markers of the list, and only
		// while the list is visible.
		if (_uiChatSecretInfo != null && _uiChatSecretInfo.gameObject.activeInHierarchy)
			_uiChatSecretInfo.RefreshOnline();
	}

	public override void
	SetAttribute(string attr)
	{
		base.SetAttribute(attr);
		_txtFieldAttribute.Text	= attr;
	}

	protected override void
	OnClickEnter()
	{
		// A target still showing the placeholder counts as unset, so nothing is sent.
		if (string.IsNullOrEmpty(_txtFieldAttribute.Text) || _txtFieldAttribute.Text == _emptyFromNick)
		{
			return;
		}

		if (string.IsNullOrEmpty(_txtFieldInput.DisplayString))
		{
			return;
		}

		// The recipient comes from the _txtAttribute label inside the field, not from
		// _txtFieldAttribute.Text.
		ChatManager.Instance.SendChatSecret(_txtFieldInput.DisplayString, _txtAttribute.Text);

		base.OnClickEnter();
	}

	private void
	OnClickAttribute(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			// Clears the nickname so the user can type a new one. If it is left empty, the commit
			// handler puts the placeholder back.
			_txtFieldAttribute.Text = string.Empty;
		}
	}

	private void
	OnOpenList(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			SetListState(true);
		}
	}
	private void
	OnCloseList(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			SetListState(false);
		}
	}
	public void
	SetListState(bool isshow)
	{
		if( isshow )//open
		{
			_btnCloseList.gameObject.SetActive(true);
			_btnOpenList.gameObject.SetActive(false);
			_uiChatSecretInfo.gameObject.SetActive(true);
			_uiChatSecretInfo.Refresh();
		}
		else//close
		{
			_btnCloseList.gameObject.SetActive(false);
			_btnOpenList.gameObject.SetActive(true);
			// Clears the items before the list is deactivated, because Clear only acts while the
			// scroll list is active in the hierarchy.
			_uiChatSecretInfo.Clear();
			_uiChatSecretInfo.gameObject.SetActive(false);
		}
	}

	private void
	OnCommitAttributeField(IKeyFocusable field)
	{
		if (this == null || _txtFieldAttribute == null)
		{
			return;
		}

		if (_txtFieldAttribute.Text == _emptyFromNick)
		{
			return;
		}

		if ( string.IsNullOrEmpty(_txtFieldAttribute.Text) )
		{
			_txtFieldAttribute.Text = _emptyFromNick;
		}
		else
		{
			string name = _txtFieldAttribute.Text;

			// Example: a 13-character name is cut to its first 10 characters, while a name of 10
			// or fewer is kept as it is.
			int maxlen = 10;
			if (maxlen < name.Length)
			{
				_txtFieldAttribute.Text	= name.Substring(0, maxlen);
			}
		}
	}


}
