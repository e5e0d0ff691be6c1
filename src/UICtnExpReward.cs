/*
 * Floats an "XP+n" label above an actor. The static `isViewAble` flag allows only one new label at
 * a time; rewards that arrive while it is false are added to `ExpRewardManager.curExp` through
 * `ReSet`. `Update` runs FadeIn, then Wait, then FadeOut, while a 3 s life timer destroys the
 * container. `LateUpdate` keeps the label on the actor in UI-layer coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using UICommon;

public struct ExpRewardInfo
{
	public Actor	actor;
	public Vector3	offset;
	public int		exp;
	public int		nameNumber;

	public ExpRewardInfo(Actor act, Vector3 off, int xp, int nameNum)
	{
		actor		= act;
		offset		= off;
		exp			= xp;
		nameNumber	= nameNum;
	}
}

public class ExpRewardManager
{
	/// <summary>
	/// Holds a static queue of reward infos, with an initial capacity of 10, and the label that
	/// `Create` merges into.
	/// </summary>
	public static Queue<ExpRewardInfo>	expRewardQueue	= new Queue<ExpRewardInfo>(10);
	public static UICtnExpReward		curExp = null;

}

public class UICtnExpReward : UIContainerBase
{
	/// <summary>
	/// Set false when a label is created and true again when its wait ends. This means a new label
	/// can appear while the previous one fades out.
	/// </summary>
	public static bool isViewAble = true;
	
	protected Actor _actor;
	protected Vector3 _offSet;
	protected string _containerName;
	
	protected SpriteText _uiSpriteTextReward;
	
	protected bool _isDestroy;
	
	protected float _lifeTime = 3f;
	
	protected UIConstants.RewardDirectionState _state;
	
	protected bool _isScaleUpDown = true;
	
	/// <summary>
	/// This is not assigned in this class, so it stays 0 and the fade-in alpha rises from 0 to 1.
	/// </summary>
	protected float startFadeInAlpha;
	protected float fadeInScaleLow = 0.8f;
	protected float fadeInTotalTime;
	
	protected float fadeInScaleUpTime = 0.06f;
	protected float fadeInScaleHigh = 1.3f;
	
	protected float fadeInScaleDownTime = 0.04f;
	protected float fadeInTickTime;
	
	protected float waitTotalTime = 0.5f;
	
	protected float fadeOutTotalTime = 0.5f;
	protected float fadeOutTickTime;
	protected float fadeOutDestLength = 0.01f;

	protected int myExp;

	#region DefaultFunc
	
	protected override void SetChild()
	{
		_uiSpriteTextReward = UIContainerRoot.FindChildComponent<SpriteText>(transform, "UISpriteTextReward");
	}
	
	public static UICtnExpReward Create(Actor actor, Vector3 offSet, int exp, int nameNumber)
	{
		if(actor == null) {
			return null;
		}
		
		// While a label is fading in or waiting, the new exp is added to it and no container is
		// created.
		if(!isViewAble) {
			if(ExpRewardManager.curExp != null) {
				ExpRewardManager.curExp.ReSet(exp);
			}
			return null;
		}

		isViewAble = false;
		
		// `nameNumber` keeps the container names apart, and the same name is used later to destroy
		// the container.
		string containerName = "UICtnExpReward_" + nameNumber.ToString();
		
		UICtnExpReward container = UICtnExpReward.Create<UICtnExpReward>(containerName,
			351085);
		
		container.Setup(actor, offSet, exp, containerName);
		ExpRewardManager.curExp = container;
		return container;
	}

	protected override void SetActivatedInputBack()
	{		
		_IsActivatedInputBack = false;
	}
	
	public virtual void Setup(Actor actor, Vector3 offSet, int exp, string containerName )
	{
		// The scale-up and scale-down times add up to 0.1 s.
		fadeInTotalTime = fadeInScaleUpTime + fadeInScaleDownTime;
		
		_actor = actor;
		_offSet = offSet;
		_containerName = containerName;
		myExp = exp;
		_uiSpriteTextReward.SetCharacterSize(40.0f);
		_uiSpriteTextReward.Text = "XP+" + exp.ToString();
		UpdatePosition();
	}	
	
	/// <summary>
	/// `Create` calls this only while `isViewAble` is false, which is before fade-out starts. The
	/// method restarts the pop from scale 0.8 and gives back the full life and wait times.
	/// </summary>
	public void ReSet(int addExp)
	{
		_lifeTime = 3f;
		fadeInTickTime = 0f;

		waitTotalTime = 0.5f;
		myExp += addExp;

		_state = UIConstants.RewardDirectionState.FadeIn;
		_isScaleUpDown = true;

		_uiSpriteTextReward.Text = "XP+" + myExp.ToString();
	}

	protected virtual void Update()
	{
		_lifeTime -= Time.deltaTime;
		
		// `_isDestroy` makes the destroy request happen only once. `Update` keeps running the
		// state logic afterwards.
		if(!_isDestroy && _lifeTime <= 0f) {
			UIControlManager.Instance.DestroyUIContainer(_containerName, null);
			_isDestroy = true;
		}
		
		if(_state == UIConstants.RewardDirectionState.FadeIn) {
			UpdateFadeIn();
		}
		else if(_state == UIConstants.RewardDirectionState.Wait) {
			UpdateWait();
		}
		else if(_state == UIConstants.RewardDirectionState.FadeOut) {
			UpdateFadeOut();
		}
	}

	protected void UpdateFadeIn()
	{
		if(_isScaleUpDown) {
			if(fadeInTickTime >= fadeInScaleUpTime) {
				transform.localScale = new Vector3(fadeInScaleHigh, fadeInScaleHigh, 1f);
				_uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, 1f);
				_isScaleUpDown = false;
			}
			else {
				// Partway up, at 0.03 s, the scale is 0.8 + 0.5 × 0.5 = 1.05 and the alpha is 0.5.
				float byScale = Mathf.Clamp(fadeInScaleLow + (fadeInScaleHigh - fadeInScaleLow) * (fadeInTickTime / fadeInScaleUpTime), 0f, fadeInScaleHigh);
				transform.localScale = new Vector3(byScale, byScale, 1f);
				
				float byAlpha = Mathf.Clamp((1f - startFadeInAlpha) * (fadeInTickTime / fadeInScaleUpTime), 0f, 1f);
				_uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, byAlpha);
			}
		}
		else {
			// At 0.08 s, the scale is 1.3 − 0.3 × (0.02 / 0.04) = 1.15. The clamp keeps it between
			// 1 and 1.3.
			float byScale = Mathf.Clamp(fadeInScaleHigh + (1f - fadeInScaleHigh) * ((fadeInTickTime - fadeInScaleUpTime) / fadeInScaleDownTime), 1f, fadeInScaleHigh);
			transform.localScale = new Vector3(byScale, byScale, 1f);
		}
		
		// The tick advances after the scale is applied, so the first frame shows scale 0.8 and
		// alpha 0.
		fadeInTickTime += Time.deltaTime;
		if(fadeInTickTime >= fadeInTotalTime) {
			transform.localScale = Vector3.one;
			_uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, 1f);
			_state = UIConstants.RewardDirectionState.Wait;
		}
	}

	protected void UpdateWait()
	{
		waitTotalTime -= Time.deltaTime;
		if(waitTotalTime < 0.0f) {
			_state = UIConstants.RewardDirectionState.FadeOut;
			// Opens the way for the next reward to create a new label.
			isViewAble = true;
		}
	}
	
	protected void UpdateFadeOut()
	{
		fadeOutTickTime += Time.deltaTime;
		// The alpha falls from 1 to 0 over 0.5 s. It is only written while still above 0.
		float byAlpha = Mathf.Clamp(1f - 1f * (fadeOutTickTime / fadeOutTotalTime), 0f, 1f);

		if(_uiSpriteTextReward.Color.a > 0) {
			_uiSpriteTextReward.Color = new Color(_uiSpriteTextReward.Color.r, _uiSpriteTextReward.Color.g, _uiSpriteTextReward.Color.b, byAlpha);
		}
	}
	
	protected virtual void LateUpdate()
	{
		UpdatePosition();
	}
	
	protected void UpdatePosition()
	{
		if(_actor == null) {
			return;
		}

		Vector3 offset = _offSet;
		offset.y +=  _actor._Height;
		
		if(_state == UIConstants.RewardDirectionState.FadeOut) {
			// The label rises by up to 0.01 world units. At zero alpha the state becomes End, and
			// `Update` then runs no phase.
			offset.y += Mathf.Clamp(fadeOutDestLength * (fadeOutTickTime / fadeOutTotalTime), 0f, (fadeOutDestLength));
			if(_uiSpriteTextReward.Color.a <= 0) {
				_state = UIConstants.RewardDirectionState.End;
			}	
		}
		
		// The actor's height is added to the offset, and the world point is then mapped into this
		// container's UI layer.
		Vector3 position = UIControlManager.PositionToUICoordinate(_actor.transform.position + offset, _UIConainerInfo._UILayer);
		this.transform.position = position;
	}
	
	#endregion
}
