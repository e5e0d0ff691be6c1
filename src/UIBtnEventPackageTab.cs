/*
 * Shows one event tab: a button with the event's name, a selected or unselected frame and a new
 * badge. SetData stores the event code and tap callback and enables the child object.
 * SetChildObject wires up the child's widgets and hides the badge, and Initialize writes the name.
 * A tap only calls the callback, so the caller handles selection through SelectSlot and UnSelect.
 */
using UnityEngine;
using static UIContainerRoot;
using System;

public class UIBtnEventPackageTab : UILItemChildContainerBaseEx
{
	#region Variables
	private	PackedSprite					_imgNewBadge;
	private	UIButton						_btnTab;
	private	PackedSprite					_imgTab;
	private	UIText							_txtTabName;
	
	private	System.Action					_inputAction = null;
	
	private bool							_select = false;
	private int								_code;	

	#endregion Variables

	#region Function
	public UIBtnEventPackageTab()
	{
	}

	protected override GameObject GetChildResource()
	{
		return null;
	}

	/// <summary>
	/// No prefab is returned directly; this key identifies the child object to use instead.
	/// </summary>
	protected override int GetChildObjectPathKey()
	{
		return 351392;
	}

    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _btnTab = FindChildComponent<UIButton>(_child.transform, "_btnTab");

        if (_btnTab != null)
        {
			_imgNewBadge = FindChildComponent<PackedSprite>(_btnTab.transform, "_imgNBadge");
			if(_imgNewBadge != null)
			{
				_imgNewBadge.transform.gameObject.SetActive(false);
			}
			
			_txtTabName = FindChildComponent<UIText>(_btnTab.transform, "_txtTabName");
			
			_imgTab = FindChildComponent<PackedSprite>(_btnTab.transform, "_imgTab");

			_btnTab.SetInputDelegate(OnClickTab);
        }
    }

    protected override void Initialize()
    {
		SetBtnState();
    }
    
    public void SetBtnState()
    {
		if (_child == null)
        {
            return;
        }
		
		// Reads the name for the stored event code, so SetData must have set the code first.
		_txtTabName.Text = EventDataTable.GetData(_code).GetName;
    }
    
    public void ResetBtnState()
    {
        if (_child == null)
        {
            return;
        }
		
		UnSelect();
    }
    
    public void SetData(int EventCode, System.Action inputAction)
    {
		_code	= EventCode;

        _isInit = true;

        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();

        // The callback is stored last. Until it is set, a tap on the tab does nothing, because
        // OnClickTab skips a null callback.
        _inputAction = inputAction;
    }

	public void SelectSlot()
	{
		// The flag is kept so Refresh can restore frame 1 for a selected tab and frame 0 for an
		// unselected one.
		_select = true;
		if(_imgTab != null)
			_imgTab.PlayAnim(1);
	}

	public void UnSelect()
	{
		_select = false;
		if(_imgTab != null)
			_imgTab.PlayAnim(0);
	}

	public void SetNewBadge(bool bEnable)
	{
		if(_imgNewBadge != null)
		{
			_imgNewBadge.gameObject.SetActive(bEnable);
		}
	}

	public int GetCode()
	{
		return _code;
	}
	
	public override void Refresh()
	{
		if(_imgTab != null)
			_imgTab.PlayAnim(_select ? 1 : 0);
	}
	
    protected void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.button_basic);

            if (_inputAction != null)
            {
				_inputAction();
            }
        }
    }
	#endregion Function
}
