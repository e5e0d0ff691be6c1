/*
 * Draws a two-sided PvP heads-up display: the local hero's panel on the upper left, the remote
 * opponent's on the upper right, and a three-digit countdown in the upper center. Each panel shows
 * a class icon, level, VIP and score text, two heart icons, HP and MP bars, a network indicator
 * and a buff list. SetChild gathers each side's child objects into one InfoContainer. Setup reads
 * those references to fill in the static info and show the full round time. Callers then push
 * state through the refresh, heart and buff methods. PlayTimer followed by repeated UpdateTimer
 * calls drives the countdown from server milliseconds and fires a one-shot completion callback.
 */
using UnityEngine;
using System;
using System.Text;
using Holoville.HOTween;

public class UIModePVPHUD : UIContainerBase {
	/// <summary>
	/// Used as the HOTween duration in seconds for the effect bar to reach the new HP ratio, so
	/// with 1.3 the trailing bar takes 1.3 seconds to catch up with the HP bar.
	/// </summary>
	public float _gaugeDelay = 1.3f;                // HP게이지가 깎이는 딜레이
	/// <summary>
	/// Applied to both sides' effect bars in Setup.
	/// </summary>
	public Color _effectColor = new Color( 0.9608f, 1f, 0.2549f );

	/// <summary>
	/// Hero and Remote index _infoContainerArray; End equals the side count (2) and sizes the
	/// arrays built in SetChild.
	/// </summary>
	public enum InfoConatinerIdx {
		Hero,
		Remote,
		End,
	}
	/// <summary>
	/// Holds the child references for one side's panel, filled in SetChild; _particleGlow stays
	/// null until CreateGlowEffect makes it.
	/// </summary>
	private class InfoContainer {
		public Transform			_container;
		public PackedSprite			_imgClassBg;
		public SimpleSprite			_imgClass;
		public PackedSprite			_imgHeart1;
		public PackedSprite			_imgHeart2;
		
		public PackedSprite			_imgHPBg;
		public UIProgressBar		_progressEffect;
		public UIProgressBar		_progressHP;

		public Transform			_glowEffectContainer;
		public UIParticleController	_particleGlow;

		public PackedSprite			_imgLevelBg;
		public SpriteText			_txtLevel;

		public PackedSprite			_imgMPBg;
		public UIProgressBar		_progressMP;

		public PackedSprite			_imgNickBg;
		public SpriteText			_txtNick;

		public PackedSprite			_imgVIPBg;
		public SpriteText			_txtVIP;

		public PackedSprite			_imgGsBg;
		public SpriteText			_txtGs;

		public PackedSprite			_imgNetwork;

		public UIScrollList			_scrListBuff;

	}

	// 비표시 패러미터
	protected float					_PVPTime;
	/// <summary>
	/// Both start at 2 to match the two heart icons, and ChangeHeartAnim lowers the matching one by
	/// one on every call.
	/// </summary>
	public int _heroLife = 2;
	public int _remoteLife = 2;
	/// <summary>
	/// These hold the last values passed to RefreshHeroHP and RefreshRemoteHP, so repeated calls
	/// with unchanged numbers restart no tween; they start at 0.
	/// </summary>
	public float _heroCurHp;
	public float _heroMaxHP;
	public float _remoteCurHp;
	public float _remoteMaxHp;
	public int _curRound;

	protected Transform			_upperCenterContainer;
	protected PackedSprite		_imgTimeBg;
	/// <summary>
	/// The three digit sprites show the hundreds, tens and ones of the remaining seconds, set by
	/// SetTime.
	/// </summary>
	protected PackedSprite		_imgSecond1;
	protected PackedSprite		_imgSecond2;
	protected PackedSprite		_imgSecond3;

	private InfoContainer[]		_infoContainerArray;

	/// <summary>
	/// Server time in milliseconds at which the countdown started, set by PlayTimer; it is 0 until
	/// then.
	/// </summary>
	private long _startTimeMs;
	/// <summary>
	/// Last value passed to SetTime, kept with its fraction even though only whole digits are
	/// drawn.
	/// </summary>
	private float _curTime;
	public float _CurTime {
		get {
			return _curTime;
		}
	}
	/// <summary>
	/// Set by PlayTimer; UpdateTimer nulls it after invoking it so the callback runs once per
	/// PlayTimer.
	/// </summary>
	private Action _timeCompleteEvent;
	
