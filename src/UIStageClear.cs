/*
 * Opens the banner and plays a HOTween sequence: the image scales from 2 down to 1 over ScaleTime,
 * the sequence waits ShowTime, and then it calls Complete. The whole run lasts 0.3 + 1.7 = 2
 * seconds, or 1.7 seconds when no image was found, because the sequence then holds only the wait
 * and the callback.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The "stage clear" banner: it grows in, stays ShowTime seconds, then closes and runs the action
/// given to Create (the result screen follows).
/// </summary>
public class UIStageClear : UIContainerBase
{
	protected const float ScaleTime = 0.3f;
	protected const float ShowTime = 1.7f;

	protected SimpleSprite _imgStageClear;
	protected Action _completeAction;

	public static string GetDefaultName()
	{
		return "UIStageClear";
	}

	public static UIStageClear Create(Action completeAction)
	{
		UIStageClear container = UIContainerBase.Create<UIStageClear>(GetDefaultName(), 351185);
		if (container != null)
			container.Setup(completeAction);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgStageClear = FindChildComponent<SimpleSprite>(transform, "_imgStageClear");
	}

	public void Setup(Action completeAction)
	{
		_completeAction = completeAction;
		Open();

		Sequence seq = new Sequence();
		if (_imgStageClear != null)
		{
			// The scale is set to 2 before the tween starts, so the banner always grows from
			// double size whatever it was left at.
			_imgStageClear.transform.localScale = Vector3.one * 2f;
			Tweener tweener = HOTween.To(_imgStageClear.transform, ScaleTime, new TweenParms().Prop("localScale", Vector3.one));
			_hotweenList.Add(tweener);
			seq.Append(tweener);
		}
		seq.AppendInterval(ShowTime);
		seq.AppendCallback(Complete);
		seq.Play();
	}

	protected void Complete()
	{
		// The action is taken and cleared before Close, so it runs only once even if Complete is
		// reached again.
		Action completeAction = _completeAction;
		_completeAction = null;
		Close();
		if (completeAction != null)
			completeAction();
	}
}
