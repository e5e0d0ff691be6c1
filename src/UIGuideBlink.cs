/*
 * Shows a looping fading highlight that follows a game object for a guide step. Create builds the
 * container by name, and Setup stores the target, offset and lifetime, shows one of three child
 * images with an endless color loop, places the container and opens it. Each frame, Update counts
 * elapsed time against the lifetime and LateUpdate moves the container to follow the target. When
 * the time is up, Close is called, and CloseProccess asks the UI manager to destroy the container
 * by its name.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;

public class UIGuideBlink : UIContainerBase
{
	public enum ImgType{
		Circle,
		Rect,
		RoundButton,
	}

	private Transform _container;
	protected PackedSprite _imgCircleBlink ;
	protected BTButton _imgRectBlink ;
	protected BTButton _imgRoundButtonBlink ;

	protected AutoSpriteBase	_selectedImg ;

	protected GameObject 	_targetObject ;
	protected Vector3 		_offSet ;
	protected float 		_aliveTime ;
	protected float			_currentAliveTime ;

	public static string GetDefaultName()
	{
		return "UIGuideBlink" ;
	}

	/// <summary>
	/// The sequence name is appended after an underscore, e.g. "step1" gives "UIGuideBlink_step1",
	/// so each sequence gets its own container name.
	/// </summary>
	public static string GetName(string seqName)
	{
		return GetDefaultName() + "_" + seqName ;
	}
	
	public static UIGuideBlink Create(string seqName, GameObject targetObject, Vector3 offset, Vector2 size, float aliveTime, ImgType imgType)
	{
		UIGuideBlink guideBlink = (UIGuideBlink)UIContainerBase.Create<UIGuideBlink>(GetName(seqName), 351122, false);
		
		guideBlink.Setup(targetObject, offset, size, aliveTime, imgType);
		
		return guideBlink ;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false ;
	}
	
	protected override void SetChild()
	{
		// 할당 단계
		_container 					= transform.FindChild("_container") ;
		_imgCircleBlink				= UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgCircleBlink") ;
		_imgRectBlink				= UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgRectBlink") ;
		_imgRoundButtonBlink		= UIContainerRoot.FindChildComponent<BTButton>(_container, "_imgRoundButtonBlink") ;
	}

	protected void Setup(GameObject targetObject, Vector3 offset, Vector2 size, float aliveTime, ImgType imgType)
	{
		_targetObject 		= targetObject ;
		_offSet				= offset ;
		
		_aliveTime 			= aliveTime ;
		_currentAliveTime	= 0 ;
		
		// The image is chosen and sized before the first positioning and Open, so the container
		// opens already showing the right image.
		SetSelect(imgType, size) ;

		UpdatePosition() ;
		
		Open() ;
	}

	protected void SetSelect( ImgType imgType, Vector2 size )
	{
		// All three images are hidden first so only the chosen one is visible; for a value outside
		// the enum it returns here with every image hidden and no tween started.
		_selectedImg = null ;

		
		_imgCircleBlink.gameObject.SetActive(false) ;
		_imgRectBlink.gameObject.SetActive(false) ;
		_imgRoundButtonBlink.gameObject.SetActive(false) ;
		
		switch (imgType)
		{
			case ImgType.Circle: _selectedImg = _imgCircleBlink ; break ;
			case ImgType.RoundButton: _selectedImg = _imgRoundButtonBlink ; break ;
			case ImgType.Rect: _selectedImg = _imgRectBlink ; break ;
			default: return ;
		}


		_selectedImg.gameObject.SetActive(true) ;

		// Resizing happens only if at least one component is positive: (0,0) keeps the image's own
		// size, while (50,0) calls SetSize(50,0).
		if(size.x > 0.0f || size.y > 0.0f )
		{
			_selectedImg.SetSize( size.x,size.y ) ;
			_selectedImg.UpdateUVs() ;
		}

		// Fades the color toward white at 0.3 alpha over 0.8 seconds linearly, restarting from the
		// start color forever because loops is -1; the tween is kept in _hotweenList.
		Tweener tween = HOTween.To(_selectedImg, 0.8f, new TweenParms().Prop("Color", new PlugColor(new Color(1,1,1,0.3f))).Ease(EaseType.Linear).Loops(-1, LoopType.Restart)) ;
		_hotweenList.Add(tween) ;
	}

	protected void Update()
	{
		TimeUpdate() ;
	}

	protected void TimeUpdate()
	{
		// With _aliveTime 2, the count grows by the frame time until it reaches 2, and Close is
		// called on the following frame.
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

	/// <summary>
	/// Positioning runs in LateUpdate so the container follows where the target ended up after this
	/// frame's Update calls.
	/// </summary>
	protected void LateUpdate()
	{
		UpdatePosition() ;
	}

	protected void UpdatePosition()
	{
		// The container first takes the target's world position, then the offset is added in local
		// space; with no target, the offset alone becomes the local position.
		if( _targetObject != null )
		{
			_container.position = _targetObject.transform.position ;
			_container.localPosition += _offSet ;
		}
		else
		{
			_container.localPosition = _offSet ;
		}
	}

	protected override void CloseProccess()
	{
		// The name passed to the manager is the one built by GetName.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name) ;
	}
}
