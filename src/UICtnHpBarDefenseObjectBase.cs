/*
 * Shared logic for HP bars pinned above stage objects. Setup stores the object and offset, fills
 * the bar, places it and scales its background; subclasses bind the children in SetChild and call
 * UpdatePosition every frame. The bar shows CurrentHp/MaxHp as a value from 0 to 1.
 */
using UnityEngine;

public class UICtnHpBarDefenseObjectBase : UIContainerBase
{
	protected StageObjectBase _obj;
	protected Vector3 _offSet;

	protected UIProgressBar _uiProgressBar;
	protected PackedSprite _uiPackedSpriteProgressBarBg;

	protected SpriteText _uiTextName;

	#region 기본 함수
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
	}

	public virtual void Setup(StageObjectBase obj, Vector3 offSet, float ratio)
	{
		_obj = obj;
		_offSet = offSet;
		Refresh();
		UpdatePosition();
		// Only the background is scaled, and the bar is its child.
		_uiPackedSpriteProgressBarBg.transform.localScale = Vector3.one * ratio;
		// Runs after Refresh, which forces the bar visible, so the final state follows the HUD
		// flag.
		IsVisible = (SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD);
	}
	#endregion

	#region 내부 함수
	protected void UpdatePosition()
	{
		if (_obj == null)
		{
			return;
		}

		Vector3 newOffSet = this._offSet;
		// The object's height raises the offset. For example, an offset y of 0.5 and a height of 2
		// place the bar 2.5 above the object's origin before it is converted to UI coordinates.
		newOffSet.y += _obj._Height;

		Vector3 position = UIControlManager.PositionToUICoordinate(_obj.transform.position + newOffSet, this._UIConainerInfo._UILayer);
		this.transform.position = position;
	}

	//실제 활용 가능여부 체크
	public bool IsPossibleVisible()
	{
		// False when the object is gone or inactive in the hierarchy.
		if (_obj == null || _obj.gameObject == null || (_obj.gameObject.activeInHierarchy == false))
		{
			return false;
		}

		return true;
	}

	public override void Refresh()
	{
		if (_obj == null)
		{
			return;
		}

		if (this.IsVisible == false)
		{
			this.IsVisible = true;
		}

		// For example, 250 of 1000 HP gives a fill of 0.25.
		_uiProgressBar.Value = _obj._CurrentHp / _obj._MaxHp;
	}
	#endregion
}
