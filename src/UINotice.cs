/*
 * Shows a single on-screen notice line with a localized message, colors it and fades it out.
 * Create reuses the existing UINotice container when one exists and only reruns Setup. Setup
 * positions the text for the current scene and stores whether placeholders get replaced.
 * ShowNotice kills any running tween on the text, sets the new text and color, and starts a fade
 * that ends in HideNotice. HideNotice makes the text transparent and clears _CurMent and the
 * _isAbsolute lock.
 */
using UnityEngine;
using Holoville.HOTween;

/*
 * class :공지.
 * */
public class UINotice : UIContainerBase 
{
	/// <summary>
	/// Each value is passed as a ment code to LocalizationUtil.GetMent. None has no case in
	/// ShowNotice.
	/// </summary>
	public enum NoticeMent
	{
		None = 0,
		Recovery =		920402001,
		ManaLack =		920403001,
		NotAvailable =	920403002,
		DistantParty =	920202801,
		ArenaBuff =		920403003,
		GuideArrow =	920406001,
		ImminentSpawnTime = 920402002,
		BossRelay_MaxSpawn = 920235202,
	}

	// 공지 정보.
	public NoticeMent _CurMent { get; protected set; }
	
	// 전용 변수.
	protected SpriteText _txtNotice = null;
	protected bool _isReplace = false;
	/// <summary>
	/// Set by ImminentSpawnTime and cleared only by HideNotice. While it is true,
	/// ShowNotice(NoticeMent) returns at once.
	/// </summary>
	protected bool _isAbsolute = false;
	
	#region container function.

	// container 반환.
	public static string GetDefaultName()
	{
		string defaultName = "UINotice";
		return defaultName;
	}
	
	// notice 초기화.
	public static UINotice Create(bool replace = false)
	{
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
        {
            UINotice notice = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UINotice;
            if (notice != null)
            {
                notice.Setup(replace);
            }

            // Returns null if the found container is not a UINotice.
            return notice;
        }

		UINotice uiBase = UIContainerBase.Create<UINotice>(GetDefaultName(), 351045);
		uiBase.Setup(replace);
		return uiBase;
	}
	
	// 기본 back key 스택 사용여부 필터.
	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	// 공지 셋팅.
	public void Setup(bool replace)
	{
		// 공지 거리조정.
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.PvpField:
		case SceneType.ModeInfinity:
			this._txtNotice.transform.localPosition = new Vector3(0.0f, 225.0f, 0.0f);
			break;
		case SceneType.ModeBossRelay:
			
			// Boss relay anchors the text to upper center, moves it 150 down from there and uses
			// character size 29.
			UIContainerBase.SetAnchorPosition(this._txtNotice.transform, UIConstants.Anchor.Upper_Center);
			this._txtNotice.transform.localPosition = new Vector3(0.0f, this._txtNotice.transform.localPosition.y - 150f, 0.0f);
			this._txtNotice.SetCharacterSize(29);
		
			break;
		default:
			this._txtNotice.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
			break;
		}
		
		// Takes effect only on later ShowNotice calls.
		this._isReplace = replace;
	}
	
	// 구성원 셋팅.
	protected override void SetChild()
	{
		this._txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_txtNotice");
	}
	
	#endregion
	
	#region child function.
	
	// 공지 나타내기.
	public void ShowNotice(NoticeMent ment, string[] replaceMent = null)
	{
		if (this._isAbsolute == true)
			return;
		
		// Stops the previous fade so that its HideNotice callback cannot clear the new text.
		HOTween.Kill(this._txtNotice);
		
		string text = LocalizationUtil.GetMent((int)ment);
		
		// Placeholders are filled only when the notice was set up with replace and values are
		// given.
		if (this._isReplace && replaceMent != null)
		{
			Constants.StringReplace stringEditor = new Constants.StringReplace(text, replaceMent);
			this._txtNotice.Text = stringEditor._NewText;
		}
		else
		{
			this._txtNotice.Text = text;
		}
		
		Tweener tweenable = null;
		switch(ment)
		{
		case NoticeMent.Recovery:
			// Each timed case sets a color and holds it for 1.2 s (1 s for ImminentSpawnTime and
			// BossRelay_MaxSpawn). It then fades the alpha to 0 over 0.3 s with the RGB target
			// kept, and calls HideNotice.
			this._txtNotice.SetColor(new Color(0f, 1f, 0.1882f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.DistantParty:
			this._txtNotice.SetColor(new Color(0f, 0.7f, 1f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.ManaLack:
			this._txtNotice.SetColor(new Color(1f, 0.0039f, 0.0039f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.NotAvailable:
			this._txtNotice.SetColor(new Color(1f, 0.0039f, 0.0039f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.ArenaBuff:
			this._txtNotice.SetColor(new Color(0f, 1f, 0.1882f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.ImminentSpawnTime:
			this._isAbsolute = true;
			this._txtNotice.SetColor(new Color(1f, 0.0039f, 0.0039f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.GuideArrow:
			this._txtNotice.SetColor(new Color(1f, 0.0039f, 0.0039f, 1f));
			
			// GuideArrow pulses alpha between 1 and 0.5 forever and never hides itself. Only
			// another ShowNotice or HideNotice stops it.
			tweenable = HOTween.To(this._txtNotice, 1f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0.5f)).Loops(-1, LoopType.YoyoInverse));
			this._hotweenList.Add(tweenable);
			break;
		case NoticeMent.BossRelay_MaxSpawn:
		this._txtNotice.SetColor(new Color(0.949f, 0.054f, 0.09f, 1f));
			
			tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1f).OnComplete(this.HideNotice));
			this._hotweenList.Add(tweenable);
			break;
		}
		
		// A value with no case, such as None, still changes the text but keeps the previous color
		// and tween state.
		this._CurMent = ment;
	}
	
	// 커스텀 메시지 나타내기.
	public void ShowNotice(int mentCode)
	{
		// Unlike the enum overload, this one ignores _isAbsolute, leaves _CurMent unchanged, and
		// always uses red with a 1.2 s hold.
		HOTween.Kill(this._txtNotice);
		
		this._txtNotice.Text =  LocalizationUtil.GetMent(mentCode);
			
		this._txtNotice.SetColor(new Color(1f, 0.0039f, 0.0039f, 1f));
	
		Tweener tweenable = HOTween.To(this._txtNotice, 0.3f, new TweenParms().Prop("Color", new Color(this._txtNotice.Color.r, this._txtNotice.Color.g, this._txtNotice.Color.b, 0f)).Delay(1.2f).OnComplete(this.HideNotice));
		this._hotweenList.Add(tweenable);
	}
	
	// 사라지게 처리.
	public void HideNotice()
	{
		HOTween.Kill(this._txtNotice);
		// Transparent black hides the text without clearing it.
		this._txtNotice.SetColor(new Color(0f, 0f, 0f, 0f));
		this._CurMent = NoticeMent.None;
		
		this._isAbsolute = false;		
	}

    protected void Update()
    {
    }
	
	#endregion
}
