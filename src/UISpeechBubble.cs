/*
 * Shows a timed speech bubble that follows an object in the world. Create names the container
 * after the target's unique code and passes the text, or a localization code, to Setup. Setup
 * picks a balloon style from the target's type: escort NPC, boss monster, or normal for anything
 * else. It then applies that style's layout from the Util tables, sets the text, places the bubble
 * and opens it. Each LateUpdate counts the display time down and keeps the bubble over the target
 * while the target exists. It closes when the time runs out or the target is gone, and closing
 * destroys the container.
 */
using UnityEngine;
using BubbleMent;

public class UISpeechBubble : UIContainerBase 
{
	protected PackedSprite _imgSpeak = null;
	protected SpriteText _txtContents = null;

	/// <summary>
	/// Seconds left on screen, seeded from showTime and reduced by Time.deltaTime every LateUpdate.
	/// </summary>
	private float _currTime = 0;
	private ObjectBase _targetObj = null;
	private Vector3 _offSet = Vector3.zero;
	/// <summary>
	/// Stays End until Setup picks a style; SetBalloon uses its int value as an index into the Util
	/// layout tables.
	/// </summary>
	private eBalloonType _balloonType = eBalloonType.End;


	public UISpeechBubble() : base()
	{

	}

	public static new string GetDefaultName()
	{
		string defaultName = "UISpeechBubble";
		return defaultName;
	}

	public static UISpeechBubble Create( ObjectBase targetObj, Vector3 offSet, string contents, float showTime )
	{
		// Appending the target's unique code gives each target its own container name.
		UISpeechBubble container = Create<UISpeechBubble>( GetDefaultName() + targetObj._UniqueCode, (uint)UI.eBalloon, false, null );
		container.Setup( targetObj, offSet, contents, showTime );

		return container;
	}

	public static UISpeechBubble Create( ObjectBase targetObj, Vector3 offSet, int code, float showTime )
	{
		UISpeechBubble container = Create<UISpeechBubble>( GetDefaultName() + targetObj._UniqueCode, (uint)UI.eBalloon, false, null );

		container.Setup( targetObj, offSet, code, showTime );

		return container;
	}

