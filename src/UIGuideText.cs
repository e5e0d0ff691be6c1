/*
 * Shows a localized message on a background sized to fit the text, anchored to a transform for a
 * guide step. Create builds the container with a name taken from the uid. Init sets the text's
 * maximum width, fills in the message, then selects and sizes the scroll or speech bubble
 * background, stores the target, offset and lifetime, and opens the container. OpenProccess pops
 * the container from 0.8 to full scale. Each frame the lifetime is counted and the container
 * follows its target, and CloseProccess has the UI manager destroy it by name.
 */
using System.Text;
using UnityEngine;
using Holoville.HOTween;

public class UIGuideText : UIContainerBase
{
	public enum BGType{
		Scroll,
		Speechbubble_r,
		Speechbubble_l,
	}
	
	private Transform 			_container;
	private BTButton			_imgBgScroll ;
	private BTButton			_imgBgSpeechBubble ;
	private SpriteText			_txtMent ;

	private Vector3				_offset ;
	private Transform			_targetObject ;

	protected float 			_aliveTime ;
	protected float				_currentAliveTime ;
	
	/// <summary>
	/// For example, uid "7" gives "UIGuideText_7", so each uid gets its own container.
	/// </summary>
	public static string GetDefaultName(string uid)
	{
		StringBuilder strBuilder = new StringBuilder("UIGuideText_") ;
		strBuilder.Append(uid);
		return strBuilder.ToString() ;
	}
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false ;
	}
	protected override void SetChild()
	{
		// 할당 단계
		_container = transform.FindChild ("_container");

		_imgBgScroll		= UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBgScroll") ;
		_imgBgSpeechBubble	= UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgBgSpeechBubble") ;

		_txtMent			= UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtMent") ;
	}
	/// <summary>
	/// The background defaults to the scroll when bgType is not given.
	/// </summary>
	public static UIGuideText Create(int width, int mentCode, Transform targetObj, Vector3 offset, float aliveTime, string uidName, BGType bgType = BGType.Scroll)
	{
		UIGuideText uiGuideText = UIContainerBase.Create<UIGuideText>(GetDefaultName(uidName), 351123, false);
		uiGuideText.Init(width, mentCode, targetObj, offset, aliveTime, bgType);
		return uiGuideText ;
	}

	// 최대 width값은 변할 수 있음.
	public void Init(int width, int mentCode, Transform targetObj, Vector3 offset, float aliveTime, BGType bgType)
	{
		_txtMent.SetMaxWidth(width);

		// The message is looked up by its code and passed through FontReplace with a color tag;
		// the resulting text is applied, and its font size too when that is positive.
		string ment = LocalizationUtil.GetMent( mentCode ) ;
		Constants.FontReplace text = new Constants.FontReplace( ment, "[#593f32]" );
		_txtMent.Text = text._NewText;
		if( 0 < text._fontSize )
		{
			_txtMent.SetCharacterSize( text._fontSize );
		}

		// The size is read after the text and character size are set, so the background fits the
		// final layout.
		Vector2 txtSize = _txtMent.Size;
		
		switch( bgType )
		{
			case BGType.Scroll:
				_imgBgScroll.gameObject.SetActive(true);
				_imgBgSpeechBubble.gameObject.SetActive(false);
				// The scroll pads the text by 200 in width and 60 in height, e.g. text of 300x40
				// gives a 500x100 background.
				_imgBgScroll.SetSize(txtSize.x + 200, txtSize.y + 60);
				break;
			case BGType.Speechbubble_l :
				_imgBgScroll.gameObject.SetActive(false);
				_imgBgSpeechBubble.gameObject.SetActive(true);
				// Both bubbles pad by 100x50 and share one object; right mirrors it with x scale
				// -1, so left must set the scale back to 1 in case an earlier call flipped it.
				_imgBgSpeechBubble.transform.localScale = new Vector3(1, 1, 1);
				_imgBgSpeechBubble.SetSize(txtSize.x + 100, txtSize.y + 50);
				break;
			case BGType.Speechbubble_r :
				_imgBgScroll.gameObject.SetActive(false);
				_imgBgSpeechBubble.gameObject.SetActive(true);
				_imgBgSpeechBubble.transform.localScale = new Vector3(-1, 1, 1);
				_imgBgSpeechBubble.SetSize(txtSize.x + 100, txtSize.y + 50);
				break;
		}
		
		_targetObject = targetObj ;
		_offset = offset ;

		_aliveTime 			= aliveTime ;
		_currentAliveTime	= 0 ;

		Open() ;
	}

	protected override void OpenProccess()
	{
		// The container starts at 0.8 scale and eases to 1 over 0.3 seconds; EaseOutBack
		// overshoots slightly before settling.
		_container.localScale = new Vector3(0.8f, 0.8f, 1);
		Tweener tween = HOTween.To(_container, 0.3f, new TweenParms().Prop("localScale", new Vector3(1,1,1)).Ease(EaseType.EaseOutBack)) ;
		_hotweenList.Add(tween);
	}

	protected void Update()
	{
		TimeUpdate() ;
	}
	
	protected void TimeUpdate()
	{
		// With _aliveTime 3, Close is called on the first frame after the count reaches 3.
		if(_aliveTime >= 0.0f)	// 무한은 -1
		{
			if(_currentAliveTime < _aliveTime)
			{
				_currentAliveTime += Time.deltaTime ;
			}
			else
			{
				Close() ;
			}
		}
	}
	
	protected void LateUpdate()
	{
		UpdatePosition() ;
	}
	
	protected void UpdatePosition()
	{
		// With a target, the container takes its world position and then adds the offset locally;
		// without one, the offset alone becomes the local position.
		if( _targetObject != null )
		{
			_container.position = _targetObject.position ;
			_container.localPosition += _offset ;
		}
		else
		{
			_container.localPosition = _offset ;
		}
	}
	
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name) ;
	}
	
}
