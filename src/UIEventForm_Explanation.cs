/*
 * Builds an explanation panel from a loaded prefab. Create loads the prefab, attaches this
 * component and calls Setup, which shows the national explanation text and fills it with a
 * localized message. Awake runs SetChild first, so the text and its child button are already
 * resolved when Setup reads them. Tapping that button opens the consumer popup.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIEventForm_Explanation : UIContainerRoot
{
    #region UnityInspector
    protected Transform		_btnExplanation_JapanContainer;

    private UIText _txtExplanation_national;
    private UIButton _btnExplanation;

    /// <summary>
    /// Localization key that SetExplanation passes to LocalizationUtil.GetMent.
    /// </summary>
    private int mentCode = 920254508;
    #endregion

    #region Static Method
    public static string GetDefaultName()
    {
        return "UIEventForm_Explanation";
    }                 
    
    public static UIEventForm_Explanation Create()
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351395, null, true);
		// Unity runs Awake inside AddComponent when the object is active, so SetChild has filled
		// the fields before Setup uses them.
		UIEventForm_Explanation retVal = prefab.AddComponent<UIEventForm_Explanation>();
        retVal.Setup();
        return retVal;
    }
    #endregion

	protected void Awake()
	{
        SetChild();
	}

	protected void SetChild()
	{
		_txtExplanation_national = FindChildComponent<UIText>(this.transform, "_txtExplanation_National");

		// The button is looked up under the text's transform, so the text has to be found first.
		_btnExplanation = AddInputDelegate<UIButton>(_txtExplanation_national.transform, "_btnExplanation", OnClickExplanation);		
	}

	public void Setup()
	{
		SetExplanation();		
    }

	//////////////////////////////////////////////////////////////////////////

	public void SetExplanation()
	{
		_txtExplanation_national.gameObject.SetActive(true);

		_txtExplanation_national.Text = LocalizationUtil.GetMent(mentCode);
	}


	protected void OnClickExplanation(ref POINTER_INFO ptr)
	{
		// Only taps open the popup; all other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            UIConsumerPopup.Create();
		}
	}    
}
