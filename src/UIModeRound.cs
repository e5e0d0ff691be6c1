/*
 * Shows a round banner that slides in, animates the round number, slides out and then destroys its
 * own container. Create builds the container and calls Setup. Setup reads jump data from
 * ModeInfinityManager, lays out the optional skip row from one round to another, picks the round
 * to show and starts PlayAnimation. PlayAnimation builds one HOTween Sequence whose callbacks
 * redraw the digits through SetRound while it plays, so _fromRound keeps changing after Setup
 * returns. Each round number is drawn as one or two digit sprites, tens and units.
 */
using UnityEngine;

using Holoville.HOTween;

public class UIModeRound : UIContainerBase 
{
	// 전용 변수.
	protected Transform _middleCenterContainer = null;
	protected Transform _imgContainer = null;
	protected PackedSprite _imgRoundTxt = null;
	protected PackedSprite _imgSkip = null;
	protected PackedSprite _imgFromRoundTxt = null;
	protected PackedSprite _imgToRoundTxt = null;
	protected PackedSprite _imgArrow = null;
	protected PackedSprite _imgFromRound1 = null;
	protected PackedSprite _imgFromRound2 = null;
	protected PackedSprite _imgToRound1 = null;
	protected PackedSprite _imgToRound2 = null;
	protected PackedSprite _imgRoundFirst = null;
	protected PackedSprite _imgRoundSecond = null;
	
	protected float _animationTime = 0.35f;
	/// <summary>
	/// Set in Setup when ModeInfinityManager reports a jump. PlayAnimation then counts the round up
	/// instead of just scaling the banner.
	/// </summary>
	protected bool _isJump = false;
	
	/// <summary>
	/// Filled only for a jump. During PlayAnimation, tween callbacks advance _fromRound one step at
	/// a time.
	/// </summary>
	public int _toRound = 0;
	public int _fromRound = 0;
	
	private Constants.ModeUIType _type;
	
	/// <summary>
	/// True when _toRound equals the controller's start round. A jump that lands on the start round
	/// shows no count-up.
	/// </summary>
	private bool _isFirstRound = false;
	
	// container 반환.
	public static string GetDefaultName()
	{
		string defaultName = "UIModeRound";
		return defaultName;	
	}
	// stage 초기화.
	public static UIModeRound Create(int round, Constants.ModeUIType type)
	{
		UIModeRound container = UIContainerBase.Create<UIModeRound>(GetDefaultName(), 351140, false);
		// Setup uses the sprite fields directly, so SetChild must have looked them up before this
		// call.
		container.Setup(round, type);
		return container;
	}
	
	// 기본 back key 스택 사용여부 필터.
	protected override void SetActivatedInputBack()
	{
		// Keeps this banner out of the back key stack.
		this._IsActivatedInputBack = false;
	}
	
