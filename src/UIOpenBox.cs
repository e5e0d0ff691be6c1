/*
 * A modal that shows a box's reward and its key cost and lets the player open the box. Create
 * makes the single container, and SetData opens it, plays a sound and fills the icon, reward name,
 * needed key count and icon, held key count and description from BoxOpenManager, then adds a
 * particle effect under the icon. The open button is usable only while the manager reports at
 * least one box; tapping it calls UseBox and closes, while the close button and back input only
 * close.
 */
using UnityEngine;

public class UIOpenBox : UIContainerBase
{
	private UIText _txtItemName;
	private UIText _txtCurKeyCount;
	private UIText _txtNeedKeyCount;
	private UIText _txtDesc;

	private UIButton _btnBoxOpen;

	private UIIconHelper _uiIcon;
	private SimpleSprite _imgKey;

	public UIOpenBox() {}
	
	public static string GetDefaultName()
	{
		return "UIOpenBox";
	}
	
	public static UIOpenBox Create(int itemCode, int count)
	{
		UIOpenBox ui = Create<UIOpenBox>(GetDefaultName(), 568330, false);
		ui.SetData(itemCode, count);
		
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;		
	}	

	protected override void _Awake ()
	{
	}

	public override void OnInputBack ()
	{
		Close();
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		// Layout path: _btnBg holds the buttons and counters, and its _imgSubBg child holds the
		// reward name and the item slot.
		Transform cachedTransfrom = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnBg").transform;
		Transform subBgTr = UIContainerRoot.FindChildComponent<BTButton>(cachedTransfrom, "_imgSubBg").transform;

		_txtItemName = UIContainerRoot.FindChildComponent<UIText>(subBgTr, "_txtName");

		Transform slotTransform = UIContainerRoot.FindChildComponent<Transform>(subBgTr, "_slotItem");
		_uiIcon = UIIconHelper.Create(slotTransform, Vector2.zero, 1f);

		_btnBoxOpen = UIContainerRoot.SetInputDelegate<UIButton>(cachedTransfrom, "_btnOpen", OnClickBoxOpen);

		// The needed-key count and the key image live inside the open button.
		_txtNeedKeyCount = UIContainerRoot.FindChildComponent<UIText>(_btnBoxOpen.transform, "_txtCount");
		_imgKey = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBoxOpen.transform, "_imgKey");
		_txtCurKeyCount = UIContainerRoot.FindChildComponent<UIText>(cachedTransfrom, "_txtKeyCount");
		_txtDesc = UIContainerRoot.FindChildComponent<UIText>(cachedTransfrom, "_txtDesc");

		UIContainerRoot.SetInputDelegate<UIButton>(cachedTransfrom, "_btnClose", OnClickClose);
	}
	
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void SetData(int rewardCode, int count)
	{
		Open();
		
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);

		SetIcon(rewardCode, count);
		SetRewardName(rewardCode);
		SetNeedKey();
		SetDesc();
		SetInvenKeyCount();
		CreateEffect();
		int boxCount = SingletonBase<BoxOpenManager>.Instance.GetBoxCount();			
		_btnBoxOpen.controlIsEnabled = boxCount > 0;
	}

	private void SetIcon(int rewardCode, int count)
	{
		_uiIcon.SetData(rewardCode, count);
	}

	private void SetRewardName(int rewardCode)
	{
		// Item rewards take their grade colour from the item table; any other icon type gets a
		// fixed colour.
		if (_uiIcon.GetIconType() == eIconType.eItem)
		{
			_txtItemName.SetColor(_uiIcon._uiItem._item._ItemTableInfo.GradeColor(true));
		}
		else
		{
			_txtItemName.SetColor(new Color(255, 255, 255));
		}

		_txtItemName.Text = LocalizationUtil.FindName(rewardCode);
	}

	private void SetNeedKey()
	{
		_txtNeedKeyCount.Text = SingletonBase<BoxOpenManager>.Instance.GetNeedKeyCount().ToString();

		int needKey = SingletonBase<BoxOpenManager>.Instance.GetNeedKey();
		// The key image shows the icon of the key item the manager requires, at 42 by 42.
		ChangeSimpleSprite(_imgKey
		    , ItemTableInfo.GetItemInfo(needKey).IconPathKey
		    , 42, 42, false, null, false);
	}

	private void SetDesc()
	{
		int boxCount = SingletonBase<BoxOpenManager>.Instance.GetBoxCount();
		// The description is shown only when there are no boxes, the same condition that disables
		// the open button.
		_txtDesc.gameObject.SetActive(boxCount <= 0);
	}

	private void SetInvenKeyCount()
	{
		// Reads the held key count through GetInvenKeyCount(0), the same call the key purchase
		// popup uses.
		int invenCount = SingletonBase<BoxOpenManager>.Instance.GetInvenKeyCount(0);
		_txtCurKeyCount.Text = invenCount.ToString();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		// Only a tap counts; other pointer events on the button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Close();
	}

	private void OnClickBoxOpen(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonBase<BoxOpenManager>.Instance.UseBox();
		Close();
	}

	protected void CreateEffect()
	{
		UIParticleController particle = UIContainerRoot.CreateChild<UIParticleController>(_uiIcon.transform, 
		                                                                                  567734, "UIRuneComposeResultEffect", new Vector3(0f, 2.6f, 48.7f));
		particle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
		particle.transform.localEulerAngles = new Vector3(0, -90f, 0f);	
		
		particle.gameObject.SetActive(true);
		particle.Play();
	}
}
