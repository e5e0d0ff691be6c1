/*
 * Progress bar that floats above a world object for a fixed time. Setup stores the target, offset
 * and duration, then opens the bar. Each LateUpdate adds the frame time, refreshes the fill and
 * position while the target exists, and closes the bar once the time is used up. The bar is hidden
 * whenever the manager reports that back-step UI is showing.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using WorldMap;

public class UIWorkingBar : UIContainerBase
{
	private PackedSprite _imgBarBg;
	private UIProgressBar _barWork;

	//prograss bar
	private float _barMaxGuage;
	private float _currGuage;

	//target object
	private ObjectBase _targetObj;
	private Vector3 _offSet;

	public static string GetDefaultName()
	{
		return "UIWorkingBar";
	}

	public static UIWorkingBar Create(ObjectBase targetObj, Vector3 offSet, float time)
	{
		// Adding the target's unique code to the name gives every target its own container.
		UIWorkingBar container = UIContainerBase.Create<UIWorkingBar>(GetDefaultName() + "" + targetObj._UniqueCode, 351263);
		container.Setup(targetObj, offSet, time);

		return container;
	}

	#region Base
	protected override void OpenProccess()
	{
		this._imgBarBg.transform.localScale = (Vector3.one * 0.95f);
		Tweener open = HOTween.To(this._imgBarBg.transform,
								  0.5f,
								  new TweenParms().
								  Prop("localScale", Vector3.one).
								  Ease(EaseType.EaseOutElastic));
		_hotweenList.Add(open);
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgBarBg");

		if (_imgBarBg != null)
		{
			_barWork = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barWork");
		}
	}
	#endregion
	public void Setup(ObjectBase targetObj, Vector3 offSet, float time)
	{
		if (targetObj == null)
		{
			// Nothing is stored in this case; _barMaxGuage is still 0, so the next LateUpdate
			// closes the container.
			return;
		}

		_targetObj = targetObj;
		_offSet = offSet;

		_barMaxGuage = time;
		_currGuage = 0;

		RefreshBar();
		UpdatePosition();
		Open();
	}

	private void LateUpdate()
	{
		_currGuage += Time.deltaTime;

		if(_currGuage >= _barMaxGuage)
		{
			Close();
		}
		else if(IsDestoryTargetObject() == false)
		{
			RefreshBar();
			UpdatePosition();
		}

		UpdateVisible();
	}

	private void RefreshBar()
	{
		if (_barWork == null)
			return;
		// Fill is elapsed time over total time, e.g. 1.5 of 3 seconds gives 0.5.
		_barWork.Value = _currGuage / _barMaxGuage;
	}

	private void UpdateVisible()
	{
		bool isShow = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI();

		// SetActive is only called when the state has to change: showing back-step UI hides the
		// bar, and hiding it shows the bar again.
		if (isShow == _imgBarBg.gameObject.activeInHierarchy)
		{
			_imgBarBg.gameObject.SetActive(!isShow);
		}
	}


	protected void UpdatePosition()
	{
		if (_targetObj == null)
			return;
		// The aim point is the target's position plus the offset plus the target's height,
		// converted into the container's UI layer.
		Vector3 targetPos = _offSet;
		targetPos.y += _targetObj._Height;
		Vector3 localPos = UIControlManager.PositionToUICoordinate(_targetObj.transform.position + targetPos, _UIConainerInfo._UILayer);
		transform.position = localPos;
	}

	protected bool IsDestoryTargetObject()
	{
		if(_targetObj == null)
		{
			Close();
			return true;
		}

		return false;
	}
}
