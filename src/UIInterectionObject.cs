/*
 * Shows a context action button for an interactable object. EnableActionButton stores the target,
 * activates the container (playing a sound only when it was hidden) and picks an icon from the
 * target's interaction type. ChangeIcon pops the button from 0.7 scale back to the scale captured
 * in _Awake with an elastic tween. A tap runs ClickAction, which asks the stored target's
 * interaction controller for its current possible type and performs it.
 */
using UnityEngine;

public class UIInterectionObject : UIContainerBase {

	private Transform			_lowerRightContainer;
	
	private UIButton 			_btnAction;
	private SimpleSprite		_imgBuildingIcon;
	
	private ObjectBase			_interectionTargetObject;
	private static readonly float ANIM_TIME = 0.3f;
	private float				_initScaleX;
	private float				_initScaleY;
	
	public UIInterectionObject()
	{
		
	}
	
	public static string GetDefaultName()
	{
		string defabName = "UIInterectionObject";
		return defabName;
	}
	
	public static UIInterectionObject Create()
	{
		UIInterectionObject ui = UIContainerBase.Create<UIInterectionObject> (GetDefaultName(), 351125, false);
		
		return ui;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		DisableActionButton();

		// The scale captured here is the end value of every ChangeIcon pop.
		_initScaleX = _btnAction.transform.localScale.x;
		_initScaleY = _btnAction.transform.localScale.y;
	}
	
	protected override void SetChild()
	{
		_lowerRightContainer  = UIContainerRoot.FindChildComponent<Transform>(transform, "_lowerRightContainer");
		SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Middle_Center);
		
		_btnAction    = UIContainerRoot.AddInputDelegate<UIButton>(_lowerRightContainer, "_btnAction", OnClickAction);
		
		_imgBuildingIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnAction.transform, "_imgBuildingIcon");
	}
	
	public void EnableActionButton(ObjectBase obj)
	{
		_interectionTargetObject = obj;
		
		if(gameObject.activeInHierarchy == false)
		{
			PlayUISound(UIConstants.UISound.effect_building);
			
			gameObject.SetActive(true);
		}

		ChangeIcon( GetIconPathKey(obj) );
	}

	/// <summary>
	/// EnterBuilding looks up "icon_img_key" for the building code in the data table. Statue,
	/// quest-talk and touch use one fixed key. Any other type returns 0, which ChangeIcon treats as
	/// no icon.
	/// </summary>
	private int GetIconPathKey(ObjectBase obj)
	{
		int imgKey = 0;
		int objKey = 0;
		
		Constants.InterectionType interectionType = obj._ObjectInterectionController.GetPossibleInterectionType();
		
		switch(interectionType)
		{
		case Constants.InterectionType.EnterBuilding:
			objKey = GetEnterBuildingCode(obj);
			imgKey = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(objKey, "icon_img_key");
			break;
		case Constants.InterectionType.EnterStatue:
			imgKey = 150029;
			break;
		case Constants.InterectionType.TalkToQuest:
		case Constants.InterectionType.Touch:
			imgKey = 150029;
			break;
		}
		
		return imgKey;
	}

	/// <summary>
	/// An NPC maps to the building it owns and a building uses its own code. Any other category, or
	/// an NPC without a building, yields 0.
	/// </summary>
	private int GetEnterBuildingCode(ObjectBase obj)
	{
		int objectCode = 0;

		Constants.CodeTableCategory category = Constants.Constans.GetCategory(obj._ObjectCode);
		
		switch(category)
		{
		case Constants.CodeTableCategory.NPC:
			VillageNpcBase npc = obj as VillageNpcBase;
			
			if(npc != null && npc._OwnedBuilding != null)
			{
				objectCode = npc._OwnedBuilding._ObjectCode;
			}

			break;
			
		case Constants.CodeTableCategory.Building:
			objectCode = obj._ObjectCode;
			break;
			
		}

		return objectCode;
	}
	
	public void ChangeIcon(int pathKey)
	{
		// The previous pop is killed so that switching targets quickly restarts the animation from
		// 0.7.
		Holoville.HOTween.HOTween.Kill(_btnAction.transform);
		_btnAction.transform.localScale = new Vector3(0.7f, 0.7f, _btnAction.transform.localScale.z);

		Holoville.HOTween.Tweener tween = Holoville.HOTween.HOTween.To(_btnAction.transform, ANIM_TIME, new Holoville.HOTween.TweenParms()
			                                  .Prop("localScale", new Vector3(_initScaleX, _initScaleY, transform.localScale.z))
			                                  .Ease(Holoville.HOTween.EaseType.EaseOutElastic)
			                                  );
		
		_hotweenList.Add(tween);

		// A key of zero or less hides the icon.
		if(pathKey <= 0)
		{
			_imgBuildingIcon.gameObject.SetActive(false);
		}
		else
		{
			// The old texture is cleared before the sprite for the new key is loaded at 60 by 60.
			_imgBuildingIcon.SetTexture(null);
			ChangeSimpleSprite(_imgBuildingIcon, pathKey, 60, 60);
			_imgBuildingIcon.gameObject.SetActive(true);
		}
	}
	
	public void DisableActionButton()
	{
		gameObject.SetActive(false);
	}
	
	private void OnClickAction(ref POINTER_INFO ptr)
	{
		// Only taps act. The hero is set to idle, other UI targets are dropped, the click effect
		// and sound play, the optional animation runs, and then the interaction fires.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{

			Player player    = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
			if(player != null)
			{
				player.ChangeState(Constants.ObjectState.ActorIdle);
			}
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			PlayClickAction(ptr.targetObj.transform);			
			PlayUISound(UIConstants.UISound.button_basic);
			
			if(_btnAction.animation != null)
			{
				_btnAction.animation.Play();
			}
			
			ClickAction();
		}
	}

	public void ClickAction()
	{		
		// The type is queried again at click time, so it follows the target's current state, not
		// the one used to pick the icon.
		Constants.InterectionType interectionType = _interectionTargetObject._ObjectInterectionController.GetPossibleInterectionType();
		_interectionTargetObject._ObjectInterectionController.Interection(interectionType);
	}
}