	protected override void OpenProccess()
	{
		// Starting at 0.95 and tweening to 1 over 0.5 s with an elastic ease makes the bubble pop
		// in; the tween goes into _hotweenList.
		_imgSpeak.transform.localScale = Vector3.one * 0.95f;
		Holoville.HOTween.Tweener action = Holoville.HOTween.HOTween.To( _imgSpeak.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one ).Ease( Holoville.HOTween.EaseType.EaseOutElastic ) );
		_hotweenList.Add( action );
	}

	protected override void CloseProccess()
	{
		// The container is destroyed rather than hidden, so a bubble is never reused after it
		// closes.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgSpeak = UIContainerRoot.FindChildComponent<PackedSprite>( this.transform, "_imgSpeak" );
		// The text is looked up under the balloon sprite, and Setup and SetBalloon rely on both
		// references being found.
		_txtContents = UIContainerRoot.FindChildComponent<SpriteText>( _imgSpeak.transform, "_txtContents" );
	}

	public void Setup( ObjectBase targetObj, Vector3 offSet, int code, float showTime )
	{
		string ment = LocalizationUtil.GetMent( code );
		Setup( targetObj, offSet, ment, showTime );
	}

	public void Setup( ObjectBase targetObj, Vector3 offSet, string contents, float showTime  )
	{
		// With no target, Setup returns before any field is set and never calls Open.
		if( targetObj == null )
			return;

		_targetObj = targetObj;
		_offSet = offSet;
		_currTime = showTime;

		if( targetObj is EscortNpc )
		{
			_balloonType = eBalloonType.NPC;
			// Escort NPCs ignore the caller's offset and use the shared escort height;
			// UpdatePosition also adds the NPC's _Height.
			_offSet = new Vector3( 0, EscortNpcUtil._EscortOffset, 0 );
		}
		else if( targetObj is MonsterRootBase )
		{
			MonsterRootBase targetMonster = (MonsterRootBase)targetObj;

			if( targetMonster != null &&
				targetMonster.IsBossMonster() )
			{
				_balloonType = eBalloonType.BOSS;
				_txtContents.SetColor( Color.white );
				// Zeroes the text's x and y but keeps its own z, so its draw depth stays the same.
				Vector3 temp = Vector3.zero;
				temp.z = _txtContents.transform.localPosition.z;
				_txtContents.transform.localPosition = temp;
			}
			else
			{
				_balloonType = eBalloonType.NORMAL;
			}
		}
		else
		{
			_balloonType = eBalloonType.NORMAL;
		}

		// The style is applied before the text is set, so the text is laid out with this style's
		// max width.
		SetBalloon();

		// Null or empty contents leave the label's existing text unchanged.
		if( !string.IsNullOrEmpty( contents ) )
		{
			_txtContents.Text = contents;
		}


		// Placing the bubble before Open keeps it from showing for a frame at a stale position.
		UpdatePosition();

		Open();
	}

	void SetBalloon()
	{
		if( _imgSpeak != null )
		{
			_imgSpeak.PlayAnim( (int)_balloonType );
			_imgSpeak.gameObject.transform.localPosition = Util._BalloonPos[(int)_balloonType];
			_imgSpeak.SetSize( Util._BalloonSize[(int)_balloonType].x, Util._BalloonSize[(int)_balloonType].y );

			if( _txtContents != null )
			{
				_txtContents.gameObject.transform.localPosition = Util._TextPos[(int)_balloonType];

				// The text width limit is the balloon width minus a per-style gap; for example, a
				// width of 300 with a gap of 40 allows 260.
				_txtContents.SetMaxWidth( Util._BalloonSize[(int)_balloonType].x - Util._txtWidthGap[(int)_balloonType] );

				if( _balloonType == eBalloonType.BOSS )
				{
					_txtContents.SetColor( Util._txtBossMentColor );
				}
				else
				{
					_txtContents.SetColor( Util._txtDefualtColor );
				}
			}
		}
	}

	private void LateUpdate()
	{
		_currTime -= Time.deltaTime;

		// Expiry wins even if the target is alive; otherwise IsDestoryTargetObject closes the
		// bubble itself and skips repositioning when the target is gone.
		if( _currTime <= 0 )
		{
			Close();
		}
		else if( !IsDestoryTargetObject() )
		{
			UpdatePosition();
		}

		UpdateVisible();
	}

	private void UpdateVisible()
	{
		bool isActive = ( SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() ||
						SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove );

		// The bubble is hidden while isActive is true, and SetActive is called only when the state
		// must change: hide wanted while shown, or show wanted while hidden.
		if( isActive == _imgSpeak.gameObject.activeInHierarchy )
			_imgSpeak.gameObject.SetActive( !isActive );
	}

	protected void UpdatePosition()
	{
		Vector3 position;
		if( _balloonType == eBalloonType.NPC )
		{
			Vector3 heightOffset = _offSet;
			heightOffset.y += _targetObj._Height;
			position = UIControlManager.PositionToUICoordinate( _targetObj.transform.position + heightOffset, _UIConainerInfo._UILayer );
		}
		else
		{
			Vector3 targetObjPosition = _targetObj.transform.position + _offSet;
			position = UIControlManager.PositionToUICoordinate( targetObjPosition, _UIConainerInfo._UILayer );
		}

		// Adds y − 500 to z: at y = 100 z drops by 400, and at y = 300 by 200, so bubbles higher
		// on screen get a larger z.
		position.z -= 500f - position.y;

		transform.position = position;
	}

	protected bool IsDestoryTargetObject()
	{
		// Unity's overloaded null comparison also treats a destroyed target as null here.
		if( _targetObj == null )
		{
			Close();
			return true;
		}

		return false;
	}
}
