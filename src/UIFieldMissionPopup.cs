/*
 * Shows a short pop-in banner with the current field mission's name, bonus and status. Create
 * calls Setup, which anchors the container at lower center, fills the texts from
 * FieldMissionManager, picks the status animation and opens. OpenProccess scales it from 0.6 to 1
 * in 0.1 seconds, then CloseTimer waits 1.5 seconds and closes it. CloseProccess shrinks it to 0.7
 * and destroys the container by its default name.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using System;
using System.Collections;
using UnityEngine;

public class UIFieldMissionPopup : UIContainerBase
{
	protected Transform _lowerCenterContainer;

	protected PackedSprite _imgBg;

	protected PackedSprite _imgMission;

	protected SpriteText _txtName;

	protected SpriteText _txtBonus;

	public static string GetDefaultName()
	{
		return "UIFieldMissionPopup";
	}

	public static UIFieldMissionPopup Create()
	{
		UIFieldMissionPopup ui = UIContainerBase.Create<UIFieldMissionPopup>(UIFieldMissionPopup.GetDefaultName(), 351115, false, null);
		ui.Setup();
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	protected override void OpenProccess()
	{
		this._lowerCenterContainer.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		// Scale starts at 0.6 and the overshooting ease lands on 1; the close timer starts only
		// after this tween completes.
		Tweener item = HOTween.To(this._lowerCenterContainer, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(Vector3.one, false)).Ease(EaseType.EaseOutBack).OnComplete(new TweenDelegate.TweenCallback(this.StartCloseTimer)));
		this._hotweenList.Add(item);
	}

	protected void StartCloseTimer()
	{
		base.StartCoroutine(this.CloseTimer());
	}

	protected IEnumerator CloseTimer()
	{
		yield return new WaitForSeconds(1.5f);
		this.Close();
		yield break;
	}

	protected override void CloseProccess()
	{
		// The container is destroyed only after the shrink tween finishes.
		Tweener item = HOTween.To(this._lowerCenterContainer, 0.1f, new TweenParms().Prop("localScale", new PlugVector3(new Vector3(0.7f, 0.7f, 0.7f), false)).Ease(EaseType.Linear).OnComplete(delegate
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIFieldMissionPopup.GetDefaultName(), null);
		}));
		this._hotweenList.Add(item);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._lowerCenterContainer = base.transform.FindChild("_lowerCenterContainer");
		this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._lowerCenterContainer, "_imgBg");
		this._imgMission = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgMission");
		this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtName");
		this._txtBonus = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtBonus");
	}

	public void Setup()
	{
		UIContainerBase.SetAnchorPosition(this._lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		int missionNameCode = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._MissionNameCode;
		int bonusValue = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._BonusValue;
		float missionValue = SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._MissionValue;
		Constants.CodeTableCategory stageCategory = SingletonGameObjectBase<StageManager>.Instance.GetStageCategory();
		// The bonus text template depends on whether the current stage category is Stage; every
		// other category uses the second code.
		int code = (stageCategory == Constants.CodeTableCategory.Stage) ? 920247001 : 920247002;
		string ment = LocalizationUtil.GetMent(code);
		string name = LocalizationUtil.GetName(missionNameCode);
		// The mission value is truncated by the int cast, e.g. 12.7 is shown as "12".
		this._txtName.Text = this.InsertName(name, ((int)missionValue).ToString());
		this._txtBonus.Text = this.InsertName(ment, bonusValue.ToString());
		// Success plays animation "1", Fail plays "2", and any other progress plays "0".
		switch (SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager._Progress)
		{
		case MissionProgress.Success:
			this._imgMission.PlayAnim("1");
			break;
		case MissionProgress.Fail:
			this._imgMission.PlayAnim("2");
			break;
		default:
			this._imgMission.PlayAnim("0");
			break;
		}
		this.Open();
	}

	/// <summary>
	/// Replaces only the first "[NAME]"; if it is absent the string is returned unchanged, e.g.
	/// "Defeat [NAME] foes" with "30" becomes "Defeat 30 foes".
	/// </summary>
	private string InsertName(string str, string insert)
	{
		string value = "[NAME]";
		int markerIndex = str.IndexOf(value);
		if (markerIndex == -1)
		{
			return str;
		}
		str = str.Remove(markerIndex, value.Length);
		str = str.Insert(markerIndex, insert);
		return str;
	}
}
