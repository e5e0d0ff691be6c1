/*
 * Shows a stage title banner that pops in, stays for one second and shrinks away. Create calls
 * Setup, which reads the stage's "description_code" from the OBTARIX data table for the number
 * text, takes the stage's name and opens. OpenProccess scales the title from 0.6 to 1, and the
 * close timer follows. CloseProccess shrinks it to 0.7 and then destroys it.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using System.Collections;
using UnityEngine;

public class UIFieldTitle : UIContainerBase
{
	protected BTButton _btnTitle;

	protected SpriteText _txtStageNumber;

	protected SpriteText _txtStageName;

	public static string GetDefaultName()
	{
		return "UIFieldTitle";
	}

	public static UIFieldTitle Create(int stageCode)
	{
		UIFieldTitle ui = UIContainerBase.Create<UIFieldTitle>(UIFieldTitle.GetDefaultName(), 351117, false, null);
		ui.Setup(stageCode);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	protected override void OpenProccess()
	{
		this._btnTitle.transform.localScale = Vector3.one * 0.6f;
		// The close timer starts only when the pop-in finishes, so the banner stays for 0.1 plus 1
		// second.
		Tweener item = HOTween.To(this._btnTitle.transform, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(Vector3.one, false)).Ease(EaseType.EaseOutBack).OnComplete(new TweenDelegate.TweenCallback(this.StartCloseTimer)));
		this._hotweenList.Add(item);
	}

	protected void StartCloseTimer()
	{
		base.StartCoroutine(this.CloseTimer());
	}

	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds(1f);
		this.Close();
		yield break;
	}

	protected override void CloseProccess()
	{
		Tweener item = HOTween.To(this._btnTitle.transform, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(Vector3.one * 0.7f, false)).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(UIFieldTitle.DestroyUI)));
		this._hotweenList.Add(item);
	}

	/// <summary>
	/// It is static and destroys by the default name, so it acts on whichever container is
	/// registered under that name.
	/// </summary>
	protected static void DestroyUI()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIFieldTitle.GetDefaultName(), null);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._btnTitle = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnTitle");
		this._txtStageNumber = UIContainerRoot.FindChildComponent<SpriteText>(this._btnTitle.transform, "_txtStageNumber");
		this._txtStageName = UIContainerRoot.FindChildComponent<SpriteText>(this._btnTitle.transform, "_txtStageName");
	}

	public void Setup(int stageCode)
	{
		// The number text comes from a code stored in the stage's row; the raw table value is cast
		// to int.
		int descriptionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, "description_code");
		this._txtStageNumber.Text = LocalizationUtil.GetMent(descriptionCode);
		this._txtStageName.Text = LocalizationUtil.FindName(stageCode);
		this.Open();
	}
}
