/*
 * Base for a scrolling text banner clipped to a 480 by 52 box around _container. While opened,
 * Update moves _txtRoll left by 50 units per second, clips it again and takes the distance off
 * _length. Once _length reaches 0 or below, the manager closes the container. CloseProccess
 * destroys it and then calls _onRollOver if one is set.
 */
using OBTARIX;
using System;
using UnityEngine;

public class UIRollBase : UIContainerBase
{
	#region Constant
	protected const int Width = 480;
    protected const int Height = 52;
	#endregion Constant

	protected System.Action _onRollOver = null;

	protected Transform _container = null;
	protected SpriteText _txtRoll = null;

	#region - Calc ClippingRect-
	protected Rect3D _clippingRect;
	#endregion 

	protected float _length = 0;

	public UIRollBase()
	{
	}	

	protected override void SetChild()
	{
		base.SetChild();

		this._container = transform.FindChild("_container");
		this._txtRoll = UIContainerRoot.FindChildComponent <SpriteText> (this._container, "_txtRoll");
	}


	protected override void _Awake()
	{	
	}

	void Update()
	{
		if (!_isOpened)
			return;

		// _length starts at 0, so unless a subclass sets it the banner closes on its first opened
		// frame.
		if(_length <= 0)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer (_name);
			return;
		}

		// Clipping is lifted before the text moves and applied again afterwards with the stored
		// rect.
		_txtRoll.Unclip();
		
		float dis = Time.deltaTime * 50;

		Vector3 rollPos = _txtRoll.transform.localPosition;
		rollPos.x -= dis;
		_txtRoll.transform.localPosition = rollPos;
		

		_txtRoll.ClippingRect	= _clippingRect;

		_length -= dis;
	}

	protected void CalcClippingRect()
	{
		_clippingRect.FromPoints(   // clipping rect는 회전과 Scale이 고정됨으로, 2개 vector까지만 계산해도 면이 나옴

		new Vector3(-Width/2, Height/2, 0),   // quad left top
		new Vector3(Width/2, Height/2, 0),    // quad right top
		new Vector3(-Width/2, -Height/2, 0)  // quad left bottom
		);

		_clippingRect.MultFast(_container.localToWorldMatrix);    // rect에 Matrix를 곱해서 최종 world 좌표계에서의 좌표로 명시해야 한다.
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer (_name);

		if(_onRollOver != null)
			_onRollOver();
	}
}