	#region parent function.
	// 구성원 셋팅.
	protected override void SetChild()
	{
		base.SetChild();
		
		// Every sprite below is found by name under _middleCenterContainer and _imgContainer, and
		// the skip-row digits are children of _imgSkip.
		this._middleCenterContainer = this.transform.FindChild("_middleCenterContainer");
		
		this._imgContainer = this._middleCenterContainer.FindChild("_imgContainer");
		
		this._imgRoundTxt = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgContainer, "_imgRoundTxt");
		this._imgSkip = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgContainer, "_imgSkip");
		
		this._imgFromRoundTxt = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgFromRoundTxt");
		this._imgToRoundTxt = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgToRoundTxt");
		this._imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgArrow");
		this._imgFromRound1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgFromRound1");
		this._imgFromRound2 = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgFromRound2");
		this._imgToRound1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgToRound1");
		this._imgToRound2 = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgSkip.transform, "_imgToRound2");
		
		this._imgRoundFirst = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgContainer, "_imgRoundFirst");
		this._imgRoundSecond = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgContainer, "_imgRoundSecond");
		
	}
	#endregion
	
	#region child function.
	public void Setup(int round, Constants.ModeUIType type)
	{
		this._type = type;
		
		UIContainerBase.SetAnchorPosition(this._middleCenterContainer, UIConstants.Anchor.Middle_Center);
		
		if (SingletonGameObjectBase<ModeInfinityManager>.Instance._IsJump)
		{
			this._isJump = true;
			this._imgSkip.gameObject.SetActive(true);
			// The +1 starts the row one round after _JumpFromRound. For example, _JumpFromRound 4
			// and _JumpToRound 9 show 5 and 9.
			this._fromRound = SingletonGameObjectBase<ModeInfinityManager>.Instance._JumpFromRound + 1;
			this._toRound = SingletonGameObjectBase<ModeInfinityManager>.Instance._JumpToRound;
			
			// The row is laid out only for a positive start and a target above 1. Otherwise it is
			// hidden.
			if (this._fromRound > 0 && this._toRound > 1)
			{
				// Layout runs left to right. GetPosX places each sprite at the right edge of the
				// one before it, plus a gap of 10 between groups and 0 between the two digits of
				// one number.
				this._imgFromRound1.transform.localPosition = new Vector3(this.GetPosX(this._imgFromRoundTxt, 10f), 0f, -10f);
				
				// A round of 10 or more uses two digits. For example, 12 puts "1" in
				// _imgFromRound1 and "2" in _imgFromRound2, and the arrow then follows the second
				// digit.
				if (this._fromRound / 10 > 0)
				{
					this._imgFromRound1.PlayAnim((this._fromRound / 10).ToString());
					this._imgFromRound2.PlayAnim((this._fromRound % 10).ToString());
					this._imgFromRound2.transform.localPosition = new Vector3(this.GetPosX(this._imgFromRound1, 0f), 0f, -10f);
					this._imgArrow.transform.localPosition = new Vector3(this.GetPosX(this._imgFromRound2, 10f), 0f, -10f);
				}
				else
				{
					// A single digit hides the second sprite, and the arrow follows the first.
					this._imgFromRound1.PlayAnim((this._fromRound % 10).ToString());
					this._imgFromRound2.gameObject.SetActive(false);
					this._imgArrow.transform.localPosition = new Vector3(this.GetPosX(this._imgFromRound1, 10f), 0f, -10f);
				}
				
				this._imgToRoundTxt.transform.localPosition = new Vector3(this.GetPosX(this._imgArrow, 10f), 0f, -10f);
				this._imgToRound1.transform.localPosition = new Vector3(this.GetPosX(this._imgToRoundTxt, 10f), 0f, -10f);
				
				if (this._toRound / 10 > 0)
				{
					this._imgToRound1.PlayAnim((this._toRound / 10).ToString());
					this._imgToRound2.transform.localPosition = new Vector3(this.GetPosX(this._imgToRound1, 0f), 0f, -10f);
					this._imgToRound2.PlayAnim((this._toRound % 10).ToString());
				}
				else
				{
					this._imgToRound1.PlayAnim((this._toRound % 10).ToString());
					this._imgToRound2.gameObject.SetActive(false);
				}
			
			}
			else
			{
				this._imgSkip.gameObject.SetActive(false);
			}
			
		}
		else
			this._imgSkip.gameObject.SetActive(false);
		
		// For a non-jump banner, _toRound keeps its field value (0 unless set from outside), and
		// that value is what gets compared.
		this._isFirstRound = this._toRound ==  SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._StartRound ? true : false;
			
		// A jump onto the start round collapses the count to one number. Any other jump shows
		// _fromRound first instead of the passed round.
		if (this._isFirstRound && this._isJump)
		{
			this._fromRound = this._toRound;
		}
		else if (this._isJump)
		{
			round = this._fromRound;
		}
		
		this.SetRound(round);
		
		PlayAnimation();
	}
	
	/// <summary>
	/// Draws round as tens and units. For example, 7 hides the tens sprite and shows "7", while 23
	/// shows "2" and "3".
	/// </summary>
	public void SetRound(int round)
	{
		if (round / 10 > 0)
		{
			this._imgRoundFirst.gameObject.SetActive(true);
			this._imgRoundFirst.PlayAnim((round / 10).ToString());
			this._imgRoundSecond.PlayAnim((round % 10).ToString());
		}
		else
		{
			this._imgRoundFirst.gameObject.SetActive(false);
			this._imgRoundSecond.PlayAnim((round % 10).ToString());
		}
	}
	
	public float GetPosX(PackedSprite target, float deltaX)
	{
		// Returns the right edge of target plus the gap. For example, x 20, width 30 and deltaX 10
		// give 60.
		return target.transform.localPosition.x + target.width + deltaX;
	}
	
	private void PlayAnimation()
	{
		// Steps run in append order: a 0.1 s wait, a slide in to (0, 80), the middle part, a slide
		// out to x 2000, another 0.1 s wait, then destruction.
		var sequence = new Sequence();
		sequence.AppendInterval(0.1f);
		
		var sequenceable = HOTween.To(this._imgContainer, this._animationTime, new TweenParms().Prop("localPosition", new Vector3(0f, 80f, -10f)).Ease(EaseType.EaseOutSine));
		sequence.Append(sequenceable);
		this._hotweenList.Add(sequenceable);
		
		if(this._isJump && !this._isFirstRound)
		{
			// For example, from 3 to 5 gives count 2, so the loop runs three times and shows 3, 4
			// and 5.
			int count = this._toRound - this._fromRound;
			if(count > 0)
			{
				for (int i = 0; i <= count; i++)
				{
					// The branch is chosen from _fromRound when the sequence is built, so every
					// step uses the same layout. Two-digit rounds punch the tens sprite and then
					// the units sprite, while one-digit rounds punch only the units sprite.
					if (this._fromRound / 10 > 0)
					{
						this._imgRoundFirst.gameObject.SetActive(true);
						this._imgRoundSecond.gameObject.SetActive(true);
						
						// Each punch starts at scale 0.9 and bounces back to 1. OnStart redraws
						// the number when the step plays, not when it is built.
						sequenceable = HOTween.Punch(this._imgRoundFirst.transform,
													 0.2f,
													new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).OnStart(() => 
																										{
																											this._imgRoundFirst.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
																									   		this.SetRound(this._fromRound);
																										}), 
													 4f,
													 0.1f);
						
						sequence.Append(sequenceable);
						
						sequenceable = HOTween.Punch(this._imgRoundSecond.transform,
													 0.2f,
													new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).OnStart(() => 
																										{
																											this._imgRoundSecond.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
																									   		this.SetRound(this._fromRound);
																											// Only the units punch advances _fromRound, so each
																											// loop step shows one number before moving to the
																											// next.
																											this._fromRound+= 1;
																										}), 
													 4f,
													 0.1f);
					}
					else
					{
						this._imgRoundFirst.gameObject.SetActive(false);
						this._imgRoundSecond.gameObject.SetActive(true);
						
						sequenceable = HOTween.Punch(this._imgRoundSecond.transform,
													 0.2f,
													new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).OnStart(() => 
																										{
																											this._imgRoundSecond.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
																									   		this.SetRound(this._fromRound);
																											this._fromRound+= 1;
																										}), 
													 4f,
													 0.1f);
						
					}
					
					sequence.Append(sequenceable);
					this._hotweenList.Add(sequenceable);
					
					// Adds a 0.175 s pause between count steps.
					sequence.AppendInterval(this._animationTime*0.5f);
				}
			}
		}
		else
		{
			// Without a count-up, the banner pops to 1.2 scale and holds for _animationTime.
			sequenceable = HOTween.To(this._imgContainer, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInOutExpo));
			sequence.Append(sequenceable);
			this._hotweenList.Add(sequenceable);
			
			sequence.AppendInterval(this._animationTime);
		}
		
		sequenceable = HOTween.To(this._imgContainer, this._animationTime, new TweenParms().Prop("localPosition", new Vector3(2000f, 80f, -10f)).Ease(EaseType.EaseInSine));
		sequence.Append(sequenceable);
		this._hotweenList.Add(sequenceable);
		
		if (this._type == Constants.ModeUIType.ModeInfinity)
		{
			// The sound is called while the sequence is being built, not from a step inside it.
			PlayUISound(UIConstants.UISound.effect_start);
		}
		else if (this._type == Constants.ModeUIType.ModeBossRelay)
		{
			
		}
		
		sequence.AppendInterval(0.1f);
		// The banner removes its own container once the slide-out and the last wait have finished.
		sequence.AppendCallback(() =>
			{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
			});
		
		sequence.Play();
	}
	#endregion
}
