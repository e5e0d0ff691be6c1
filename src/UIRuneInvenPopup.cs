/*
 * Shows a small popup with a rune's name and option text at a given screen point, kept inside the
 * screen horizontally. Create first closes any container open under the same name, then builds a
 * new popup and calls Setup. Setup fills both texts, opens the popup and plays the transform
 * effect. Releasing the mouse button anywhere runs CloseProccess, which removes the container from
 * the UI manager.
 */
using UnityEngine;

public class UIRuneInvenPopup : UIContainerBase
{
	protected UIButton 				_btnBg;
	protected BTButton				_btnInBg;
	protected SpriteText 			_txtTitle;
	protected SpriteText 			_txtOption;
	
	private Rune _rune = null;

	public static string GetDefaultName()
	{
		return "UIRuneInvenPopup";
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	public static UIRuneInvenPopup Create(Rune rune, Vector3 displayPos)
	{
		// Only one popup exists at a time, because any container already open under the default
		// name is closed before the new one is made.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			// 하나만 보여준다
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()).Close();
		}
		
		UIRuneInvenPopup root = Create<UIRuneInvenPopup>(GetDefaultName(), 351175, false);
		root.Setup(rune, displayPos);
		return root;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}
	
	protected override void SetChild() 
	{
		base.SetChild();
		
		_btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");
		
		if (_btnBg != null)
		{
			_btnInBg				= UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnInBg");
			
			_txtTitle				= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitle");
			_txtOption				= UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtOption");
		}
	}
	
	public void Setup(Rune rune, Vector3 displayPos)
	{
		_rune = rune;
		// A null rune returns before SetPosition and Open, so the popup is created but never
		// opened.
		if(_rune == null)
			return;
		
		SetPosition(displayPos);
		
		SetRuneName();
		SetRuneBuffOption();
		
		Open();
		
		UIContainerRoot.TransformEffect(transform, null);
	}
	
	private void SetRuneName()
	{
		string runeName = _rune.GetTableInfo().GetRuneName();
		_txtTitle.Text = runeName;
	}
	
	private void SetRuneBuffOption()
	{
		string txtOption = string.Empty;
		string option = _rune.GetTableInfo().GetOptionMent();
		
		int type = _rune.GetTableInfo().GetOptionValueType();
		// Option type 1 shows an integer and type 2 a float with a percent sign; any other type
		// leaves the option text empty. For example, option "ATK" with an integer value of 5 gives
		// "ATK [#06ff00]+5".
		switch (type)
		{
			case 1:
			{
				int valueInt = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<int>(_rune);
				txtOption = option + " " + "[#06ff00]" + '+' + valueInt;
				break;
			}
			case 2:
			{
				float valueFloat = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<float>(_rune);
				txtOption = option + " " + "[#06ff00]" + '+' + valueFloat + '%';
				break;
			}
		}

		_txtOption.Text = txtOption;
	}
	
	public void SetPosition(Vector3 displayPos)
	{
		// 위치 보정 
		Vector3 localPos = this.transform.position;
		localPos.x = displayPos.x;
		localPos.y = displayPos.y;
		
		this.transform.position = localPos;

		// 화면 밖으로 나가지 못하도록 
		int screenWidth = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / 2;
		
		Vector3 localPos2 = _btnBg.transform.position;	// 상대좌표 x 이기 때문에 월드좌표
		float rightPixel = localPos2.x + (_btnBg.width * 0.5f);
		int moveValueRight = screenWidth - (int)rightPixel;
		
		// For example, x 600 with width 200 gives a right edge of 700 and a move value of -60, so
		// x becomes 540.
		if(moveValueRight < 0)
		{
			localPos2.x -= Mathf.Abs(moveValueRight);
		}

		screenWidth = -screenWidth;
		float leftPixel = localPos2.x - (_btnBg.width * 0.5f);
		int moveValueLeft = screenWidth - (int)leftPixel;
		
		// This mirrors the right-edge check: x -600 with width 200 gives a left edge of -700 and a
		// move value of 60, so x becomes -540.
		if(moveValueLeft > 0)
		{
			localPos2.x += Mathf.Abs(moveValueLeft);
		}

		_btnBg.transform.position = localPos2;
	}
	
	public void Update()
	{
		// Any release of the primary mouse button closes the popup, wherever the release happens.
		if(Input.GetMouseButtonUp(0))
		{
			CloseProccess();
		}
	}
}
