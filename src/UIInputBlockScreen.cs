/*
 * Puts a full-screen button over the UI to catch input, with an alpha that can fade. Create reuses
 * the registered container if there is one and builds a new one otherwise. Either way it runs
 * Setup again, which moves the screen to the given z depth, sets the start alpha and, when
 * fadeTime is positive, tweens the alpha to endAlpha.
 */
using UnityEngine;

public class UIInputBlockScreen : UIContainerBase
{
	//intput trap
	protected UIButton _btnBlock;
	
	public UIInputBlockScreen()
	{
		
	}
	
	public static string GetDefaultName()
	{
		string defabName = "UIInputBlockScreen";
		return defabName;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	public static UIInputBlockScreen Create(float zPosition, float startAlpha, float endAlpha, float fadeTime)
	{
		UIInputBlockScreen ui = null;

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			ui = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName())) as UIInputBlockScreen;
		}
		else
		{
			ui = Create<UIInputBlockScreen> (GetDefaultName(), 351124, false);			
		}

		ui.Setup(zPosition, startAlpha, endAlpha, fadeTime);
		
		return ui;
	}

	protected override void SetChild()
	{
		_btnBlock = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBlock");
	}

	protected void Setup(float zPosition, float startAlpha, float endAlpha, float fadeTime)
	{
		transform.position = new Vector3(0.0f, 0.0f, zPosition);

		_btnBlock.SetColor(new Color(1.0f, 1.0f, 1.0f, startAlpha));

		if(fadeTime > 0.0f)
		{
			// Any running fade on the button is killed first, so repeated Create calls do not
			// leave two tweens fighting over the colour. With fadeTime at 0 the alpha stays at
			// startAlpha.
			Holoville.HOTween.HOTween.Kill(_btnBlock);
			Holoville.HOTween.Tweener tween = Holoville.HOTween.HOTween.To(_btnBlock, fadeTime, new Holoville.HOTween.TweenParms().Prop("Color", new Color(1.0f, 1.0f, 1.0f, endAlpha) ));
			_hotweenList.Add(tween);
		}
	}
}
