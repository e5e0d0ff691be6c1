/*
 * Shows damage as "-value". When the `scale` flag is set, it marks a critical hit: a critical
 * sprite is shown beside the text, the group is centred, and the scale is 1.2. Otherwise the
 * sprite is hidden and dropped.
 */
using System;
using UnityEngine;
using UICommon;

public class UICtnDamageValue : UICtnCombatValueBase
{
	protected PackedSprite _cri;
	protected bool _isCri;

	protected override void SetChild()
	{
		base.SetChild();
		_cri = GameUtil.FindTransformByName(transform, "UIPackedSpriteCritical").GetComponent<PackedSprite>();
	}

	public override void Setup(float lifeTime, ObjectBase obj, Nullable<Vector3> offSet, Nullable<Vector3> spawnPosition, int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		if(scale) {
			// The critical flag is set before `base.Setup`. It is only ever set true here.
			_isCri = true;
		}
		base.Setup(lifeTime, obj, offSet, spawnPosition, value, moveType, pixelDelta, scale, shake);
	}

	protected override void SetParameter()
	{
		_linearHeight = 150f;
	}

	protected override void Setting(string value)
	{
		_txtCount.Text = "-" + value;
		
		if(_isCri) {
			_cri.gameObject.SetActive(true);
			// For example, a 40-wide badge and 60-wide text give width 100. The badge sits at x =
			// 30 and the text at x = -20, so the text is on the left, the badge on the right, and
			// the pair is centred.
			float width = _cri.width + _txtCount.TotalWidth;
			_cri.transform.localPosition = new Vector3((width - _cri.width) * 0.5f, _cri.transform.localPosition.y, _cri.transform.localPosition.z);
			_txtCount.transform.localPosition = new Vector3((-width + _txtCount.TotalWidth) * 0.5f, _txtCount.transform.localPosition.y, _txtCount.transform.localPosition.z);
		}
		else {
			_cri.gameObject.SetActive(false);
			// Nulling `_cri` makes `SetAlphas` skip the hidden badge.
			_cri = null;
		}
	}

	protected override void SetScaleAction(bool scale)
	{	
		if(!scale) {
			return;
		}
		
		_scaleTrans.transform.localScale = Vector3.one * 1.2f;
	}
	
	protected override void SetAlphas(float alpha)
	{
		base.SetAlphas(alpha);
		if(_cri != null) {
			_cri.SetColor(new Color(_cri.Color.r, _cri.Color.g, _cri.Color.b, alpha));
		}
	}
}
