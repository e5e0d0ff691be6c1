/*
 * Shows the stage-clear results panel, filling it from the game's singleton managers and revealing
 * it through a timed chain of coroutines and HOTween tweens. Create builds the container and calls
 * Init, which hides the frame and stores the wait time, the result item data and a completion
 * callback. Update counts time and runs Setup once the wait has passed. Setup fills texts, images,
 * bonus buttons and the item list, then starts the sequence: clear time count-up, battle share,
 * gold and exp, one exp bar pass per level, mission stars, and the clear reward. CompleteResult
 * ends the chain by showing Return and Retry, registering with the replay manager under auto-play,
 * and firing the callback once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIStageClearResult : UIContainerBase, IAutoPlayListener
{
	#region member & field

	/// <summary>
	/// Indexes the three mission slots. Max (3) sizes every per-slot array, so adding a slot needs
	/// matching child objects, particle names and particle path keys in SetChild.
	/// </summary>
	private enum AchieveUI
	{
		Achieve1,
		Achieve2,
		Achieve3,
		Max
	}

	public enum StarMark
	{
		Left = 0,
		Center,
		Right
	}

	/// <summary>
	/// Reads one replay reward tier from the data table. For tier N it probes keys built as
	/// "replayN_" plus gold, gem, hp, mp, ticket and cash_item_code, in that order, and keeps the
	/// first key whose value is positive.
	/// </summary>
	private struct ReplayReward
	{
		/// <summary>
		/// The : this() call lets the auto-properties be assigned inside the struct constructor.
		/// Example: rewardCode R and replayKey 2 build the prefix "replay2_". If "replay2_gold" is
		/// 0 and "replay2_gem" is 50, key becomes "gem" and count becomes 50. If no key is
		/// positive, key stays empty and count stays 0.
		/// </summary>
		public ReplayReward(int rewardCode, int replayKey) : this()
		{
			code = rewardCode;
			key  = string.Empty;
			count = 0;
			itemCode = 0;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("replay"); sb.Append(replayKey); sb.Append('_');
			// Remember the prefix length so that each probe truncates back to "replayN_" before
			// appending the next key name.
			int tempLength = sb.Length;
			
			string[] checkKey = {"gold", "gem",  "hp", "mp", "ticket", "cash_item_code"};
			for (int i = 0; i < checkKey.Length; ++i)
			{
				sb.Length = tempLength;
				sb.Append(checkKey[i]);
				
				int value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, sb.ToString());
				if (0 < value)
				{
					key = checkKey[i];
					
					// For an item reward the value found is an item code, not an amount, so the
					// amount is read from the sibling "replayN_cash_item_count" key of the same
					// reward row.
					if (checkKey[i] == "cash_item_code")
					{
						sb.Length = tempLength; sb.Append("cash_item_count");
						itemCode = value;
						count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, sb.ToString());
					}
					else
					{
						count = value;
					}
					// Only the first positive key is kept; keys later in the list are not read.
					break;
				}
			}
		}

		/// <summary>
		/// Item rewards use the item's own "item_img_key" from the data table. Each other key maps
		/// to a fixed path key, and an empty or unrecognised key returns 0.
		/// </summary>
		public int GetImagePathKey()
		{
			if (key == "cash_item_code")
			{
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_img_key");
			}
			if (key == "gold")
			{
				return 150021;
			}
			if (key == "gem")
			{
				return 150022;
			}
			if (key == "hp")
			{
				return 100166;
			}
			if (key == "mp")
			{
				return 100167;
			}
			if (key == "ticket")
			{
				return 150025;
			}
			return 0;
		}

		/// <summary>
		/// Private setters make the values settable only by the constructor.
		/// </summary>
		public int code { get; private set; }
		public string key { get; private set; }
		public int count { get; private set; }
		public int itemCode { get; private set; }
	}

	protected PackedSprite			_imgFrameBg;
	protected BTButton				_btFirstBg;
	protected SpriteText				_txtConstTime;
	protected SpriteText				_txtConstBattlePercent;
	protected SpriteText				_txtTime;
	protected SpriteText				_txtBattlePercent;
	protected BTButton				_btSecondBg;
	protected SpriteText				_txtConstGold;
	protected SpriteText				_txtConstExp;
	protected SpriteText				_txtGold;
	protected SpriteText				_txtExp;
	protected PackedSprite			_imgGold;
	protected PackedSprite			_imgExp;
	protected SpriteText				_txtLevel;
	protected PackedSprite			_imgExpBg;
	protected UIProgressBar			_progressExp;
	protected SpriteText				_txtExpPercent;
	protected PackedSprite			_imgLevelUp;
	protected BTButton				_btThirdBg;
	protected SpriteText				_txtConstItem;
	protected BTButton				_btScrListBg;
	protected UIScrollList			_scrList;
	protected SpriteText				_txtNoItemsAcquired;
	protected SpriteText				_txtNotEnoghInven;
	protected PackedSprite			_imgNpc;
	protected BTButton				_imgMessageBg;
	protected SpriteText				_txtMessage;
	protected UIButton				_btnReturn;
	protected SpriteText				_txtReturn;
	protected UIButton				_btnRetry;
	protected SpriteText				_txtRetry;
	protected PackedSprite			_imgCompleteQuet;
	protected SpriteText				_txtCompleteQuest;
	private Transform				_group;
	protected Transform				_fourthContainer;
	/// <summary>
	/// _imgAchieveMark holds the star marks on the frame. _imgAchieveAnim holds their Animation
	/// components, which PlayStageAchieve plays for missions newly cleared on this run.
	/// </summary>
	protected PackedSprite[]			_imgAchieveBg;
	protected PackedSprite[]			_imgAchieveMark;
	/// <summary>
	/// Star particle controllers are created lazily the first time a slot plays in
	/// PlayStageAchieve, then reused on later plays.
	/// </summary>
	protected UIParticleController[]	_starPositionShell;
	protected Animation[]			_imgAchieveAnim;
	/// <summary>
	/// Per-slot mission rows under _btStageAchieveInfoBg, with their clear-state marks and
	/// description texts. These arrays are allocated with Max entries here and filled in SetChild;
	/// a slot stays null when its row object is absent.
	/// </summary>
	protected Transform[]			_stageAchieveInfo = new Transform[(int)AchieveUI.Max];
	protected PackedSprite[]			_AchieveMark = new PackedSprite[(int)AchieveUI.Max];
	protected SpriteText[]			_txtAchieveDisc = new SpriteText[(int)AchieveUI.Max];
	protected BTButton				_btStageAchieveInfoBg;
	protected SimpleSprite			_imgExpUp;
	protected SimpleSprite			_imgGoldUp;
	protected SimpleSprite			_imgStaminaDecrease;
	/// <summary>
	/// Particle prefab name and path key per star slot, assigned in SetChild only for slots whose
	/// mark was found.
	/// </summary>
	protected string[]				_starParticleName;
	protected int[]					_starParticlePathkeys;
	/// <summary>
	/// _currTime accumulates frame time in Update. Once it passes _waitTime, the panel sets itself
	/// up.
	/// </summary>
	private float						_currTime;
	private float						_waitTime;
	/// <summary>
	/// Passed as the position index to each UIBtnStageClearResult.Create call and incremented
	/// afterwards, so bonus buttons stack in creation order: the replay reward button first, then
	/// the auto button.
	/// </summary>
	private int						_addedBonusIndex; //추가된 결과 창 수
	/// <summary>
	/// Result item data taken from the drop manager in Init. SetItemList reads its requester-owned
	/// and stage-owned item lists.
	/// </summary>
	private Constants.StageResultData	_resultData;
	/// <summary>
	/// Colours for the exp bar and exp labels: the first for normal levels, the second when the
	/// stage run is in paragon mode.
	/// </summary>
	private Color						_normalLevel   = new Color(1f, 0.89f, 0f);
	private Color						_paragonLevel  = new Color(0.698f, 0.2745f, 0.9647f);
	/// <summary>
	/// Called at most once from CompleteResult, which clears the field before invoking it.
	/// </summary>
	System.Action						_animationCompletedCallback;
	private SpriteText				_txtGuestAchieve;
	/// <summary>
	/// Event info for the current stage, fetched in SetEventStage. The gold, exp and stamina event
	/// icons are shown only when its EventType matches the icon's event type.
	/// </summary>
	private StageEvent				_stageEvent;
	#endregion member & field
	#region property

	/// <summary>
	/// Returns a fixed 3 seconds.
	/// </summary>
	public float IWaitTime
	{
		get{ return 3f;}
	}

	#endregion property

	#region function

	public static string GetDefaultName()
	{
		return "UIStageClearResult";
	}

	/// <summary>
	/// Builds the container from path key 351186 under the default name, then calls Init. Init uses
	/// _imgFrameBg, so the child bindings must already be in place when Create&lt;&gt; returns.
	/// </summary>
	public static UIStageClearResult Create( float waitTime, System.Action animationCompletedCallback = null )
	{
		UIStageClearResult root = UIContainerBase.Create<UIStageClearResult>(
			GetDefaultName(),
			351186, false);

		root.Init( waitTime, animationCompletedCallback );

		return root;
	}


	/// <summary>
	/// Back input starts disabled; CompleteResult turns it on once the Return button is shown.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// Back acts like Return, but only while the Return button is active in the hierarchy.
	/// </summary>
	public override void OnInputBack()
	{
		if(_btnReturn.gameObject.activeInHierarchy)
		{
			OnClickReturn();
		}
	}

	/// <summary>
	/// Unregisters from the replay manager before the base close runs, then asks the UI manager to
	/// destroy this container by its name.
	/// </summary>
	protected override void CloseProccess()
	{
		SingletonGameObjectBase<StageReplayManager>.Instance.RemoveOpenUI(this);
		
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// Binds each child widget by name, searching under its parent's transform. A parent must be
	/// found before its children can be searched. Star marks are hidden at bind time and given
	/// their Animation, particle name and particle path key; a mark that is not found leaves that
	/// slot's entries unset.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_imgFrameBg				= UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgFrameBg");
		_btFirstBg				= UIContainerRoot.FindChildComponent<BTButton>(_imgFrameBg.transform, "_btFirstBg");
		_txtConstTime			= UIContainerRoot.FindChildComponent<SpriteText>(_btFirstBg.transform, "_txtConstTime");
		_txtConstBattlePercent	= UIContainerRoot.FindChildComponent<SpriteText>(_btFirstBg.transform, "_txtConstBattlePercent");
		_txtTime					= UIContainerRoot.FindChildComponent<SpriteText>(_btFirstBg.transform, "_txtTime");
		_txtBattlePercent		= UIContainerRoot.FindChildComponent<SpriteText>(_btFirstBg.transform, "_txtBattlePercent");
		_btSecondBg				= UIContainerRoot.FindChildComponent<BTButton>(_imgFrameBg.transform, "_btSecondBg");
		_txtConstGold			= UIContainerRoot.FindChildComponent<SpriteText>(_btSecondBg.transform, "_txtConstGold");
		_txtConstExp				= UIContainerRoot.FindChildComponent<SpriteText>(_btSecondBg.transform, "_txtConstExp");
		_txtGold					= UIContainerRoot.FindChildComponent<SpriteText>(_btSecondBg.transform, "_txtGold");
		_txtExp					= UIContainerRoot.FindChildComponent<SpriteText>(_btSecondBg.transform, "_txtExp");
		_imgGold					= UIContainerRoot.FindChildComponent<PackedSprite>(_btSecondBg.transform, "_imgGold");
		_imgExp					= UIContainerRoot.FindChildComponent<PackedSprite>(_btSecondBg.transform, "_imgExp");
		_txtLevel				= UIContainerRoot.FindChildComponent<SpriteText>(_btSecondBg.transform, "_txtLevel");
		_imgExpBg				= UIContainerRoot.FindChildComponent<PackedSprite>(_btSecondBg.transform, "_imgExpBg");
		_progressExp				= UIContainerRoot.FindChildComponent<UIProgressBar>(_imgExpBg.transform, "_progressExp");
		_txtExpPercent			= UIContainerRoot.FindChildComponent<SpriteText>(_progressExp.transform, "_txtExpPercent");
		_imgLevelUp				= UIContainerRoot.FindChildComponent<PackedSprite>(_progressExp.transform, "_imgLevelUp");
		_btThirdBg				= UIContainerRoot.FindChildComponent<BTButton>(_imgFrameBg.transform, "_btThirdBg");
		_txtConstItem			= UIContainerRoot.FindChildComponent<SpriteText>(_btThirdBg.transform, "_txtConstItem");
		_btScrListBg				= UIContainerRoot.FindChildComponent<BTButton>(_btThirdBg.transform, "_btScrListBg");
		_scrList					= UIContainerRoot.FindChildComponent<UIScrollList>(_btScrListBg.transform, "_scrList");
		_txtNoItemsAcquired		= UIContainerRoot.FindChildComponent<SpriteText>(_btThirdBg.transform, "_txtNoItemsAcquired");
		_txtNotEnoghInven		= UIContainerRoot.FindChildComponent<SpriteText>(_btThirdBg.transform, "_txtNotEnoghInven");
		// _group holds the Return and Retry buttons, and _fourthContainer holds the star
		// backgrounds. Both are found with Transform.FindChild rather than a component lookup.
		_group					= _imgFrameBg.transform.FindChild("_group");
		_fourthContainer			= _group.transform.FindChild("_fourthContainer");
		_imgAchieveBg			= new PackedSprite[(int)AchieveUI.Max];
		// The tap handlers are the ref POINTER_INFO overloads of OnClickReturn and OnClickRetry.
		_btnReturn				= UIContainerRoot.AddInputDelegate<UIButton>(_group, "_btnReturn", OnClickReturn);
		_txtReturn				= UIContainerRoot.FindChildComponent<SpriteText>(_btnReturn.transform , "_txtReturn");
		_btnRetry				= UIContainerRoot.AddInputDelegate<UIButton>(_group, "_btnRetry", OnClickRetry);
		_txtRetry				= UIContainerRoot.FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry");

		_imgAchieveBg[(int)AchieveUI.Achieve1] = UIContainerRoot.FindChildComponent<PackedSprite>(_fourthContainer, "_imgAchieve1Bg");
		_imgAchieveBg[(int)AchieveUI.Achieve2] = UIContainerRoot.FindChildComponent<PackedSprite>(_fourthContainer, "_imgAchieve2Bg");
		_imgAchieveBg[(int)AchieveUI.Achieve3] = UIContainerRoot.FindChildComponent<PackedSprite>(_fourthContainer, "_imgAchieve3Bg");
		_imgAchieveMark = new PackedSprite[(int)AchieveUI.Max];

		_imgAchieveMark[(int)AchieveUI.Achieve1] = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAchieveBg[(int)AchieveUI.Achieve1].transform, "_imgAchieve1Mark");
		_imgAchieveMark[(int)AchieveUI.Achieve2] = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAchieveBg[(int)AchieveUI.Achieve2].transform, "_imgAchieve2Mark");
		_imgAchieveMark[(int)AchieveUI.Achieve3] = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAchieveBg[(int)AchieveUI.Achieve3].transform, "_imgAchieve3Mark");

		_starParticleName	= new string[(int)AchieveUI.Max];
		_starParticlePathkeys	= new int[(int)AchieveUI.Max];
		_starPositionShell	= new UIParticleController[(int)AchieveUI.Max];
		_imgAchieveAnim		= new Animation[(int)AchieveUI.Max];
		if( _imgAchieveMark[(int)AchieveUI.Achieve1] )
		{
			_imgAchieveAnim[(int)AchieveUI.Achieve1] = _imgAchieveMark[(int)AchieveUI.Achieve1].GetComponent<Animation>();
			_starParticleName[(int)AchieveUI.Achieve1] = "UIStageAchieveStarEffectLeft";
			_starParticlePathkeys[(int)AchieveUI.Achieve1] = 567742;
			_imgAchieveMark[(int)AchieveUI.Achieve1].gameObject.SetActive(false);
		}
		if( _imgAchieveMark[(int)AchieveUI.Achieve2] )
		{
			_imgAchieveAnim[(int)AchieveUI.Achieve2] = _imgAchieveMark[(int)AchieveUI.Achieve2].GetComponent<Animation>();
			_starParticleName[(int)AchieveUI.Achieve2] = "UIStageAchieveStarEffectCenter";
			_starParticlePathkeys[(int)AchieveUI.Achieve2] = 567743;
			_imgAchieveMark[(int)AchieveUI.Achieve2].gameObject.SetActive(false);
		}
		if( _imgAchieveMark[(int)AchieveUI.Achieve3] )
		{
			_imgAchieveAnim[(int)AchieveUI.Achieve3] = _imgAchieveMark[(int)AchieveUI.Achieve3].GetComponent<Animation>();
			_starParticleName[(int)AchieveUI.Achieve3] = "UIStageAchieveStarEffectRight";
			_starParticlePathkeys[(int)AchieveUI.Achieve3] = 567744;
			_imgAchieveMark[(int)AchieveUI.Achieve3].gameObject.SetActive(false);
		}

		_imgNpc					= UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrameBg.transform, "_imgNpc");
		_imgMessageBg			= UIContainerRoot.FindChildComponent<BTButton>(_imgNpc.transform, "_imgMessageBg");
		_txtMessage				= UIContainerRoot.FindChildComponent<SpriteText>(_imgMessageBg.transform, "_txtMessage");
		_imgCompleteQuet			= UIContainerRoot.FindChildComponent<PackedSprite>(_btnReturn.transform, "_imgCompleteQuet");
		_txtCompleteQuest		= UIContainerRoot.FindChildComponent<SpriteText>(_imgCompleteQuet.transform, "_txtCompleteQuest");
		_btStageAchieveInfoBg	= UIContainerRoot.FindChildComponent<BTButton>(_imgFrameBg.transform, "_btStageAchieveInfoBg");

		// Mission rows are optional. When a row is missing, the mark and text for that slot stay
		// null.
		string[] stageAchieveInfo = {"_stageAchieve1Info", "_stageAchieve2Info", "_stageAchieve3Info"},
				 achieveMark = {"_iconAchieve1Mark", "_iconAchieve2Mark", "_iconAchieve3Mark"},
				 achieveDisc = {"_txtAchieve1Discription", "_txtAchieve2Discription", "_txtAchieve3Discription"};

		for (int i = 0; i < (int)AchieveUI.Max; i++)
		{
			_stageAchieveInfo[i] = UIContainerRoot.FindChildComponent<Transform>(_btStageAchieveInfoBg.transform , stageAchieveInfo[i]);

			if (_stageAchieveInfo[i] != null)
			{
				_AchieveMark[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_stageAchieveInfo[i], achieveMark[i]);
				_txtAchieveDisc[i] = UIContainerRoot.FindChildComponent<SpriteText>(_stageAchieveInfo[i] , achieveDisc[i]);
			}
		}
		_txtGuestAchieve		= UIContainerRoot.FindChildComponent<SpriteText>(_btStageAchieveInfoBg.transform, "_txtGuestAchieve");
		// Event icons may be absent; ShowGoldEvent, ShowExpEvent and ShowStaminaEvent check for
		// null before using them.
		_imgGoldUp				= UIContainerRoot.FindChildComponent<SimpleSprite>(_txtGold.transform,"_imgGoldUpEvent");
		_imgExpUp				= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgExpBg.transform, "_imgExpUpEvent");
		_imgStaminaDecrease		= UIContainerRoot.FindChildComponent<SimpleSprite>(_btnRetry.transform ,"_imgStaminaEvent");
	}
	/// <summary>
	/// Runs every frame. After _waitTime seconds Setup runs, and because Setup activates
	/// _imgFrameBg, the check fails on later frames, so setup happens once. _currTime keeps growing
	/// afterwards.
	/// </summary>
	private void Update()
	{
		_currTime += Time.deltaTime;
		
		if (_waitTime < _currTime)
		{
			if (_imgFrameBg.gameObject.activeInHierarchy == false)
			{
				Setup();
			}
		}
	}


	/// <summary>
	/// Hiding the frame makes its active state serve as the "not yet set up" flag that Update
	/// checks.
	/// </summary>
	public void Init( float waitTime, System.Action animationCompletedCallback )
	{
		_waitTime = waitTime;
		_imgFrameBg.gameObject.SetActive(false);

		_resultData = SingletonGameObjectBase<ItemDropManager>.Instance._resultItemData;

		_animationCompletedCallback = animationCompletedCallback;
	}

	/// <summary>
	/// Order matters here. SetActive shows the frame and hides the buttons, NPC and level-up badge
	/// before the value setters run. SetEventStage runs before PlayAnim starts the coroutines that
	/// read _stageEvent. The exp bar, exp labels and exp icon follow paragon mode.
	/// </summary>
	void Setup()
	{
		_progressExp.SetColor( (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)? _paragonLevel : _normalLevel );
		_txtConstExp.SetColor( (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)? _paragonLevel : _normalLevel );
		_txtExp.SetColor( (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)? _paragonLevel : _normalLevel );
		
		SetActive();
		SetTransform();
		SetConstText();
		SetValueText();
		SetStageAchieveInfo();
		SetImage();
		SetEventStage();
		Open();

		_imgExp.gameObject.SetActive(true);
		// The exp icon plays animation "1" in paragon mode and "0" otherwise.
		_imgExp.PlayAnim((SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)? "1" : "0");

		// Starts the coroutine chain; the transform effect on the root runs alongside it.
		PlayAnim();
		UIContainerRoot.TransformEffect(transform, null);
	}

	/// <summary>
	/// Resets visibility before each showing. Return and Retry stay hidden until CompleteResult,
	/// and the level-up badge until a level is gained. _group is anchored to the middle right of
	/// the screen.
	/// </summary>
	void SetActive()
	{
		_imgFrameBg.gameObject.SetActive(true);
		_btnReturn.gameObject.SetActive(false);
		_btnRetry.gameObject.SetActive(false);
		_imgNpc.gameObject.SetActive(false);
		_imgMessageBg.gameObject.SetActive(false);
		_imgLevelUp.gameObject.SetActive(false);
		_txtNotEnoghInven.gameObject.SetActive(false);
		_imgAchieveMark[(int)AchieveUI.Achieve1].gameObject.SetActive(false);
		_imgAchieveMark[(int)AchieveUI.Achieve2].gameObject.SetActive(false);
		_imgAchieveMark[(int)AchieveUI.Achieve3].gameObject.SetActive(false);
		
		SetAnchorPosition(_group, UIConstants.Anchor.Middle_Right);
	}

	/// <summary>
	/// A party guest with a live party network manager sees only a guest notice instead of the
	/// mission rows. Everyone else gets each mission's mark animation, name and colour.
	/// </summary>
	void SetStageAchieveInfo()
	{
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && SingletonGameObjectBase<PartyNetManager>.IsRelease() == false && SingletonGameObjectBase<PartyNetManager>.Instance.IsGuest())
		{
			//파티이면서 게스트이고 네트워크 객체가 있으면 업적 텍스트 가림
			for (int i = 0; i < (int)AchieveUI.Max; i++)
			{
				_stageAchieveInfo[i].gameObject.SetActive(false);
			}
			_txtGuestAchieve.gameObject.SetActive(true);
			_txtGuestAchieve.Text = LocalizationUtil.GetMent(920207407);
			return;
		}
		
		// Precondition: a non-null list holds at least Max (3) missions, because the loop indexes
		// by slot without checking Count.
		List<StageMissionData> stageAchieveData = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);

		if (stageAchieveData != null)
		{
			Color					clearTextColor;
			string clearMark;
			
			// 리스트의 항목 3개로 고정
			for( int i = 0; i < (int)AchieveUI.Max; ++i )
			{
				// 달성여부
				bool isClear = stageAchieveData[i].IsClear();
				bool isNewClear = stageAchieveData[i].IsNewClear();
				
				// 달성여부에 따라서 클리어마크를 바꿔줌
				clearMark = isClear ? "success" : "progress";
				clearTextColor = isClear ? new Color(0, 1f, 0f) : new Color(1f, 1f, 1f);

				_AchieveMark[i].PlayAnim(clearMark);
				_txtAchieveDisc[i].Text = stageAchieveData[i].GetMissionName();
				_txtAchieveDisc[i].SetColor(clearTextColor);
				
				// Missions cleared on an earlier run show their star at once. Missions cleared on
				// this run stay hidden here and are revealed with animation in PlayStageAchieve.
				if (isClear == true && isNewClear == false)
				{
					_imgAchieveMark[i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Anchors the container to the middle left and the NPC to the lower centre. The frame then
	/// shifts right by half its width minus 5; for example, a width of 600 gives x = 295. The NPC
	/// moves to the frame's left side and down by half its height; for example, frame width 600 and
	/// NPC width 200 give x = -200.
	/// </summary>
	void SetTransform()
	{
		SetAnchorPosition(UIConstants.Anchor.Middle_Left);
		SetAnchorPosition(_imgNpc.transform, UIConstants.Anchor.Lower_Center);

		_imgFrameBg.transform.localPosition =
			new Vector3(_imgFrameBg.width * 0.5f - 5f,
						_imgFrameBg.transform.localPosition.y,
						_imgFrameBg.transform.localPosition.z);

		_imgNpc.transform.localPosition = 
			new Vector3(-_imgFrameBg.width * 0.5f + _imgNpc.width * 0.5f,
					    _imgNpc.transform.localPosition.y - _imgNpc.height * 0.5f,
						_imgNpc.transform.localPosition.z);
	}

	/// <summary>
	/// Fills the fixed labels from localization. The exp label uses a different text id in paragon
	/// mode.
	/// </summary>
	void SetConstText()
	{
		_txtConstTime.Text			= LocalizationUtil.GetMent(920207001);
		_txtConstBattlePercent.Text	= LocalizationUtil.GetMent(920207002);
		_txtConstGold.Text			= LocalizationUtil.GetMent(920207003);
		_txtConstExp.Text			= LocalizationUtil.GetMent((SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon)? 920207011 : 920207004 );
		_txtConstItem.Text			= LocalizationUtil.GetMent(920207005);
		_txtNotEnoghInven.Text		= LocalizationUtil.GetMent(920207007);
		_txtNoItemsAcquired.Text	= LocalizationUtil.GetMent(920207008);
		_txtReturn.Text				= LocalizationUtil.GetMent(920207009);
		_txtRetry.Text				= LocalizationUtil.GetMent(920207010);
	}

	/// <summary>
	/// The level label and exp bar start from the run's start level and start exp;
	/// PlayProgressExpAnim advances them later. The replay button is created before the auto
	/// button, which fixes their _addedBonusIndex slots.
	/// </summary>
	void SetValueText()
	{
		SetLevel( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel );
		SetProgressExp();
		SetReplayReward();
		SetOpenAuto();
		SetItemList();
	}

	void SetEventStage()
	{
		_stageEvent = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
	}

	/// <summary>
	/// Shows the gold-up icon at 95x95 only when the stage event is of gold-up type and the icon
	/// object exists.
	/// </summary>
	void ShowGoldEvent()
	{
		if (_stageEvent != null && _stageEvent.EventType == (int)Constants.eStageEventType.GoldUp && _imgGoldUp != null)
		{
			_imgGoldUp.gameObject.SetActive(true);
			ChangeSimpleSprite(_imgGoldUp, _stageEvent.GetEventIconPathKey(), 95, 95, false, null, false);
		}
	}

	/// <summary>
	/// Same rule as the gold icon, applied to the exp-up event and the exp icon.
	/// </summary>
	void ShowExpEvent()
	{
		if (_stageEvent != null && _stageEvent.EventType == (int)Constants.eStageEventType.ExpUp && _imgExpUp != null)
		{
			_imgExpUp.gameObject.SetActive(true);
			ChangeSimpleSprite(_imgExpUp, _stageEvent.GetEventIconPathKey(), 95, 95, false, null, false);
		}
	}

	/// <summary>
	/// Same rule again, for the stamina-decrease event and the icon on the Retry button. It is
	/// called from CompleteResult only when Retry is shown.
	/// </summary>
	void ShowStaminaEvent()
	{
		if (_stageEvent != null && _stageEvent.EventType == (int)Constants.eStageEventType.StaminaDegrease && _imgStaminaDecrease != null)
		{
			_imgStaminaDecrease.gameObject.SetActive(true);
			ChangeSimpleSprite(_imgStaminaDecrease, _stageEvent.GetEventIconPathKey() , 95 , 95 , false , null , false);
		}
	}

	/// <summary>
	/// Shows the local hero's share of total damage. In a fake party, both totals come from the
	/// stage's per-actor damage map keyed by unique code, and a missing actor counts as 0. In a
	/// real party, they come from the network manager's send and receive totals. Solo play shows
	/// 100%. Example: send 300 and receive 100 give "75.00%".
	/// </summary>
	void PlayBattlePercentAnim(float delay)
	{
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
		{
			float sendDamage = 0f, recvDamage = 0f;
			if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
			{
				Dictionary<int, int> attackDamage = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._AttackDamage;
				int UID = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._UniqueCode;
				int fakeUID = SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot._UniqueCode;
				sendDamage = (attackDamage.ContainsKey(UID)) ? attackDamage[UID] : 0;
				recvDamage = (attackDamage.ContainsKey(fakeUID)) ? attackDamage[fakeUID] : 0;
			}
			else
			{
				sendDamage = SingletonGameObjectBase<PartyNetManager>.Instance._SendTotalDamage;
				recvDamage = SingletonGameObjectBase<PartyNetManager>.Instance._RecvTotalDamage;
			}

			float percent = (sendDamage) / (sendDamage + recvDamage) * 100f;
			_txtBattlePercent.Text = string.Format("{0:F2}", percent) + "%";
		}
		else
		{
			_txtBattlePercent.Text = "100%";
		}

		// The text starts squashed to zero width and springs to full scale over 0.2 s after the
		// delay. The tween is kept in _hotweenList.
		_txtBattlePercent.transform.localScale = new Vector3(0f, 1f, 1f);
		Tweener tween = HOTween.To (_txtBattlePercent.transform, 0.2f, 
		                            new TweenParms().
		                            Prop("localScale",Vector3.one).
		                            Ease(EaseType.EaseOutBack).
		                            Delay(delay) );

		
		_hotweenList.Add(tween);
	}
	
	/// <summary>
	/// Besides showing total exp, this applies the hero's level-up on the hard or normal level
	/// track, chosen by the drop info's stage difficulty. PlayAchiveAnim reads the hero's level
	/// data only after this call.
	/// </summary>
	void PlayExpAnim(float delay)
	{
		int gainExp = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalExp;
		_txtExp.Text = gainExp.ToString();
		
		_txtExp.transform.localScale = new Vector3(0f, 1f, 1f);
		Tweener tween = HOTween.To (_txtExp.transform, 0.2f, 
		                            new TweenParms().
		                            Prop("localScale",Vector3.one).
		                            Ease(EaseType.EaseOutBack).
		                            Delay(delay) );
		
		_hotweenList.Add(tween);

		bool isHard = SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.IsStageHard();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( (isHard)? LevelType.HardLevel : LevelType.NormalLevel);

		ShowExpEvent();
	}

	/// <summary>
	/// Shows the total gold with the same pop-in as the exp text, then the gold event icon if the
	/// event matches.
	/// </summary>
	void PlayGoldAnim(float delay)
	{
		int gainGold = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TotalGold;
		_txtGold.Text = gainGold.ToString();
		
		_txtGold.transform.localScale = new Vector3(0f, 1f, 1f);
		Tweener tween = HOTween.To (_txtGold.transform, 0.2f ,
		                            new TweenParms().
		                            Prop("localScale",Vector3.one).
		                            Ease(EaseType.EaseOutBack ).
		                            Delay(delay) );
		
		
		_hotweenList.Add(tween);

		ShowGoldEvent();
	}

	/// <summary>
	/// In paragon mode, the paragon string is prefixed before the localized level label and the
	/// number.
	/// </summary>
	void SetLevel(int level)
	{
		if ( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon )
		{
			_txtLevel.Text = StringConstants.StringConst.Paragon + LocalizationUtil.GetMent( 920250011 ) + level;
		}
		else
		{
			_txtLevel.Text = LocalizationUtil.GetMent( 920250011 ) + level;
		}
	}

	/// <summary>
	/// At max level the bar is full and shows a fixed text. Otherwise the fill is computed from
	/// GetAccumulateExp at StartLevel and StartLevel-1. Example: values 1600 and 1000 with start
	/// exp 1300 give need 600, current 300, a fill of 0.5 and the text "50%".
	/// </summary>
	void SetProgressExp()
	{
		bool IsParagon = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon;
		if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[IsParagon ? LevelType.HardLevel : LevelType.NormalLevel]._MaxLevel ==
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[IsParagon ? 1 : 0]._Value )
		{
			_progressExp.Value = 1f;
			_txtExpPercent.Text = LocalizationUtil.GetMent( 920201002 );
		}
		else
		{
			int currLevelNeedExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel, IsParagon ? LevelType.HardLevel : LevelType.NormalLevel);
			int prevLevelNeedExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel - 1, IsParagon ? LevelType.HardLevel : LevelType.NormalLevel);
			int needExp = currLevelNeedExp - SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel - 1 , IsParagon ? LevelType.HardLevel : LevelType.NormalLevel);
			int currExp = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartExp - prevLevelNeedExp;
			
			float progressValue = (float)currExp/ (float)needExp;
			int expPercent = (int)(progressValue * 100);
			_progressExp.Value = progressValue;
			_txtExpPercent.Text = expPercent.ToString() + "%";
		}
	}
	
	/// <summary>
	/// Adds a Repeat bonus button when the stage has a replay reward code and this clear matches
	/// one of the tier counts. Without a clear record, only tier 1 is checked, and it must have a
	/// count of 1.
	/// </summary>
	void SetReplayReward()
	{
		//반복 보상 획득
		int replayReward = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "stage_replay_reward_code");
		if (0 < replayReward)
		{
			StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
			if (stageInfo == null) //신규 클리어
			{
				//두번 째 클리어 이기 때문에 무조건 replay1이다.
				int replayCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(replayReward, "replay1_count");
				if (replayCount == 1) //그러나 혹시 모르니 체크는 한번 한다.
				{
					ReplayReward replayData = new ReplayReward(replayReward, replayCount);
					
					string button_2 = "  " + new Color(1.0f, 1.0f, 1.0f) + replayData.count;
					UIBtnStageClearResult btnBonus = UIBtnStageClearResult.Create(transform, _addedBonusIndex, UIBtnStageClearResult.BonusState.Repeat, replayCount.ToString() , button_2);
					btnBonus.SetRewardAnim(replayData.GetImagePathKey());
					
					++_addedBonusIndex;
				}
			}
			else
			{
				// PlayCount is compared exactly with replay1_count, replay2_count and
				// replay3_count, and the first match sets the tier. Example: counts 1, 5 and 10
				// with PlayCount 5 give tier 2 and the label "5". No match means no button.
				int clearCount = stageInfo.PlayCount;
				
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				int repeatCount = 0;

				for (int i = 0; i < 3; ++i)
				{
					sb.Length = 0;
					sb.AppendFormat("replay{0}_count", i + 1);
					int count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(replayReward, sb.ToString());

					if (clearCount == count)
					{
						repeatCount = i + 1;
						break;
					}
				}
				
				if ( 0 < repeatCount)
				{
					ReplayReward replayData = new ReplayReward(replayReward, repeatCount);
					string button_2 = "  " + new Color(1.0f, 1.0f, 1.0f) + replayData.count;
					UIBtnStageClearResult btnBonus = UIBtnStageClearResult.Create(transform, _addedBonusIndex, UIBtnStageClearResult.BonusState.Repeat, clearCount.ToString() , button_2);
					btnBonus.SetRewardAnim(replayData.GetImagePathKey());
					
					++_addedBonusIndex;
				}
			}
		}
	}

	/// <summary>
	/// Adds the Auto bonus button when the stage has no clear record and the scene is not the
	/// tutorial field. It takes the next index after any replay button.
	/// </summary>
	void SetOpenAuto()
	{
		//자동 반복
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		
		if (stageInfo == null && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.TutorialField)
		{
			UIBtnStageClearResult.Create(transform, _addedBonusIndex, UIBtnStageClearResult.BonusState.Auto);
			++_addedBonusIndex;
		}
	}

	/// <summary>
	/// Builds one scroll entry per dropped item from the requester-owned and stage-owned lists,
	/// either of which may be null. "No items" shows only when both lists are null or empty.
	/// Stage-owned items are shown locked and also turn on the not-enough-inventory notice, which
	/// SetActive hid beforehand. The list is then scrolled to the top.
	/// </summary>
	void SetItemList()
	{
		List<ItemBase> itemListOwnerByRequester = _resultData._ItemList[(int)Constants.eAuthorityItemType.OwnerByRequester];
		List<ItemBase> itemListOwnerBysTage = _resultData._ItemList[(int)Constants.eAuthorityItemType.OwnerByStage];

		if( (itemListOwnerByRequester == null || 0 == itemListOwnerByRequester.Count) && (itemListOwnerBysTage == null || 0 == itemListOwnerBysTage.Count) )
		{
			_txtNoItemsAcquired.gameObject.SetActive(true);
		}
		else
		{
			_txtNoItemsAcquired.gameObject.SetActive(false);

			UIGetItemInStageRoot childRoot = null;
			if(itemListOwnerByRequester != null)
			{
				for( int i = 0; i < itemListOwnerByRequester.Count; ++i)
				{
					childRoot = UIGetItemInStageRoot.Create(_scrList);
					if( childRoot != null )
					{
						childRoot._itemSlots[0].InsertItem(itemListOwnerByRequester[i]._ItemCode, itemListOwnerByRequester[i]._Amount);
					}
				}
			}
			if( itemListOwnerBysTage != null )
			{
				for( int i = 0; i < itemListOwnerBysTage.Count; ++i)
				{
					childRoot = UIGetItemInStageRoot.Create(_scrList);
					if( childRoot != null )
					{
						childRoot._itemSlots[0].InsertItem(itemListOwnerBysTage[i]._ItemCode, itemListOwnerBysTage[i]._Amount);
						childRoot._itemSlots[0].SetLock(true);
						_txtNotEnoghInven.gameObject.SetActive(true);
					}
				}
			}

			_scrList.ScrollPosition = 0f;
		}
	}

	/// <summary>
	/// The complete-quest badge on the Return button is shown only when the quest manager reports a
	/// completed quest in the current scene.
	/// </summary>
	void SetImage()
	{
		_txtCompleteQuest.Text = LocalizationUtil.GetMent(920207012);
		_imgCompleteQuet.gameObject.SetActive( SingletonGameObjectBase<QuestManager>.Instance.IsExistCurrentSceneCompleteQuest() );
	}

	#endregion function
	#region animation
	void PlayAnim()
	{
		StartCoroutine(PlayClearTimeAnim());
	}
	
	/// <summary>
	/// Counts the displayed clear time up from 0 to _ClearTime over 1.5 s, one step per frame. The
	/// last step clamps to the exact time before the loop breaks. Minutes below 10 and all seconds
	/// get a leading zero. Example: a clear time of 125 s at the halfway point is 62.5 s, shown as
	/// "01 : 02".
	/// </summary>
	IEnumerator PlayClearTimeAnim()
	{
		string strTime = string.Empty;
		float clearTime = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ClearTime;
		float animTime = 1.5f;
		float currAnimTime = 0f;
		
		while (true)
		{
			currAnimTime += Time.deltaTime;
			if (animTime < currAnimTime)
			{
				currAnimTime = animTime;
			}
			float currTime = clearTime * (currAnimTime / animTime);

			int hour = (int)(currTime / 3600);
			int min = (int)(currTime / 60) + (hour * 60);
			int sec = (int)(currTime % 60);
			
			strTime = sec <= 9 ? "0" + sec : sec.ToString();
			
			if (min == 0)
			{
				strTime = "00 : " + strTime;
			}
			else
			{
				strTime = (9 < min) ? min + " : " + strTime : "0" + min + " : " + strTime;
			}
			
			_txtTime.Text = strTime;
			
			if (animTime <= currAnimTime)
			{
				break;
			}
			yield return null;
		}
		
		// Starts the next stage of the sequence only after the time text has reached its final
		// value.
		StartCoroutine(PlayAchiveAnim());
	}

	/// <summary>
	/// Battle share, gold and exp pop in at 0, 0.2 and 0.4 s. After 0.8 s, loopCount is the current
	/// level minus the start level plus one, so there is one bar pass per level touched. Example:
	/// start level 5 and current level 7 give 3 passes of 0.8 s. Mission stars then start after 2.9
	/// s, and the clear reward after another 3.4 s.
	/// </summary>
	IEnumerator PlayAchiveAnim()
	{
		PlayBattlePercentAnim(0f);
		PlayGoldAnim(0.2f);
		PlayExpAnim(0.4f);
		yield return new WaitForSeconds(0.8f);

		int loopCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[ SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon?  LevelType.HardLevel : LevelType.NormalLevel]._CurrentLevel - SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel + 1;
		StartCoroutine(PlayProgressExpAnim(loopCount, 0.8f));
		yield return new WaitForSeconds(loopCount * 0.8f + 0.5f);

		StartCoroutine(PlayStageAchieve());
		yield return new WaitForSeconds(loopCount * 0.8f + 1f);

		//보상 출력
		PlayClearReward();
	}
	
	/// <summary>
	/// The first pass starts from the bar's current fill and later passes start from 0. Each pass
	/// fills to 1, except the last, which ends at the hero's current exp over current need exp,
	/// with negative exp treated as 0. A pass at the max level just fills the bar with the fixed
	/// text. Between passes, the level-up badge pops and the level label advances by one.
	/// </summary>
	IEnumerator PlayProgressExpAnim(int loopCount, float animTime)
	{
		bool IsParagon = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon;
		for (int i = 0; i < loopCount; ++i)
		{
			if ( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel + i == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[IsParagon ? LevelType.HardLevel : LevelType.NormalLevel]._MaxLevel )
			{
				_progressExp.Value = 1f;
				_txtExpPercent.Text = LocalizationUtil.GetMent(920201002);
			}
			else
			{
				float start = (i == 0)? _progressExp.Value : 0f;
				float end = 1f;
				if (i == loopCount - 1 )
				{
			
					int currExp = 	SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[IsParagon ? LevelType.HardLevel : LevelType.NormalLevel]._CurrentExp;
					if ( currExp < 0 )
					{
						currExp = 0;
					}
					int needExp = 	SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[IsParagon ? LevelType.HardLevel : LevelType.NormalLevel]._CurrentNeedExp;
			
					end = (float)currExp/ (float)needExp;
				}
				float move = end - start;
		
				float currAnimTime = 0f;
				bool playing = true;

				// A looping score sound plays for each pass and is stopped on the frame where the
				// pass reaches animTime.
				OBTARIX.Audio expSound = UIContainerRoot.PlayUISound(UIConstants.UISound.effect_score, 1f, true);

				while (playing)
				{
					currAnimTime += Time.deltaTime;
					if (animTime < currAnimTime)
					{
						currAnimTime = animTime;
						playing = false;
						SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(expSound);
					}
					// move is recomputed from the elapsed time each frame, so on the clamped last
					// frame the bar lands exactly on end.
					move = (end - start) * (currAnimTime / animTime);
					_txtExpPercent.Text = (int)((start +move) * 100) + "%";
					_progressExp.Value = start + move;
					yield return null;
				}
	
				if (i != loopCount - 1)
				{
					PlayLevelUpAnim();
					SetLevel(SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartLevel + i + 1);
				}
			}
		}
	}

	/// <summary>
	/// Shows the level-up badge and grows it vertically from 0 to full over 0.2 s. It stays visible
	/// afterwards.
	/// </summary>
	void PlayLevelUpAnim()
	{
		_imgLevelUp.gameObject.SetActive(true);
		_imgLevelUp.transform.localScale = new Vector3(1f, 0f, 1f);
		
		Tweener tween = HOTween.To (_imgLevelUp.transform, 0.2f, 
		                            new TweenParms().
		                            Prop("localScale",new Vector3(1f, 1f, 1f)));
		_hotweenList.Add(tween);
	}

	/// <summary>
	/// Raises the NPC by its full height over 0.3 s after a 0.2 s delay. It then chains
	/// PlayNpcMessageAnim, PlayNpcMessageHide and PlayNpcHideAnim, which ends in CompleteResult.
	/// </summary>
	void PlayNpcAnim()
	{
		_imgNpc.gameObject.SetActive(true);
		Vector3 pos = new Vector3 (_imgNpc.transform.localPosition.x, 
		                           _imgNpc.transform.localPosition.y + _imgNpc.height, 
		                           _imgNpc.transform.localPosition.z);
		Tweener tween = HOTween.To (_imgNpc.transform, 0.3f,             
		                            new TweenParms().
		                            Prop("localPosition", pos).
		                            Delay(0.2f).
		                            OnComplete(PlayNpcMessageAnim));

		_hotweenList.Add(tween);
	}

	/// <summary>
	/// The bubble width is fitted to the message's text width plus 40 before the bubble scales in
	/// from zero over 0.5 s.
	/// </summary>
	void PlayNpcMessageAnim()
	{
		_imgMessageBg.gameObject.SetActive(true);
		float messageWidth = _txtMessage.TotalWidth;
		_imgMessageBg.width = messageWidth + 40f;
		
		_imgMessageBg.transform.localScale = new Vector3(0f , 0f ,1f);
		Tweener tween = HOTween.To (_imgMessageBg.transform, 0.5f, 
		                            new TweenParms().
		                            Prop("localScale",new Vector3(1f, 1f, 1f)).
		                            Ease(EaseType.EaseInBack).
		                            OnComplete(PlayNpcMessageHide));
		
		_hotweenList.Add(tween);
	}
	
	/// <summary>
	/// Plays the star mark animation for each mission cleared on this run whose animation is not
	/// already playing, with a single grade sound if any started. Each started slot then plays its
	/// star particle, which is created on first use under the slot's star background.
	/// </summary>
	IEnumerator PlayStageAchieve()
	{
		List<StageMissionData> tempList		= SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);

		if (tempList != null)
		{
			bool[] isAnimPlay = new bool [tempList.Count];
			bool playEffect = false;
			bool IsNewClear = false;

			if (isAnimPlay == null)
			{
				yield return null;
			}

			for (int i = 0; i < tempList.Count; i++)
			{
				IsNewClear = tempList[i].IsNewClear();

				if (!IsNewClear)
				{
					continue;
				}

				isAnimPlay[i] = false;

				if (_imgAchieveAnim[i].isPlaying == false)
				{
					_imgAchieveMark[i].gameObject.SetActive(true);
					isAnimPlay[i] = _imgAchieveAnim[i].Play();
					playEffect = true;
				}
			}


			if (playEffect == true)
			{ 
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_grade, 1f, false);
			}

			// 미션은 최대 3개이며, AchieveUI 를 이용하여 업적 UI과 애니메이션을 3개로 키우면 Achieve1 => 0 , Achieve2 =>1 , Achieve3 => 2이 되므로 _imgAchieveAnim.Length로 돌림
			// 만약 impAchieveAnim 최대 크기가 3가 넘어간다면 최대 미션 갯수인 tempList.Count로 반복수로 해야함 
			for (int i = 0; i < _imgAchieveAnim.Length; i++)
			{
				if (isAnimPlay[i] == true)
				{
					if (_starPositionShell[i] == null)
					{
						_starPositionShell[i] = UIContainerRoot.CreateChild<UIParticleController>(_imgAchieveBg[i].transform,_starParticlePathkeys[i],_starParticleName[i], new Vector3(0f , 0f , 0f));
					}

					// 파티클의 경우에는 빈 레이어에 담기 때문에 일반적인 UnloadPathKey 으로 unload 할수 없음 그래서 오브젝트와 패스키를 리스트로 만들어서 나중에 찾음
					_UnloadPathKeyParticle.Add(_starPositionShell[i] , _starParticlePathkeys[i]);
				
					_starPositionShell[i].Play();
					isAnimPlay[i] = false;
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// With no clear reward, the sequence ends immediately. Otherwise the reward popup opens, and
	/// its callback requests the reward from the server. CompleteResult runs only when the request
	/// reports completion; if it does not, Return and Retry stay hidden.
	/// </summary>
	void PlayClearReward()
	{
		if( SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo.IsClearReward() == false )
		{
			CompleteResult();
			return;
		}
		
		UIStageRewardNew.Create( ()=>{
			ProtocolManager.Instance.stageProtocol.RequestClearReward( (bool IsComplete)=>{
				if(IsComplete)
				{
					CompleteResult();
				}
			});
		});
	}

	/// <summary>
	/// Holds the bubble for 1.5 s, then shrinks it over 0.5 s and chains the NPC hide.
	/// </summary>
	void PlayNpcMessageHide()
	{
		float delay = 1.5f;
		Tweener tween = HOTween.To (_imgMessageBg.transform, 0.5f, 
		                            new TweenParms().
		                            Prop("localScale",new Vector3(0f, 0f, 1f)).
		                            Ease(EaseType.EaseInBack).
		                            Delay(delay).
		    						OnComplete(PlayNpcHideAnim));
		
		_hotweenList.Add(tween);
	}
	
	/// <summary>
	/// Lowers the NPC by its height, undoing the rise in PlayNpcAnim, then finishes the result.
	/// </summary>
	void PlayNpcHideAnim()
	{
		Tweener tween = HOTween.To (_imgNpc.transform, 0.3f, 
		                            new TweenParms().
		                            Prop("localPosition", new Vector3 (_imgNpc.transform.localPosition.x, 
		                                                               _imgNpc.transform.localPosition.y - _imgNpc.height, 
		                                                               _imgNpc.transform.localPosition.z) ).
		                            OnComplete(CompleteResult));
		
		_hotweenList.Add(tween);
	}

	/// <summary>
	/// Marks the stage result process as done and enables back input and the Return button. Retry
	/// and the stamina event icon appear only when neither a first tutorial nor a compulsory
	/// tutorial exists. With auto-play on, the panel registers with the replay manager, which
	/// drives it through the IAutoPlayListener members. Otherwise the replay manager may show its
	/// result popup.
	/// </summary>
	void CompleteResult()
	{
		SingletonGameObjectBase<FieldPlayManager>.Instance.SetStageResultProcess(true);
		_IsActivatedInputBack = true;
		_btnReturn.gameObject.SetActive(true);
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial() == false && SingletonGameObjectBase<QuestManager>.Instance.IsExistCompulsionTutorial() == false )
		{
			_btnRetry.gameObject.SetActive(true);
			ShowStaminaEvent();
		}

		if ( SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay )
		{
			SingletonGameObjectBase<StageReplayManager>.Instance.AddOpenUI(this);
		}
		else if ( SingletonGameObjectBase<StageReplayManager>.Instance.IsShowResultPopup )
		{
			SingletonGameObjectBase<StageReplayManager>.Instance.ShowResultPopup();
		}

		if( null != _animationCompletedCallback )
		{
			// 재귀호출 방어용 후 Callback 호출.
			System.Action callback = _animationCompletedCallback;
			_animationCompletedCallback = null;
			callback();
		}
	}
	
	#endregion animation

	#region IAutoPlayListener
	/// <summary>
	/// Returns true when Retry is missing or disabled. Retry is disabled after a Return or Retry
	/// press and re-enabled only when a retry succeeds.
	/// </summary>
	public bool IUserPlayCheck()
	{
		if( null == _btnRetry )
		{
			return true;
		}
		
		return !_btnRetry.controlIsEnabled;
	}

	/// <summary>
	/// Auto-play retries through the same path as a tap, including the click feedback.
	/// </summary>
	public void IAutoAction()
	{
		OnClickRetry();
	}

	public void INextAction()
	{
	}

	#endregion

	#region event
	void ReturnToVillage()
	{
		SingletonGameObjectBase<StageManager>.Instance.ReturnVillage();
	}

	/// <summary>
	/// Acts only on taps, and detargets every other pointer before acting.
	/// </summary>
	protected void OnClickReturn(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickReturn();
		}
	}

	/// <summary>
	/// Plays the click feedback, asks the stage manager to return to the village, then disables
	/// both buttons so neither can be pressed again.
	/// </summary>
	void OnClickReturn()
	{
		UIContainerRoot.PlayClickAction( _btnReturn.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		
		ReturnToVillage();
		_btnRetry.controlIsEnabled = false;
		_btnReturn.controlIsEnabled = false;
	}

	protected void OnClickRetry(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			OnClickRetry();
		}
	}

	/// <summary>
	/// Retry stays disabled while the retry request runs and is re-enabled only if the callback
	/// reports success. On failure it stays disabled, and IUserPlayCheck then returns true.
	/// </summary>
	void OnClickRetry()
	{
		UIContainerRoot.PlayClickAction( _btnRetry.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		_btnRetry.controlIsEnabled = false;
		SingletonGameObjectBase<StageManager>.Instance.ReTryStage( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode,
		                                                           (bool isSuccess)=>{
																	if( isSuccess )
																	{
																		_btnRetry.controlIsEnabled = true;
																	}
		});
	}
	#endregion event
	
}
