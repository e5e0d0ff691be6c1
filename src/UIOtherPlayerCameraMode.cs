/*
 * Shows a message at the lower centre while the main camera follows another object, and returns
 * the camera to the player's hero when the window closes. Create loads the container and calls
 * Setup, which anchors the text panel, fills in the message and switches the camera's follow
 * target.
 */
using UnityEngine;

public class UIOtherPlayerCameraMode : UIContainerBase {
	protected Transform _lowerCenterContainer;
	protected UIButton _btnBg;
	protected SpriteText _txtMent;
	public static string GetDefaultName() { return "UIOtherPlayerCameraMode"; }
	/// <summary>
	/// Sets the back-input flag to false for this window.
	/// </summary>
	protected override void SetActivatedInputBack() { _IsActivatedInputBack = false; }
	#region Create & Close & Destroy
	public static UIOtherPlayerCameraMode Create(string ment, GameObject target)
	{
		UIOtherPlayerCameraMode kUIOtherPlayerCameraModeWnd = UIContainerBase.Create<UIOtherPlayerCameraMode>( GetDefaultName(), 351147, false, null );
		kUIOtherPlayerCameraModeWnd.Setup(ment, target);
		return kUIOtherPlayerCameraModeWnd;
	}
	protected override void SetChild()
	{
		base.SetChild();
		
		_btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");
		_lowerCenterContainer = transform.FindChild("_lowerCenterContainer");
		_txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
	}

	#endregion

	public void Setup (string ment, GameObject target)
	{
		UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

		if( _txtMent!=null)
			_txtMent.Text = ment;

		SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(target, false);
	}

	protected override void CloseProccess ()
	{
		// Points the camera back at the hero's actor root, undoing the target set in Setup.
		SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);
	}
}
