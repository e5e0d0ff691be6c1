/*
 * Drives the boss raid result screen. It wires a fixed child hierarchy, reads the result state and
 * stats from the BossRaidManager singleton, and animates the damage, rank and experience values
 * with HOTween and coroutines. Create removes any existing container of the same name, builds a
 * new one and calls Setup. Setup anchors the panels, fills the labels, snapshots the previous
 * level and experience, opens the container, runs RefreshSetting (state, then counting tweens),
 * positions the experience bar and, in the GemRevive state, fills the reward preview. One looping
 * score sound handle is shared by the tweens, the buttons and closing, and CompleteScore stops it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using BasicFrame;
using ConstVariable;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBossRaidResult : UIContainerBase
{
	/// <summary>
	/// Duration in seconds of each of the four counting tweens built in SetResultText, passed as
	/// the duration argument to HOTween.To.
	/// </summary>
	public float	_hotweenDelay		= 1f;

	// Base
	private UIButton 		_btnBg			= null;

	// mr
	protected Transform		_mr				= null;
	private BTButton		_imgRaidResult	= null;
	private UIButton		_btnRevive		= null;
	private SpriteText		_txtRevive		= null;
	private PackedSprite	_imgPrice		= null;
	private SpriteText		_txtPrice		= null;
	private SpriteText		_txtTip			= null;
	private SpriteText		_txtRemainReviveCount	= null;
	private BTButton		_btRewardBg				= null;
	private PackedSprite	_imgRewardTextBg		= null;
	private SpriteText		_txtRewardText			= null;
	private BTButton		_btRewardTextInfoBg		= null;
	private SpriteText		_txtRewardTotalDamage	= null;
	private SpriteText		_txtRewardTotalDamageValue	= null;
	private PackedSprite	_imgRewardItemBg1		= null;
	private SpriteText		_txtRewardItemCount1	= null;
	private PackedSprite	_imgRewardItemBg2		= null;
	private SpriteText		_txtRewardItemCount2	= null;
	private SpriteText		_txtNeedNextReward		= null;

	// mr2
	protected Transform		_mr2			= null;
	private BTButton		_imgRaidResult2	= null;
	private SpriteText		_txtRaidResult2	= null;

	// ml
	protected Transform		_ml				= null;
	private PackedSprite	_imgResult		= null;
	private BTButton		_btBg			= null;
	private PackedSprite	_imgCurDamageBg				= null;
	private SpriteText		_txtCurDamage				= null;
	private SpriteText		_txtCurDamageValue			= null;
	private PackedSprite	_imgTotalDamageBg			= null;
	private SpriteText		_txtTotalDamage				= null;
	private SpriteText		_txtTotalDamageValue		= null;
	private PackedSprite	_imgExpBg				= null;
	private SpriteText		_txtExp					= null;
	private SpriteText		_txtExpValue			= null;
	private PackedSprite	_imgRankBg				= null;
	private SpriteText		_txtRank				= null;
	private SpriteText		_txtRankValue			= null;
	private PackedSprite	_imgExpBarBg		= null;
	private UIProgressBar	_progressExp		= null;
	private SpriteText		_txtExpPercent		= null;
	private PackedSprite	_imgLevelUp			= null;
	private SpriteText		_txtLevel			= null;
	private UIButton		_btnOut			= null;
	private SpriteText		_txtOut			= null;

	// ur
	protected Transform		_ur				= null;
	private UIItem			_item1			= null;
	private UIItem			_item2			= null;

	/// <summary>
	/// Copied from BossRaidManager in RefreshSetting. It decides which panel is shown, whether
	/// Setup calls SetTempReward, and what the Out button does.
	/// </summary>
	protected BossRaidManager.ResultState _curState = BossRaidManager.ResultState.None;

	/// <summary>
	/// These four are public because HOTween tweens them by field name through Prop("_UserDamage")
	/// and the like, so renaming a field breaks its tween. _TotalRank is assigned directly rather
	/// than tweened and is the divisor in CompleteUserRank.
	/// </summary>
	public int				_UserDamage		= 0;
	public int				_TotalDamage	= 0;
	public int				_UserRank		= 0;
	public int				_TotalRank		= 0;
	/// <summary>
	/// Handle of the looping score sound started by PlayScoreSound, or null when none is playing.
	/// Only one handle is kept, so any new loop must stop the old one first.
	/// </summary>
	protected Audio			_scoreSound		= null;

	/// <summary>
	/// _rankString is the suffix appended after the rank number. _totalRankString is a template
	/// whose single placeholder receives the rank percentage through Constants.StringReplace.
	/// </summary>
	protected string		_rankString		= null;
	protected string		_totalRankString= null;

	protected UIBtnTitleGem	_gem			= null;

	/// <summary>
	/// Snapshot taken from BossRaidManager in Setup. _prevLevel and _prevExp set the starting point
	/// of the experience bar, and _rewardExp is the target value of the reward counter tween.
	/// </summary>
	protected int			_prevLevel		= 0;
	protected int			_prevExp		= 0;
	protected int			_rewardExp		= 0;
	/// <summary>
	/// Public so HOTween can tween it by name from its current value up to _rewardExp.
	/// UpdateRewardExp shows it each frame.
	/// </summary>
	public	int				_UpdateRewardExp= 0;

	public static string GetDefaultName ()
	{
		return "UIBossRaidResult";
	}

	/// <summary>
	/// The existing container is destroyed first, so at most one result screen exists under this
	/// name when Setup runs.
	/// </summary>
	public static UIBossRaidResult Create()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName(), null );

		UIBossRaidResult container	= UIContainerBase.Create<UIBossRaidResult>( GetDefaultName(), 4419, false );
		container.Setup();

		return container;
	}

    /// <summary>
    /// Clears the back-input flag, and OnInputBack below is overridden with an empty body.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public override void OnInputBack()
    {
    }

	protected override void _Awake()
	{
	}

	/// <summary>
	/// Stops the score sound before destroying the container, so a looping effect is not left
	/// playing after the screen is gone.
	/// </summary>
	protected override void CloseProccess()
	{
		CompleteScore();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name, null );
	}

    /// <summary>
    /// Each lookup starts from the transform of the previous result, so renaming or moving any node
    /// in the prefab breaks every lookup below it. Under _mr2 the nodes are also named
    /// "_imgRaidResult" and "_txtRaidResult".
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

		_btnBg			= UIContainerRoot.FindChildComponent<UIButton>( transform, "_btnBg" );

		_mr				= _btnBg.transform.FindChild( "_mr" );
		_imgRaidResult	= UIContainerRoot.FindChildComponent<BTButton>( _mr, "_imgRaidResult" );
		_btnRevive		= UIContainerRoot.AddInputDelegate<UIButton>( _mr, "_btnRevive", OnClickRevive );
		_txtRevive		= UIContainerRoot.FindChildComponent<SpriteText>( _btnRevive.transform, "_txtRevive" );
		_imgPrice		= UIContainerRoot.FindChildComponent<PackedSprite>( _txtRevive.transform, "_imgPrice" );
		_txtPrice		= UIContainerRoot.FindChildComponent<SpriteText>( _imgPrice.transform, "_txtPrice" );
		_txtTip			= UIContainerRoot.FindChildComponent<SpriteText>( _btnRevive.transform, "_txtTip" );
		_txtRemainReviveCount	= UIContainerRoot.FindChildComponent<SpriteText>( _btnRevive.transform, "_txtRemainReviveCount" );
		_btRewardBg				= UIContainerRoot.FindChildComponent<BTButton>( _mr, "_btRewardBg" );
		_imgRewardTextBg		= UIContainerRoot.FindChildComponent<PackedSprite>( _btRewardBg.transform, "_imgRewardTextBg" );
		_txtRewardText			= UIContainerRoot.FindChildComponent<SpriteText>( _imgRewardTextBg.transform, "_txtRewardText" );
		_btRewardTextInfoBg		= UIContainerRoot.FindChildComponent<BTButton>( _btRewardBg.transform, "_btRewardTextInfoBg" );
		_txtRewardTotalDamage	= UIContainerRoot.FindChildComponent<SpriteText>( _btRewardTextInfoBg.transform, "_txtRewardTotalDamage" );
		_txtRewardTotalDamageValue	= UIContainerRoot.FindChildComponent<SpriteText>( _btRewardTextInfoBg.transform, "_txtRewardTotalDamageValue" );
		_imgRewardItemBg1		= UIContainerRoot.FindChildComponent<PackedSprite>( _btRewardBg.transform, "_imgRewardItemBg1" );
		_txtRewardItemCount1	= UIContainerRoot.FindChildComponent<SpriteText>( _imgRewardItemBg1.transform, "_txtRewardItemCount1" );
		_imgRewardItemBg2		= UIContainerRoot.FindChildComponent<PackedSprite>( _btRewardBg.transform, "_imgRewardItemBg2" );
		_txtRewardItemCount2	= UIContainerRoot.FindChildComponent<SpriteText>( _imgRewardItemBg2.transform, "_txtRewardItemCount2" );		
		_txtNeedNextReward		= UIContainerRoot.FindChildComponent<SpriteText>( _btRewardBg.transform, "_txtNeedNextReward" );	

		_mr2					= _btnBg.transform.FindChild( "_mr2" );
		_imgRaidResult2			= UIContainerRoot.FindChildComponent<BTButton>( _mr2, "_imgRaidResult" );
		_txtRaidResult2			= UIContainerRoot.FindChildComponent<SpriteText>( _mr2, "_txtRaidResult" );

		_ml							= _btnBg.transform.FindChild( "_ml" );
		_imgResult					= UIContainerRoot.FindChildComponent<PackedSprite>( _ml, "_imgResult" );
		_btBg						= UIContainerRoot.FindChildComponent<BTButton>( _ml, "_btBg" );
		_imgCurDamageBg				= UIContainerRoot.FindChildComponent<PackedSprite>( _btBg.transform, "_imgCurDamageBg" );
		_txtCurDamage				= UIContainerRoot.FindChildComponent<SpriteText>( _imgCurDamageBg.transform, "_txtCurDamage" );
		_txtCurDamageValue			= UIContainerRoot.FindChildComponent<SpriteText>( _txtCurDamage.transform, "_txtCurDamageValue" );
		_imgTotalDamageBg			= UIContainerRoot.FindChildComponent<PackedSprite>( _btBg.transform, "_imgTotalDamageBg" );
		_txtTotalDamage				= UIContainerRoot.FindChildComponent<SpriteText>( _imgTotalDamageBg.transform, "_txtTotalDamage" );
		_txtTotalDamageValue		= UIContainerRoot.FindChildComponent<SpriteText>( _txtTotalDamage.transform, "_txtTotalDamageValue" );
		_imgExpBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _btBg.transform, "_imgExpBg" );
		_txtExp						= UIContainerRoot.FindChildComponent<SpriteText>( _imgExpBg.transform, "_txtExp" );
		_txtExpValue				= UIContainerRoot.FindChildComponent<SpriteText>( _txtExp.transform, "_txtExpValue" );
		_imgRankBg					= UIContainerRoot.FindChildComponent<PackedSprite>( _btBg.transform, "_imgRankBg" );
		_txtRank					= UIContainerRoot.FindChildComponent<SpriteText>( _imgRankBg.transform, "_txtRank" );
		_txtRankValue				= UIContainerRoot.FindChildComponent<SpriteText>( _txtRank.transform, "_txtRankValue" );

		{
			_imgExpBarBg	= UIContainerRoot.FindChildComponent<PackedSprite>( _btBg.transform, "_imgExpBarBg" );
			_progressExp	= UIContainerRoot.FindChildComponent<UIProgressBar>( _imgExpBarBg.transform, "_progressExp" );
			_txtExpPercent	= UIContainerRoot.FindChildComponent<SpriteText>( _progressExp.transform, "_txtExpPercent" );
			_imgLevelUp		= UIContainerRoot.FindChildComponent<PackedSprite>( _progressExp.transform, "_imgLevelUp" );
			_txtLevel		= UIContainerRoot.FindChildComponent<SpriteText>( _btBg.transform, "_txtLevel" );
		}

		_btnOut						= UIContainerRoot.AddInputDelegate<UIButton>( _ml, "_btnOut", OnClickOut );
		_txtOut						= UIContainerRoot.FindChildComponent<SpriteText>( _btnOut.transform, "_txtOut" );

		_ur							= _btnBg.transform.FindChild( "_ur" );
		// Item icons are created inside the two reward slots and start hidden. SetTempReward shows
		// and fills them.
		_item1						= UIItem.Create( _imgRewardItemBg1.transform, new Vector2( 0, 0), 1f );
		_item1.gameObject.SetActive( false );

		_item2						= UIItem.Create( _imgRewardItemBg2.transform, new Vector2( 0, 0), 1f );
		_item2.gameObject.SetActive( false );
    }

	/// <summary>
	/// Order matters here. The experience snapshot must be read before RefreshSetting, because
	/// SetResultText captures _rewardExp as the tween target when it builds the tween.
	/// SetupExpProgress then places the bar, whose value PlayProgressExpAnim later uses as its
	/// first starting point.
	/// </summary>
	public void Setup()
	{
		SetAnchorPosition( _ml, UIConstants.Anchor.Middle_Left );
		SetAnchorPosition( _mr, UIConstants.Anchor.Middle_Right );
		SetAnchorPosition( _ur, UIConstants.Anchor.Upper_Right );

		_gem			= UIBtnTitleGem.Create( _ur, new Vector3( -100f, -40f, -10f ), gameObject );
		_gem.Refresh();
		// The gem button only opens the buy-gem view when a UICashShop container already exists.
		// Otherwise the tap does nothing here.
		_gem.AttachCallback(delegate() {
			if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
			{
				UICashShop container	= SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UICashShop.GetDefaultName() ) as UICashShop;
				container.CreateForBuyGem();
			}
		});

		_txtCurDamage.Text				= LocalizationUtil.GetMent( 920278201 );
		_txtTotalDamage.Text			= LocalizationUtil.GetMent( 920278202 );
		_txtRank.Text					= LocalizationUtil.GetMent( 920278203 );
		_txtOut.Text					= LocalizationUtil.GetMent( 920278208 );

		_rankString						= LocalizationUtil.GetMent( 920278204 );
		_totalRankString				= LocalizationUtil.GetMent( 920278205 );

		_txtRewardText.Text				= LocalizationUtil.GetMent( 920278214 );

		_txtExp.Text					= LocalizationUtil.GetMent( 920233511 );				// È¹µæ °æÇèÄ¡ 

		// °æÇèÄ¡
		_prevLevel						= SingletonGameObjectBase<BossRaidManager>.Instance._PrevLv;
		_prevExp						= SingletonGameObjectBase<BossRaidManager>.Instance._PrevExp;
		_rewardExp						= SingletonGameObjectBase<BossRaidManager>.Instance._RewardExp;

		Open();

		RefreshSetting();
		
		// °æÇèÄ¡ Àû¿ë
		SetupExpProgress();
		// Ã³Ä¡Çß°í ½ÇÆÐÇÑ °æ¿ì¿¡ nextr°¡ Æ²·ÁÁø´Ù
		// °¡Á®¿Â º¸»óÀÌ ¾øÀ¸´Ï Ã³Ä¡µ¥¹ÌÁö ÇÑ°èÄ¡ °ü·Ã Ã³¸®¸¦ ÇÏµµ·Ï ÇÑ´Ù
		if (_curState == BossRaidManager.ResultState.GemRevive)
		{
			// The reward panel (_btRewardBg) is only shown in the GemRevive state, so the preview
			// is filled only then.
			SetTempReward();
		}
	} 

	/// <summary>
	/// bResult is false only for GemRevive, which shows _mr with the revive button and the reward
	/// panel. Fail, Success and any other state show _mr2. The switch has no case for None, so _mr2
	/// keeps whatever text it had.
	/// </summary>
	public void SetResultState()
	{
		bool bResult	= _curState == BossRaidManager.ResultState.GemRevive ? false : true;
		_mr.gameObject.SetActive( !bResult );
		_mr2.gameObject.SetActive( bResult );
		_btRewardBg.gameObject.SetActive( !bResult );
		_btnRevive.gameObject.SetActive( !bResult );

		switch( _curState )
		{
		case BossRaidManager.ResultState.GemRevive:
			{
				// ºÎ»ý È½¼ö°¡ ³²¾ÆÀÖ´Â°¡?
				int			curRevival			= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._Revival;
				int			revivalLimit		= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RevivalLimit;
				// Reviving is allowed while the used count is below the limit. Example: _Revival 1
				// and _RevivalLimit 3 give the label text followed by "(2/3)", with the gem price
				// from GetNeedGemCount shown beside it.
				if( curRevival < revivalLimit )
				{
					_btnRevive.controlIsEnabled	= true;
					// Both branches set the position, anchor and alignment, because Refresh can
					// switch between the two layouts and the label keeps whatever was set last.
					_txtRevive.transform.localPosition	= new Vector3( -90f, 10f, -10f );
					_txtRevive.SetAnchor( SpriteText.Anchor_Pos.Middle_Center );
					_txtRevive.SetAlignment( SpriteText.Alignment_Type.Left );
					_txtRevive.Text				= LocalizationUtil.GetMent( 920278209 );
					_imgPrice.gameObject.SetActive( true );
					_txtPrice.Text				= SingletonGameObjectBase<BossRaidManager>.Instance.GetNeedGemCount().ToString("N0");
					_txtTip.Text				= LocalizationUtil.GetMent( 920278811 );
					StringBuilder	builder		= new StringBuilder();
					builder.Append( LocalizationUtil.GetMent( 920278212 ) );
					builder.Append( "(" );
					int remainReviveCount		= revivalLimit - curRevival;
					if( remainReviveCount < 0 )
					{
						remainReviveCount	= 0;
					}
					builder.Append( remainReviveCount );
					builder.Append( "/" );
					builder.Append( revivalLimit );
					builder.Append( ")" );
					_txtRemainReviveCount.Text	= builder.ToString();
					builder.Length				= 0;
				}
				else
				{
					// At the limit the button is disabled, the price icon and remaining count are
					// hidden, and the label is centred with different text.
					_btnRevive.controlIsEnabled	= false;
					_imgPrice.gameObject.SetActive( false );
					_txtRemainReviveCount.Text	= string.Empty;
					_txtRevive.SetAnchor( SpriteText.Anchor_Pos.Middle_Left );
					_txtRevive.SetAlignment( SpriteText.Alignment_Type.Center );
					_txtRevive.transform.localPosition	= new Vector3( 0f, 0f, -10f );
					_txtRevive.Text				= LocalizationUtil.GetMent( 920278211 );
					_txtTip.Text				= LocalizationUtil.GetMent( 920278213 );
				}
			}
			break;
		case BossRaidManager.ResultState.Fail:
			// Raid fail
			SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromFail();
			_imgRaidResult2.controlIsEnabled	= false;
			_txtRaidResult2.Text		= LocalizationUtil.GetMent( 920278404 );
			break;
		case BossRaidManager.ResultState.Success:
			// Raid success
			SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromSuccess();
			_imgRaidResult2.controlIsEnabled	= true;

			SingletonGameObjectBase<SoundManager>.Instance.PlayBGM( 454112, 4f, false );

			_txtRaidResult2.Text		= LocalizationUtil.GetMent( 920278403 );
			break;
		}
	}

	/// <summary>
	/// Builds one sequence of four tweens (user damage, total damage, rank, reward experience),
	/// each lasting _hotweenDelay with 0.3s gaps. With the default of 1s the whole run takes 4.9s.
	/// HOTween.To starts each tween from the field's current value, so on Refresh the counters
	/// resume from their last values.
	/// </summary>
	public void SetResultText()
	{
		int				userDamage		= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._Point;
		int				partyDamage		= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._SeasonRankInfo._Point;
		int				userRank		= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._Rank;
		// Set before the tweens start, because CompleteUserRank divides by it when the rank tween
		// ends.
		_TotalRank						= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._AllRanker;


		// Æ¼¾÷¿ëÀ¸·Î ¹Ù²ñ
		// Animation - ÀÚµ¿ Ä«¿îÆÃ¿ë
        Sequence hotweens = new Sequence();
        
        // OnStart loops the score sound and OnComplete stops it. Only the two damage tweens have
        // sound. Each tween is also added to _hotweenList.
        Tweener tween = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UserDamage", userDamage).OnUpdate(UpdateUserDamage).OnComplete(CompleteScore).OnStart(PlayScoreSound));
        hotweens.Append(tween);
        hotweens.AppendInterval( 0.3f );
        _hotweenList.Add( tween );

    	tween = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_TotalDamage", partyDamage).OnUpdate(UpdateTotalDamage).OnComplete(CompleteScore).OnStart(PlayScoreSound));
        hotweens.Append(tween);
        hotweens.AppendInterval( 0.3f );
        _hotweenList.Add( tween );

    	tween = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UserRank", userRank).OnUpdate(UpdateUserRank).OnComplete(CompleteUserRank));
        hotweens.Append(tween);
        hotweens.AppendInterval( 0.3f );
        _hotweenList.Add( tween );

    	// When this last counter ends, OnCompleteExpTween starts the bar animation, so the bar
    	// moves only after all four counters finish.
    	tween = HOTween.To(this, _hotweenDelay, new TweenParms().Prop("_UpdateRewardExp", _rewardExp).OnUpdate(UpdateRewardExp).OnComplete(OnCompleteExpTween));
        hotweens.Append(tween);
        _hotweenList.Add( tween );

		hotweens.Play();
	}

	/// <summary>
	/// Shows the user damage with _RoundPointUnit appended, while the total uses _PointUnit.
	/// </summary>
	public void UpdateUserDamage()
	{
		StringBuilder	builder		= new StringBuilder();
		builder.Append( _UserDamage.ToString( "N0" ) );
		builder.Append( SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._RoundPointUnit );
		_txtCurDamageValue.Text			= builder.ToString();
		builder.Length					= 0;
	}

	/// <summary>
	/// Shows _TotalDamage + _UserDamage. By the time this tween runs, _UserDamage has already
	/// reached its target. Example: user 1,200 and party 5,000 count the label up from 1,200 to
	/// 6,200 on the first run.
	/// </summary>
	public void UpdateTotalDamage()
	{
		StringBuilder	builder		= new StringBuilder();
		builder.Append( ( _TotalDamage + _UserDamage ).ToString( "N0" ) );
		builder.Append( SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._PointUnit );
		_txtTotalDamageValue.Text		= builder.ToString();
		builder.Length					= 0;
	}

	public void UpdateUserRank()
	{
		StringBuilder	builder		= new StringBuilder();
		builder.Append( _UserRank.ToString( "N0" ) );
		builder.Append( _rankString );
		_txtRankValue.Text				= builder.ToString();
		builder.Length					= 0;
	}

	/// <summary>
	/// Appends the rank percentage, rounded with Mathf.Round. Example: rank 37 of 500 gives 7.4,
	/// which shows as 7. When _TotalRank is 0 or below, 100 is used instead so there is no division
	/// by zero.
	/// </summary>
	public void CompleteUserRank()
	{
		StringBuilder	builder		= new StringBuilder();
		builder.Append( _UserRank.ToString( "N0" ) );
		builder.Append( _rankString );
		float roundPer = 0f;
		if( _TotalRank > 0 )
		{
			roundPer = Mathf.Round( ( System.Convert.ToSingle( _UserRank ) / System.Convert.ToSingle( _TotalRank ) ) * 100f );
		}
		else
		{
			// Error
			roundPer = 100f;
		}
		Constants.StringReplace		replace		= new Constants.StringReplace( _totalRankString, new string[] { roundPer.ToString() } );
		builder.Append( replace._NewText );
		_txtRankValue.Text				= builder.ToString();
		builder.Length					= 0;
	}

	/// <summary>
	/// Calls CompleteScore first, so the previous loop is stopped before a new one starts and the
	/// single handle is never overwritten while playing.
	/// </summary>
	public void PlayScoreSound()
	{
		CompleteScore();
		_scoreSound					= UIContainerRoot.PlayUISound( UIConstants.UISound.effect_score, 1f, true );
	}

	public void CompleteScore()
	{
		if( _scoreSound != null )
		{
			SingletonGameObjectBase<SoundManager>.Instance.Stop( _scoreSound );
			_scoreSound				= null;
		}
	}

	public void UpdateRewardExp()
	{
		_txtExpValue.Text				= _UpdateRewardExp.ToString( "N0" );
	}

	/// <summary>
	/// Reacts only to TAP. It stops the score sound and asks the manager for a revive. Nothing on
	/// this screen changes until Refresh runs again.
	/// </summary>
	protected void OnClickRevive (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			CompleteScore();
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRevive();
		}
	}

	/// <summary>
	/// Success and Fail end the raid at once. GemRevive asks for confirmation in a popup whose
	/// callback ends the raid. The None state has no case here, so the tap only plays the sound.
	/// </summary>
	protected void OnClickOut (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			CompleteScore();
			UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

			switch( _curState )
			{
			case BossRaidManager.ResultState.Success:
			case BossRaidManager.ResultState.Fail:
				SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState( BossRaidStateType.End );
				break;
			case BossRaidManager.ResultState.GemRevive:
				SystemPopupInfo info	= new SystemPopupInfo( 920878007, delegate() { SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState( BossRaidStateType.End ); }, null );
				UISystemPopUp.Show( info );
				break;
			}
		}
	}	

	/// <summary>
	/// Re-reads the state and reruns SetResultState and SetResultText, which rebuild the counting
	/// tweens. SetupExpProgress and SetTempReward are not rerun here.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		
		if( _gem != null )
		{
			_gem.Refresh();
		}

		RefreshSetting();
	}

	public void RefreshSetting()
	{
		_curState	= SingletonGameObjectBase<BossRaidManager>.Instance.GetRaidResultState();

		SetResultState();
		SetResultText();
	}

	/// <summary>
	/// If the hero's current level equals the maximum, the bar is full with fixed text. Otherwise
	/// it shows the fraction of _prevExp within _prevLevel. Example: GetAccumulateExp(prev-1)=1000,
	/// GetAccumulateExp(prev)=1500 and _prevExp 1200 give 200/500 = 0.4, shown as "40%".
	/// </summary>
	private void SetupExpProgress()
	{
		SetLevel( _prevLevel );
		
		_imgLevelUp.gameObject.SetActive( false );
		_progressExp.SetColor(new Color(1f, 0.8f, 0f));
		
		// This check reads the hero's current level, not _prevLevel.
		if( SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ LevelType.Normal ]._MaxLevel == SingletonGameObjectBase< CharacterManager >.Instance._Hero._Info._Levels[ 0 ]._Value )
		{
			_progressExp.Value			= 1f;
			_txtExpPercent.Text			= LocalizationUtil.GetMent( 920201002 );
			return;
		}
		
		int		prevLevelNeedExp 	= SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp( _prevLevel, LevelType.Normal );
		int		currLevelNeedExp 	= SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp( _prevLevel - 1, LevelType.Normal );
		int		diffExp				= prevLevelNeedExp - currLevelNeedExp;
		int		realCurExp			= _prevExp - currLevelNeedExp;
		if( realCurExp < 0 )
		{
			realCurExp = 0;
		}
		float	updateProgress		= (float)realCurExp / (float)diffExp;
		// The cast truncates, so 0.999 shows as 99%.
		int		viewValue			= (int)( updateProgress * 100f );
		
		_progressExp.Value			= updateProgress;
		_txtExpPercent.Text			= viewValue.ToString() + "%";
	}
	
	private void SetLevel( int level )
	{
		_txtLevel.Text					= LocalizationUtil.GetMent( 920250011 ) + level;		// 	Lv.XX
	}

	public void OnCompleteExpTween()
	{
		StartCoroutine( PlayExpAnim() );
	}
	
	/// <summary>
	/// One pass per level crossed plus one. Staying at the same level gives 1 pass, and going from
	/// 10 to 12 gives 3. The bar animation runs as its own coroutine, and this one only waits
	/// loopCount*0.8+1 seconds with nothing after the wait.
	/// </summary>
	private IEnumerator PlayExpAnim()
	{
		int			loopCount			= SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ LevelType.Normal ]._CurrentLevel - _prevLevel + 1;
		StartCoroutine( PlayProgressExpAnim( loopCount, 0.8f ) );
		yield return new WaitForSeconds( ( loopCount * 0.8f ) + 1f );
	}
	
	/// <summary>
	/// Each pass moves the bar linearly from start to end over animTime while a looping sound
	/// plays. The first pass starts at the current bar value and later passes start at 0. Middle
	/// passes end at 1 and then play the level-up badge. Example: going from level 10 at 0.4 to
	/// level 11 at 0.25 gives 0.4→1, then Lv 11, then 0→0.25.
	/// </summary>
	private IEnumerator PlayProgressExpAnim( int loopCount, float animTime )
	{
		for( int i = 0 ; i < loopCount ; ++i )
		{
			// A pass at the maximum level fills the bar, shows fixed text and skips both its
			// animation and the level-up step.
			if( _prevLevel + i == SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ LevelType.Normal ]._MaxLevel )
			{
				_progressExp.Value			= 1f;
				_txtExpPercent.Text			= LocalizationUtil.GetMent( 920201002 );
				continue;
			}
			
			float		start				= i == 0 ? _progressExp.Value : 0;
			float		end					= 1f;
			
			if( i == loopCount - 1 )
			{
				// ¸¶Áö¸·
				int		curExp				= SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ LevelType.Normal ]._CurrentExp;
				if( curExp < 0 )
				{
					curExp = 0;
				}
				int		needExp				= SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[ LevelType.Normal ]._CurrentNeedExp;
				// The last pass ends at the hero's current experience over the experience needed,
				// clamped at 0 from below.
				end							= (float)curExp / (float)needExp;
			}
			
			float		move				= end - start;
			float		currAnimTime		= 0f;
			bool		playing				= true;
			
			Audio expSound = UIContainerRoot.PlayUISound( UIConstants.UISound.effect_score, 1f, true );
			while( playing == true )
			{
				currAnimTime				+= Time.deltaTime;
				// Clamping to animTime makes the final frame land exactly on end and stops the
				// pass's sound exactly once.
				if( animTime < currAnimTime )
				{
					currAnimTime		= animTime;
					playing				= false;
					SingletonGameObjectBase<SoundManager>.Instance.Stop( expSound );
				}
				// ÀÌµ¿·® °è»ê
				move					= ( end - start ) * ( currAnimTime / animTime );
				_txtExpPercent.Text				= ( (int)( ( start + move ) * 100f ) ) + "%";
				_progressExp.Value				= start + move;
				yield return null;
			}
			
			// The level label increases after each completed middle pass, so the last pass shows
			// the final level.
			if( i != loopCount - 1 )
			{
				PlayLevelUpAnim();
				SetLevel( _prevLevel + i + 1 );
			}
		}
	}
	
	/// <summary>
	/// Shows the level-up badge and grows its Y scale from 0 to 1 over 0.2s. The shown code hides
	/// it again only in SetupExpProgress.
	/// </summary>
	private void PlayLevelUpAnim()
	{
		_imgLevelUp.gameObject.SetActive( true );
		
		_imgLevelUp.transform.localScale	= new Vector3( 1f, 0f, 1f );
		Tweener			tween				= HOTween.To(_imgLevelUp.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3( 1f, 1f, 1f ) ) );
		_hotweenList.Add( tween );
	}

	/// <summary>
	/// bInitError ends true only when the temporary reward has exactly 1 or 2 items and its rank
	/// code appears in the raid's rank code list. Any other case, including 3 or more items, falls
	/// through to the block at the end that clears the slots.
	/// </summary>
	public void SetTempReward()
	{
		bool bInitError = false;
		RaidInfo.RaidRewardInfo curRaidReward	= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._TempReward;
		if ((curRaidReward != null) && (curRaidReward._RewardItemList.Count > 0))
		{
			int rankCode = curRaidReward._RewardItemList[0]._RankCode;
			int maxreward = curRaidReward._RewardItemList.Count;
			switch (maxreward)
			{
			case 1:
				{
					_item1.gameObject.SetActive(true);
					_item1.SetData(ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[0]._ItemCode).IconPathKey, 0, ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[0]._ItemCode).GradeInt);
					_txtRewardItemCount1.Text = curRaidReward._RewardItemList[0]._ItemCount.ToString("N0");
					_item2.gameObject.SetActive(false);
					_txtRewardItemCount2.Text = string.Empty;

					_txtRewardTotalDamage.Text = LocalizationUtil.GetMent(920278215);
					// The damage threshold for this reward comes from the "rank_damage" column of
					// the rank row, split by GetClassifyDamageString into a number and a unit
					// text.
					string totalDamageText = SingletonGameObjectBase<DataTable>.Instance.GetData(rankCode, "rank_damage").ToString();
					int outValue;
					string outText;
					GameUtil.GetClassifyDamageString(totalDamageText, out outValue, out outText);
					_txtRewardTotalDamageValue.Text = outValue.ToString("N0") + outText + " " + LocalizationUtil.GetMent(920278307);
					bInitError = true;
				}
				break;
			case 2:
				{
					_item1.gameObject.SetActive(true);
					_item1.SetData(ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[0]._ItemCode).IconPathKey, 0, ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[0]._ItemCode).GradeInt);
					_txtRewardItemCount1.Text = curRaidReward._RewardItemList[0]._ItemCount.ToString("N0");
					_item2.gameObject.SetActive(true);
					_item2.SetData(ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[1]._ItemCode).IconPathKey, 0, ItemTableInfo.GetItemInfo(curRaidReward._RewardItemList[1]._ItemCode).GradeInt);
					_txtRewardItemCount2.Text = curRaidReward._RewardItemList[1]._ItemCount.ToString("N0");

					_txtRewardTotalDamage.Text = LocalizationUtil.GetMent(920278215);
					string totalDamageText = SingletonGameObjectBase<DataTable>.Instance.GetData(rankCode, "rank_damage").ToString();
					int outValue;
					string outText;
					GameUtil.GetClassifyDamageString(totalDamageText, out outValue, out outText);
					_txtRewardTotalDamageValue.Text = outValue.ToString("N0") + outText + " " + LocalizationUtil.GetMent(920278307);
					bInitError = true;
				}
				break;
			}

			// The raid code of the reward's rank row selects the list of rank codes to search.
			int raidCode													= (int)(SingletonGameObjectBase<DataTable>.Instance.GetData(rankCode, "raid_code"));
			List<int> rankCodeList											= SingletonGameObjectBase<BossRaidManager>.Instance.GetDamageRankCodeListFromRaidCode(raidCode);
			bool matchCode = false;
			if (rankCodeList != null)
			{
				int maxValue = rankCodeList.Count;
				for (int i = 0; i < maxValue; i++)
				{
					if (rankCode == rankCodeList[i])
					{
						// The first entry in the list gets fixed text. For any other entry, the
						// gap between the current points plus unit and the "rank_damage" of row
						// rankCode - 1 is put into the template.
						if (i == 0)
						{
							_txtNeedNextReward.Text									= LocalizationUtil.GetMent( 920278217 );
						}
						else
						{
							int curPointValue										= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._Point;
							string curPointUnit										= SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo._PointUnit;
							string viewText											= SingletonGameObjectBase<DataTable>.Instance.GetData(rankCode - 1, "rank_damage").ToString();
							int outValue;
							string outText;
							GameUtil.CompareDamageString(curPointValue + curPointUnit, viewText, out outValue, out outText);
							Constants.StringReplace replace							= new Constants.StringReplace( LocalizationUtil.GetMent( 920278216 ), new string[] { outValue.ToString("N0") + outText } );
							_txtNeedNextReward.Text									= replace._NewText;
						}
						matchCode = true;
					}
				}
			}
			
			if (matchCode == false)
			{
				bInitError = false;
			}
		}

		// Fallback: both item slots are hidden and their counts cleared, and the damage label gets
		// a fixed message with an empty value.
		if (bInitError == false)
		{
			_item1.gameObject.SetActive(false);
			_txtRewardItemCount1.Text = string.Empty;
			_item2.gameObject.SetActive(false);
			_txtRewardItemCount2.Text = string.Empty;
			_txtRewardTotalDamage.Text = LocalizationUtil.GetMent(920278412);
			_txtRewardTotalDamageValue.Text = string.Empty;
		}
	}
}
