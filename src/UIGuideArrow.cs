/*
 * Draws a bouncing guide arrow on the highest UI layer that follows a target object. Each arrow is
 * its own container named after seqName, so several can coexist. Setup sets the rotation, snaps to
 * the target and starts an endless yoyo tween. Update ages the arrow against its alive time, and
 * LateUpdate keeps it on the target.
 */
using Fabric;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;
using Holoville.HOTween.Core;
using OBTARIX;

public class UIGuideArrow : UIContainerBase
{
	protected Transform _container;
	protected PackedSprite _imgGuideArrow;
	protected GameObject _targetObject;
	protected float _rotate;
	protected Vector3 _offSet;
	protected float _aliveTime; //-1이면 UI 호출 쪽에서 삭제
	protected float _currentAliveTime;
	public static string GetDefaultName()
	{
		return "UIGuideArrow";
	}

	public static string GetName(string seqName)
	{
		//동시에 포인트를 여러개 띄울 수 있어야 해서 만든 UI Key
		return GetDefaultName() + "_" + seqName;
	}

	public static UIGuideArrow Create(string seqName, GameObject targetObject, Vector3 offset, float rotate, float aliveTime)
	{
		UIGuideArrow ui = UIContainerBase.Create<UIGuideArrow>(GetName(seqName), UIContainerBase.ContainerIndex.HighestUI);
		ui.Setup(targetObject, offset, rotate, aliveTime);

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_container = transform.FindChild("_container");
		_imgGuideArrow = FindChildComponent<PackedSprite>(_container, "_imgGuideArrow");
	}

	protected void Setup(GameObject targetObject, Vector3 offset, float rotate, float aliveTime)
	{
		_targetObject = targetObject;
		_offSet = offset;
		_rotate = rotate;
		_aliveTime = aliveTime;

		RotateArrow();
		UpdatePosition();

		// The tween moves the arrow sprite, not the rotated container, so the bounce direction
		// turns with _rotate; it is kept in the inherited _hotweenList.
		Tweener tweener = HOTween.To(_imgGuideArrow.transform, 0.5f,
				new TweenParms()
					.Prop("localPosition", new Vector3(0, -5, 0))
					.Ease(EaseType.EaseInCubic)
					.Loops(-1, LoopType.Yoyo)
				);

		_hotweenList.Add(tweener);
	}

	protected void RotateArrow()
	{
		Quaternion targetRotation = new Quaternion();

		targetRotation.eulerAngles = new Vector3(0f, 0f, _rotate);

		_container.rotation = targetRotation;
	}

	protected void Update()
	{
		TimeUpdate();
	}

	protected void TimeUpdate()
	{
		// With aliveTime 2, frame time adds up until the sum reaches 2 and the next frame destroys
		// the container; a negative value never expires.
		if (_aliveTime >= 0f)
		{
			if (_currentAliveTime < _aliveTime)
			{
				_currentAliveTime += Time.deltaTime;
			}
			else
			{
				UIControlManager.Instance.DestroyUIContainer(_name);
			}
		}
	}

	protected void LateUpdate()
	{
		UpdatePosition();
	}

	protected void UpdatePosition()
	{
		if (_targetObject == null)
			return;

		// Snaps to the target's world position, then adds the offset in the parent's space; a null
		// or destroyed target leaves the arrow where it was.
		_container.transform.position = _targetObject.transform.position;
		_container.transform.localPosition += _offSet;
	}
}
