/*
 * Plays a splash logo on a background tinted with the given color. The logo fades in over 0.8 s,
 * stays for renderTime, then fades out over 0.8 s, after which _IsComplete turns true for callers
 * to poll. With renderTime 2, the flag is set about 3.6 s after Setup.
 */
using UnityEngine;
using Holoville.HOTween;

//CI 로고
public class UICILogo : UIContainerBase
{
	protected PackedSprite _imgBg;
	protected SimpleSprite _imgCI;
	
	public bool _IsComplete {get; protected set;}

	public static string GetDefaultName()
	{
		return "UICILogo";
	}
	
	protected override void CloseProccess ()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UICILogo Create(string subName, int imgPathKey, float renderTime, Color bgColor)
	{
		// The sub-name is appended to the default name, so each logo gets its own container name.
		UICILogo uiContainer = Create<UICILogo>(GameUtil.MakeString(GetDefaultName(), "_", subName), 351074);
		uiContainer.Setup(imgPathKey, renderTime, bgColor);
		return uiContainer;
	}
	
	protected override void SetActivatedInputBack ()
	{
		// Back input is not handled while the logo plays.
		_IsActivatedInputBack = false;
	}
	
	protected override void SetChild ()
	{
		base.SetChild ();
		
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
		_imgCI = FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgCI");
	}
	
	public void Setup(int imgPathKey, float renderTime, Color bgColor)
	{
		_IsComplete = false;
		_imgBg.Color = bgColor;
		SetImg(imgPathKey);
		PlayCIAnim(renderTime);
		
		Open();
	}

	private void SetImg(int imgPathKey)
	{
		Texture2D resource = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(imgPathKey) as Texture2D;
		
		// If the resource is missing or not a texture, the image is left unchanged, but the fade
		// still runs and completes.
		if (resource != null)
		{
			SetSpriteTexture(_imgCI, resource, resource.width, resource.height);
		}
	}
	
	private void PlayCIAnim(float renderTime)
	{
		_imgCI.Color = new Color(1f, 1f, 1f, 0f);
		
		// The fade-out is created inside the fade-in's completion callback, with renderTime as its
		// delay; both tweens go into _hotweenList.
		var t = HOTween.To(_imgCI, 0.8f, 
						new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f))
						.OnComplete(
							()=>
							{
								var t2 = HOTween.To(_imgCI, 0.8f, 
												new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 0f))
												.Delay(renderTime)
												.OnComplete(() => 
															{
																_IsComplete = true;
															}
															)
												);	
								_hotweenList.Add(t2);
							}
						)
						);	
		_hotweenList.Add(t);
	}	
}
