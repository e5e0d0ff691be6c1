/*
 * Keeps a state icon pinned above a target object on screen. Create names the container after the
 * target's unique code, and Setup stores the target and offset, places the icon once and opens it.
 * Each LateUpdate then projects the target's world position into UI coordinates; once the target
 * is null the container closes itself. SetState switches the sprite animation.
 */
using UnityEngine;

public class UINpcState : UIContainerBase
{
	private PackedSprite _imgState;

	private ObjectBase _targetObj;
	private Vector3 _offSet;

	public UINpcState() {}

	public static string GetDefaultName()
	{
		return "UINpcState";
	}

	public static UINpcState Create(ObjectBase targetObj, Vector3 offSet)
	{
		UINpcState ui = Create<UINpcState>(GetDefaultName() + targetObj._UniqueCode, 351278, false);
		ui.Setup(targetObj, offSet);
		
		return ui;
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
		
		_imgState = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgState");
	}

	public void Setup(ObjectBase targetObj, Vector3 offSet)
	{
		if(targetObj == null)
			return;

		_targetObj = targetObj;
		_offSet = offSet;

		UpdatePosition();

		Open();
	}

	void LateUpdate()
	{
		if(!IsDestoryTargetObject())
			UpdatePosition();
		
		UpdateVisible();
	}

	void UpdateVisible()
	{
		bool isShowUI = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI();
		
		// Acts only when the icon's state disagrees with the rule: the icon is hidden while the
		// back-step UI is showing and visible otherwise.
		if(isShowUI == _imgState.gameObject.activeInHierarchy)
			_imgState.gameObject.SetActive(!isShowUI);
	}

	protected void UpdatePosition()
	{
		if (_targetObj == null)
			return;

		// The target's height is added on top of the caller's offset, so an offset of (0, 0.5, 0)
		// on a target of height 2 puts the icon 2.5 units above its pivot.
		Vector3 objOffset = _offSet + new Vector3(0.0f, _targetObj._Height, 0.0f);
		Vector3 screenPos = UIControlManager.PositionToUICoordinate(_targetObj.transform.position + objOffset, _UIConainerInfo._UILayer);
		
		transform.position = screenPos;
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

	public enum eType
	{
		MOVE,
		ATK,
	}

	public void SetState(eType type)
	{
		if(_imgState == null)
			return;

		// The enum's order is the animation index: MOVE plays 0 and ATK plays 1.
		_imgState.PlayAnim((int)type);
	}
}