	protected override void _Awake() {
		base._Awake();
		
		_curTime = 0f;
	}

	public static string GetDefaultName() { //UI 프리팹의 이름을 가져옵니다.
		return "UIModePVPHUD";
	}

	/// <summary>
	/// 생성.
	/// </summary>
	public static UIModePVPHUD Create(string remoteNick, Constants.ProtectedIntVal[] remoteLevel, int remoteVIP, int remoteClassCode, int remoteGs) { //생성 메서드입니다.
		// Loads the prefab named by GetDefaultName through the base Create<T>, then passes only
		// the opponent's data to Setup; the hero's data is read from CharacterManager inside
		// Setup.
		UIModePVPHUD containerObject = Create<UIModePVPHUD>
		(
			GetDefaultName(),
			351135,
			false,
			null
		);

		containerObject.Setup
		(
			remoteNick,
			remoteLevel,
			remoteVIP,
			remoteClassCode,
			remoteGs
		);

		return containerObject;
	}

	protected override void SetActivatedInputBack() {
		// The HUD opts out of back-key handling.
		_IsActivatedInputBack = false;
	}

	protected override void SetChild() {
		base.SetChild();

		// Every child below is looked up by name, so these names must match the prefab hierarchy.
		_upperCenterContainer = transform.FindChild( "_upperCenterContainer" );
		
		_imgTimeBg = UIContainerRoot.FindChildComponent<PackedSprite>( _upperCenterContainer, "_imgTimeBg" );
		_imgSecond1 = UIContainerRoot.FindChildComponent<PackedSprite>( _imgTimeBg.transform, "_imgSecond1" );
		_imgSecond2 = UIContainerRoot.FindChildComponent<PackedSprite>( _imgTimeBg.transform, "_imgSecond2" );
		_imgSecond3 = UIContainerRoot.FindChildComponent<PackedSprite>( _imgTimeBg.transform, "_imgSecond3" );


		// One entry per side, two in all, indexed by InfoConatinerIdx.
		_infoContainerArray = new InfoContainer[ (int)InfoConatinerIdx.End ];


		// This maps each side index to its corner container, so the loop below can resolve both
		// panels with the same code: hero upper left, remote upper right.
		Transform []			upCornerContainer = new Transform[ (int)InfoConatinerIdx.End ];
		upCornerContainer[ (int)InfoConatinerIdx.Hero ] = transform.FindChild( "_upperLeftContainer" );
		SetAnchorPosition( upCornerContainer[ (int)InfoConatinerIdx.Hero ], UIConstants.Anchor.Upper_Left );

		upCornerContainer[ (int)InfoConatinerIdx.Remote ] = transform.FindChild( "_upperRightContainer" );
		SetAnchorPosition( upCornerContainer[ (int)InfoConatinerIdx.Remote ], UIConstants.Anchor.Upper_Right );


		
		// Both corner containers have the same child names, so one loop body serves both sides.
		// Most widgets hang under _imgClassBg, the HP bars under _imgHPBg and the MP bar under
		// _imgMPBg.
		for ( int idx = 0 ; idx < upCornerContainer.Length ; ++idx ) {
			_infoContainerArray[ idx ] = new InfoContainer();

			_infoContainerArray[ idx ]._container				= upCornerContainer[ idx ];


			_infoContainerArray[ idx ]._imgClassBg				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._container, "_imgClassBg" );
			_infoContainerArray[ idx ]._imgClass				= UIContainerRoot.FindChildComponent<SimpleSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgClass" );

			_infoContainerArray[ idx ]._imgHeart1				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgHeart1" );
			_infoContainerArray[ idx ]._imgHeart2				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgHeart2" );

			_infoContainerArray[ idx ]._imgHPBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgHPBg" );
			_infoContainerArray[ idx ]._progressEffect			= UIContainerRoot.FindChildComponent<UIProgressBar>( _infoContainerArray[ idx ]._imgHPBg.transform, "_progressEffect" );
			_infoContainerArray[ idx ]._progressHP				= UIContainerRoot.FindChildComponent<UIProgressBar>( _infoContainerArray[ idx ]._imgHPBg.transform, "_progressHP" );

			// CreateGlowEffect later parents the glow particle under this transform.
			_infoContainerArray[ idx ]._glowEffectContainer		= UIContainerRoot.FindChildComponent<Transform>( _infoContainerArray[ idx ]._imgHPBg.transform, "_glowEffectContainer" );

			_infoContainerArray[ idx ]._imgLevelBg				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgLevelBg" );
			_infoContainerArray[ idx ]._txtLevel				= UIContainerRoot.FindChildComponent<SpriteText>( _infoContainerArray[ idx ]._imgLevelBg.transform, "_txtLevel" );

			_infoContainerArray[ idx ]._imgMPBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgMPBg" );
			_infoContainerArray[ idx ]._progressMP				= UIContainerRoot.FindChildComponent<UIProgressBar>( _infoContainerArray[ idx ]._imgMPBg.transform, "_progressMP" );
			
			_infoContainerArray[ idx ]._imgNickBg				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgNickBg" );
			_infoContainerArray[ idx ]._txtNick					= UIContainerRoot.FindChildComponent<SpriteText>( _infoContainerArray[ idx ]._imgNickBg.transform, "_txtNick" );
			
			_infoContainerArray[ idx ]._imgVIPBg				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgVIPBg" );
			_infoContainerArray[ idx ]._txtVIP					= UIContainerRoot.FindChildComponent<SpriteText>( _infoContainerArray[ idx ]._imgVIPBg.transform, "_txtVIP" );
			
			_infoContainerArray[ idx ]._imgGsBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgGsBg" );
			_infoContainerArray[ idx ]._txtGs					= UIContainerRoot.FindChildComponent<SpriteText>( _infoContainerArray[ idx ]._imgGsBg.transform, "_txtGs" );

			_infoContainerArray[ idx ]._imgNetwork				= UIContainerRoot.FindChildComponent<PackedSprite>( _infoContainerArray[ idx ]._imgClassBg.transform, "_imgNetwork" );

			_infoContainerArray[ idx ]._scrListBuff = UIContainerRoot.FindChildComponent<UIScrollList>( _infoContainerArray[ idx ]._imgClassBg.transform, "_scrListBuff" );
		}
	}
	/// <summary>
	/// ui 초기화.
	/// </summary>
	public void Setup(string remoteNick, Constants.ProtectedIntVal[] remoteLevel, int remoteVIP, int remoteClassCode, int remoteGs) { //생성후 초기화 메서드입니다.
		// The round length is fixed at 300 seconds here. UpdateTimer counts down from it, and the
		// SetTime call at the end first shows "300".
		_PVPTime = 300;
		SetAnchorPosition( _upperCenterContainer, UIConstants.Anchor.Upper_Center );
		#region UIInfo
		// One builder serves both level texts and is emptied by setting Length to 0 after each
		// use.
		StringBuilder builder = new StringBuilder();
		// At or above this limit, the second level entry is appended in parentheses and the level
		// background plays animation "1". Example: a limit of 80 and levels {85, 3} give
		// "[#FFFFFF]" + ment + "85[#DE62F4](3)".
		int levelLimit = System.Convert.ToInt32( ( float )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800204011, "value" ) );

		InfoContainer heroInfo = _infoContainerArray[ (int)InfoConatinerIdx.Hero ];
		InfoContainer remoteInfo = _infoContainerArray[ (int)InfoConatinerIdx.Remote ];


		#region Remoteinfo
		remoteInfo._txtNick.Text = remoteNick;
		builder.Append( "[#FFFFFF]" );
		builder.Append( LocalizationUtil.GetMent( 920250011 ) );
		builder.Append( remoteLevel[ 0 ]._Value.ToString( "N0" ) );
		// remoteLevel[0] is always read; remoteLevel[1] is read only when the first level reaches
		// the limit.
		if( remoteLevel[ 0 ]._Value >= levelLimit ) {
			builder.Append( "[#DE62F4](" );
			builder.Append( remoteLevel[ 1 ]._Value.ToString( "N0" ) );
			builder.Append( ")" );
			
			remoteInfo._imgLevelBg.PlayAnim( "1" );
		}
		else {
			remoteInfo._imgLevelBg.PlayAnim( "0" );
		}
		remoteInfo._txtLevel.Text = builder.ToString();
		builder.Length = 0;

		remoteInfo._txtVIP.Text = remoteVIP.ToString();
		// A positive prefab key from the data table sets an 82 by 97 class icon; zero or below
		// clears the sprite.
		int remoteClassIcon = ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( remoteClassCode, "prefab_key" );
		if ( 0 < remoteClassIcon ) {
			ChangeSimpleSprite( remoteInfo._imgClass, remoteClassIcon, 82, 97, false );	
		}
		else {
			ClearSimpleSprite( remoteInfo._imgClass );
		}
		// Both hearts start on animation 0, which ChangeHeartAnim treats as a heart not yet lost.
		remoteInfo._imgHeart1.PlayAnim( 0 );
		remoteInfo._imgHeart2.PlayAnim( 0 );

		remoteInfo._txtGs.Text = remoteGs.ToString( "N0" );

		// Picks the font size from the formatted score's length.
		SetHSText( remoteInfo._txtGs );
		#endregion Remoteinfo
		

		#region Heroinfo
		// The hero's panel is built the same way as the remote one, but from the CharacterManager
		// hero's info.
		CharacterInfo heroInfoData = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		heroInfo._txtNick.Text = heroInfoData._Name;
		builder.Append( "[#FFFFFF]" );
		builder.Append( LocalizationUtil.GetMent( 920250011 ) );
		builder.Append( heroInfoData._Levels[ 0 ]._Value.ToString( "N0" ) );
		if( heroInfoData._Levels[ 0 ]._Value >= levelLimit ) {
			builder.Append( "[#DE62F4](" );
			builder.Append( heroInfoData._Levels[ 1 ]._Value.ToString( "N0" ) );
			builder.Append( ")" );
			
			heroInfo._imgLevelBg.PlayAnim( "1" );
		}
		else {
			heroInfo._imgLevelBg.PlayAnim( "0" );
		}
		heroInfo._txtLevel.Text = builder.ToString();
		builder.Length = 0;

		// The hero's VIP level comes from the VipBenefitInfo singleton instead of a parameter.
		heroInfo._txtVIP.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
		int classIcon = ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( heroInfoData._CharacterClassCode, "prefab_key" );
		if ( 0 < classIcon ) {
			ChangeSimpleSprite( heroInfo._imgClass, classIcon, 82, 97, false );	
		}
		else {
			ClearSimpleSprite( heroInfo._imgClass );
		}
		heroInfo._imgHeart1.PlayAnim( 0 );
		heroInfo._imgHeart2.PlayAnim( 0 );


		heroInfo._txtGs.Text = heroInfoData._Gs._Value.ToString( "N0" );

		SetHSText( heroInfo._txtGs );
		#endregion Heroinfo
		#endregion UIInfo


		// Both effect bars get the same tint. Hiding the glow does nothing while no glow exists
		// yet.
		_infoContainerArray[ (int)InfoConatinerIdx.Hero ]._progressEffect.SetColor( _effectColor );
		_infoContainerArray[ (int)InfoConatinerIdx.Remote ]._progressEffect.SetColor( _effectColor );
		DisplayGlowEffect( (int)InfoConatinerIdx.Hero, false );
		DisplayGlowEffect( (int)InfoConatinerIdx.Remote, false );


		// Shows the full round time before PlayTimer and UpdateTimer take over.
		SetTime( _PVPTime );
	}
	/// <summary>
	/// Text longer than 8 characters gets size 20, otherwise 24. For example, "1,234,567" has 9
	/// characters and gets 20. A null target is ignored.
	/// </summary>
	public void SetHSText( SpriteText target ) {
		if( null == target ) {
			return;
		}
		if( 8 < target.Text.Length ) {
			target.SetCharacterSize( 20 );
		}
		else {
			target.SetCharacterSize( 24 );
		}
	}

	/// <summary>
	/// Showing creates the glow on first use, then activates and replays it; if creation returned
	/// null, nothing is shown. Hiding only deactivates it, so the instance is reused on the next
	/// show.
	/// </summary>
	protected void DisplayGlowEffect( int index, bool isShow ) {
		if( true == isShow ) {
			if( null == _infoContainerArray[ index ]._particleGlow ) {
				CreateGlowEffect( index );
			}

			if( null != _infoContainerArray[ index ]._particleGlow ) {
				_infoContainerArray[ index ]._particleGlow.gameObject.SetActive( true );
				_infoContainerArray[ index ]._particleGlow.Play();
			}

		}
		else {
			if( null != _infoContainerArray[ index ]._particleGlow ) {
				_infoContainerArray[ index ]._particleGlow.gameObject.SetActive( false );
			}
		}
	}
	protected void CreateGlowEffect( int index ) {
		// This guard keeps a second glow from being created for a side that already has one.
		if( null != _infoContainerArray[ index ]._particleGlow ) {
			return;
		}

		_infoContainerArray[ index ]._particleGlow = UIContainerRoot.CreateChild<UIParticleController>( _infoContainerArray[ index ]._glowEffectContainer,
																										567726,
																										"UIModePVPHUDEffectGlow", Vector3.zero );
		if( null != _infoContainerArray[ index ]._particleGlow ) {
			// The instance is recorded in the base class's _UnloadPathKeyParticle with the same
			// key used to create it.
			_UnloadPathKeyParticle.Add( _infoContainerArray[ index ]._particleGlow, 567726 );

			// The hero's glow is mirrored through an x scale of -1, while the remote's is turned
			// 180 degrees about Y, so the two sides' effects are oriented differently.
			switch( index ) {
			case (int)InfoConatinerIdx.Hero:
				_infoContainerArray[ index ]._particleGlow.transform.localScale = new Vector3( -1.0f, 1f, 1f );
				_infoContainerArray[ index ]._particleGlow.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
				break;

			case (int)InfoConatinerIdx.Remote:
				_infoContainerArray[ index ]._particleGlow.transform.localScale = new Vector3( 1.0f, 1f, 1f );
				_infoContainerArray[ index ]._particleGlow.transform.localEulerAngles = new Vector3( 0f, -180f, 0f );
				break;
			}
		}
	}
	
	public void UpdateTimer( long serverTimeMs ) {
		// Example: start 1,000,000 ms and server time 1,045,500 ms give 45.5 s passed, so 300 -
		// 45.5 = 254.5 s remain. Before PlayTimer, _startTimeMs is 0, the whole server time counts
		// as passed, and the callback is null, so nothing happens.
		float passedTime =  ( serverTimeMs - _startTimeMs ) * 0.001f;
		float curTime = Convert.ToInt64( _PVPTime ) - passedTime;
		
		// Once the remaining time reaches zero or below, the digits are no longer redrawn; they
		// keep the last positive value.
		if( 0.0f < curTime ) {
			SetTime( curTime );
		}
		else {
			if( null != _timeCompleteEvent ) {
				_timeCompleteEvent();
				_timeCompleteEvent = null;
			}
		}
	}
	/// <summary>
	/// Only stores the start time and the callback; the display changes on the next UpdateTimer.
	/// </summary>
	public void PlayTimer( long startTimeMs, Action completeEvent ) {
		_startTimeMs = startTimeMs;
		_timeCompleteEvent = completeEvent;
	}

	public void AddRound() {
		_curRound++;
	}
	

	/// <summary>
	/// Convert.ToInt32 rounds to the nearest whole number, with ties going to the even one. So
	/// 254.5 becomes 254 and plays "2", "5" and "4", while 254.6 becomes 255.
	/// </summary>
	public void SetTime( float fTime ) {
		_imgSecond1.PlayAnim( ( Convert.ToInt32( fTime ) / 100 ).ToString() );
		_imgSecond2.PlayAnim( ( Convert.ToInt32( fTime ) / 10 % 10 ).ToString() );
		_imgSecond3.PlayAnim( ( Convert.ToInt32( fTime ) % 10 ).ToString() );

		_curTime = fTime;
	}
	/// <summary>
	/// Unlike UpdateTimer, this leaves the callback in place after invoking it.
	/// </summary>
	private void TimeComplete() {
		if( null != _timeCompleteEvent ) {
			_timeCompleteEvent();
		}
	}

	/// <summary>
	/// Acts only when either value changed. The HP bar jumps at once to cur/max, and the effect bar
	/// slides there over _gaugeDelay, so the lost part shows briefly. Example: 1000/1000 to
	/// 800/1000 sets the HP bar to 0.8 while the effect bar moves from 1.0 to 0.8 in 1.3 s. The
	/// glow is shown on every change.
	/// </summary>
	public void RefreshHeroHP( float curHP, float maxHP ) {
		if( _heroCurHp != curHP
			|| _heroMaxHP != maxHP ) {

			_heroCurHp = curHP;
			_heroMaxHP = maxHP;
				
			RefreshProgress( curHP, maxHP, _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._progressHP );

			// Killing first stops a still-running tween on the same bar from fighting the new one
			// over Value.
			HOTween.Kill( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._progressEffect );

			Tweener tmp = HOTween.To( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._progressEffect,
									_gaugeDelay,
									new TweenParms().Prop( "Value", curHP / maxHP ) );
			// The tween is kept in the base class's _hotweenList.
			_hotweenList.Add( tmp );

			DisplayGlowEffect( (int)InfoConatinerIdx.Hero, true );
		}
	}
	public void RefreshHeroNetwork( int pingMs ) {
		if( null == _infoContainerArray ) {
			Debug.LogError( "_infoContainerArray is null" );
			return;
		}

		if( null == _infoContainerArray[ (int)InfoConatinerIdx.Hero ] ) {
			Debug.LogError( "_infoContainerArray[(int)InfoConatinerIdx.Hero] is null" );
			return;
		}

		if( null == _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._imgNetwork ) {
			Debug.LogError( "_infoContainerArray[(int)InfoConatinerIdx.Hero]._imgNetwork is null" );
			return;
		}

		// The index is the first threshold the ping is at or below. Example, with thresholds {50,
		// 100, 200}: a ping of 120 gives 2, and a ping of 500 passes all of them and gives 3, one
		// past the last threshold.
		int index = 0;
		for( ; index < Constants.P2PNetworkConst._NetworkAnim.Length ; ++index ) {

			if( pingMs <= Constants.P2PNetworkConst._NetworkAnim[ index ] ) {
				break;
			}
		}

		_infoContainerArray[ (int)InfoConatinerIdx.Hero ]._imgNetwork.PlayAnim( index );
	}

	/// <summary>
	/// This works the same way as RefreshHeroHP, for the opponent's bars and glow.
	/// </summary>
	public void RefreshRemoteHP( float curHP, float maxHP ) {
		if( _remoteCurHp != curHP
			|| _remoteMaxHp != maxHP ) {

			_remoteCurHp = curHP;
			_remoteMaxHp = maxHP;

			RefreshProgress( curHP, maxHP, _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._progressHP );

			HOTween.Kill( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._progressEffect );
			Tweener tmp = HOTween.To( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._progressEffect,
									_gaugeDelay,
									new TweenParms().Prop( "Value", curHP / maxHP ) );
			_hotweenList.Add( tmp );

			DisplayGlowEffect( (int)InfoConatinerIdx.Remote, true );
		}
	}
	/// <summary>
	/// This works the same way as RefreshHeroNetwork, for the opponent's indicator.
	/// </summary>
	public void RefreshRemoteNetwork( int pingMs ) {
		if( null == _infoContainerArray ) {
			Debug.LogError( "_infoContainerArray is null" );
			return;
		}

		if( null == _infoContainerArray[ (int)InfoConatinerIdx.Remote ] ) {
			Debug.LogError( "_infoContainerArray[(int)InfoConatinerIdx.Remote] is null" );
			return;
		}
		
		if( null == _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._imgNetwork ) {
			Debug.LogError( "_infoContainerArray[(int)InfoConatinerIdx.Remote]._imgNetwork is null" );
			return;
		}

		int index = 0;
		for( ; index < Constants.P2PNetworkConst._NetworkAnim.Length ; ++index ) {

			if( pingMs <= Constants.P2PNetworkConst._NetworkAnim[ index ] ) {
				break;
			}
		}

		_infoContainerArray[ (int)InfoConatinerIdx.Remote ]._imgNetwork.PlayAnim( index );
	}
	
	/// <summary>
	/// MP bars are set directly, with no tween and no change check.
	/// </summary>
	public void RefreshHeroMP( float curMP, float maxMP ) {
		RefreshProgress( curMP, maxMP, _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._progressMP );
	}
	public void RefreshRemoteMP( float curMP, float maxMP ) {
		RefreshProgress( curMP, maxMP, _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._progressMP );
	}

	
	/// <summary>
	/// A null bar, or one not active in the hierarchy, is left at its old value until a later call
	/// while it is active.
	/// </summary>
	private void RefreshProgress( float cur, float max, UIProgressBar progressBar ) {
		if( null != progressBar &&
			true == progressBar.gameObject.activeInHierarchy ) {
			progressBar.Value = cur / max;
		}
	}

	public bool ChangeHeroHeartAnim() {
		return ChangeHeartAnim( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._imgHeart1, _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._imgHeart2, true );
	}
	public bool ChangeRemoteHeartAnim() {
		return ChangeHeartAnim( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._imgHeart1, _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._imgHeart2, false );
	}

	public int GetHeroHeartCount() {
		return _heroLife;
	}

	public int GetRemoteHeartCount() {
		return _remoteLife;
	}

	/// <summary>
	/// The life count drops before the hearts are checked. The first heart still on animation 0 is
	/// switched to 1. The method returns true only when the first heart was switched, and false
	/// when the second was switched or both were already lost. Example: three hero losses give
	/// true, false, false, with _heroLife going 2 to 1, 0, then -1.
	/// </summary>
	private bool ChangeHeartAnim( PackedSprite heart1, PackedSprite heart2, bool isHero ) {
		if ( isHero ) {
			_heroLife--;
		}
		else {
			_remoteLife--;
		}
		

		if ( 0 == heart1.GetCurAnim().index ) {
			heart1.PlayAnim( 1 );
			return true;
		}
		else if ( 0 == heart2.GetCurAnim().index ) {
			heart2.PlayAnim( 1 );
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Searches from the last slot backwards. A slot with the same _BuffCode only gets its count
	/// refreshed; otherwise a new slot is made through UIBuffSlotRoot.Create and filled.
	/// </summary>
	public void AddHeroBuff( int skillCode, int count ) {
		for( int slotIdx = _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff.Count - 1 ; 0 <= slotIdx ; --slotIdx ) {
			UIBuffSlotRoot slotRoot = _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff.GetItem( slotIdx ).gameObject.GetComponent<UIBuffSlotRoot>();
			if( null != slotRoot && skillCode == slotRoot._itemSlot._BuffCode ) {
				slotRoot._itemSlot.RefreshPassive( count );
				return;
			}
		}

		UIBuffSlotRoot root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff );
		UIBuffSlotBase slot = root._itemSlot;
		if ( null == root ) {
			root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff );
			slot = root._itemSlot;
		}
		slot.InsertItem( skillCode, count );
	}
	/// <summary>
	/// This mirrors the hero version, on the opponent's buff list.
	/// </summary>
	public void AddRemoteBuff( int skillCode, int count ) {
		for( int slotIdx = _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff.Count - 1 ; 0 <= slotIdx ; --slotIdx ) {
			UIBuffSlotRoot slotRoot = _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff.GetItem( slotIdx ).gameObject.GetComponent<UIBuffSlotRoot>();
			if( null != slotRoot && skillCode == slotRoot._itemSlot._BuffCode ) {
				slotRoot._itemSlot.RefreshPassive( count );
				return;
			}
		}

		UIBuffSlotRoot root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff );
		UIBuffSlotBase slot = root._itemSlot;
		if ( null == root ) {
			root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff );
			slot = root._itemSlot;
		}
		slot.InsertItem( skillCode, count );
	}

	/// <summary>
	/// Removes only the first matching slot found from the end, then stops, so any other slots with
	/// the same code remain.
	/// </summary>
	public void RemoveHeroBuff( int skillCode ) {
		for( int slotIdx = _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff.Count - 1 ; 0 <= slotIdx ; --slotIdx ) {
			UIBuffSlotRoot slot = _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff.GetItem( slotIdx ).gameObject.GetComponent<UIBuffSlotRoot>();
			if( null != slot && skillCode == slot._itemSlot._BuffCode ) {
				_infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff.RemoveItem( slotIdx, true );
				return;
			}
		}
	}
	public void RemoveRemoteBuff( int skillCode ) {
		for( int slotIdx = _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff.Count - 1 ; 0 <= slotIdx ; --slotIdx ) {
			UIBuffSlotRoot slot = _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff.GetItem( slotIdx ).gameObject.GetComponent<UIBuffSlotRoot>();
			if( null != slot && skillCode == slot._itemSlot._BuffCode ) {
				_infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff.RemoveItem( slotIdx, true );
				return;
			}
		}
	}

	/// <summary>
	/// This overload always adds a new slot, with no duplicate check. The duration is the data
	/// table's "buff1_time" for the code.
	/// </summary>
	public void AddHeroBuff( int buffCode ) {
		UIBuffSlotRoot root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff );
		UIBuffSlotBase slot = root._itemSlot;
		if ( null == root ) {
			root = UIBuffSlotRoot.Create( _infoContainerArray[ (int)InfoConatinerIdx.Hero ]._scrListBuff );
			slot = root._itemSlot;
		}
		slot.InsertItem( buffCode, ( float )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, "buff1_time" ) );
	}
	/// <summary>
	/// Unlike the hero overload, which uses Create, this one inserts the new slot at index 0, so
	/// the newest remote buff comes first.
	/// </summary>
	public void AddRemoteBuff( int buffCode ) {
		UIBuffSlotRoot root = UIBuffSlotRoot.Insert( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff, 0 );
		UIBuffSlotBase slot = root._itemSlot;
		if ( null == root ) {
			root = UIBuffSlotRoot.Insert( _infoContainerArray[ (int)InfoConatinerIdx.Remote ]._scrListBuff, 0 );
			slot = root._itemSlot;
		}
		slot.InsertItem( buffCode, ( float )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( buffCode, "buff1_time" ) );
	}

	/// <summary>
	/// Does nothing when no HUD with this name is open; otherwise it prunes both sides' buff lists.
	/// </summary>
	public static void CallRefreshBuffSlot() {
		if( false == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) ) {
			return;
		}

		UIModePVPHUD hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( GetDefaultName() ) as UIModePVPHUD;
		if( null != hud ) {
			hud.RefreshBuffSlot( InfoConatinerIdx.Hero );
			hud.RefreshBuffSlot( InfoConatinerIdx.Remote );
		}
	}

	/// <summary>
	/// Walking backwards keeps removals from shifting the slots still to visit. Every slot whose
	/// _isRemainTime is false is removed, and the list is then repositioned.
	/// </summary>
	public void RefreshBuffSlot( InfoConatinerIdx index ) {
		for( int slotIdx = _infoContainerArray[ (int)index ]._scrListBuff.Count - 1 ; 0 <= slotIdx ; --slotIdx ) {
			UIBuffSlotRoot slot = _infoContainerArray[ (int)index ]._scrListBuff.GetItem( slotIdx ).gameObject.GetComponent<UIBuffSlotRoot>();
			if( null != slot &&
				false == slot._itemSlot._isRemainTime ) {
				_infoContainerArray[ (int)index ]._scrListBuff.RemoveItem( slotIdx, true );
			}
		}
		_infoContainerArray[ (int)index ]._scrListBuff.RepositionItems();
	}
}
