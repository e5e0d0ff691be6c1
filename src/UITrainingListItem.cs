/*
 * Builds and fills one row of a training-assignment list. Create loads the row prefab from a
 * resource id, parents it, resets its scale and calls Setup. Awake runs Initialize, which finds
 * the child widgets under the background sprite and hooks the reward button; Setup relies on those
 * references. Setup stores the assignment code, picks a reward icon for the current hero's class,
 * writes the reward count and mission text, moves the reward slot to sit left of the count, and
 * passes the state to SetMissionState before Open. Tapping the reward button sends a reward
 * request with the stored code.
 */
using UnityEngine;

public class UITrainingListItem : UIContainerRoot
{
	#region [Member Variables] //-----------------------------------

	private PackedSprite	_imgBg = null;
	private PackedSprite	_imgDay = null;
	private SpriteText		_txtMission = null;
	private Transform		_slotReward = null;
	private SpriteText		_txtReward = null;
	private PackedSprite	_imgTrainingResult = null;

	private BTButton		_imgToday = null;
	private BTButton		_imgCover = null;
	private UIButton		_btnReward = null;

	private UIIconThumbnail _uiIcon = null;

	private int				_trainingCode = 0;
	#endregion

	#region [Function] //-----------------------------------
	public UITrainingListItem()
	{

	}

	//------------------------------
	public static string GetDefaultName()
	{
		return "UITrainingListItem";
	}

	//------------------------------ 
	public static UITrainingListItem Create(Transform parent, TrainingAssignmentData data)
	{
		// The cast uses as, so a failed load or a non-GameObject asset gives null, and Create then
		// returns null; callers must check.
		GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568204, null, true) as GameObject;
		if(go == null)
		{
			return null;
		}

		UITrainingListItem item = go.GetComponent<UITrainingListItem>();
		item.transform.parent = parent;
		// Setting transform.parent keeps world scale, so the local scale is reset to one to match
		// the new parent.
		item.transform.localScale = new Vector3(1f, 1f, 1f);
		item.Setup(data);

		return item;
	}
	
	/// <summary>
	/// Row size is the background sprite's size, so list layout follows that sprite.
	/// </summary>
	public float Width()
	{
		return _imgBg.width;
	}

	public float Height()
	{
		return _imgBg.height;
	}

	#endregion 

	#region [Event] //---------------------------------------------

	//------------------------------
	void Awake()
	{
		Initialize();
	}
	
	#endregion 

	#region [Private Function] //--------------------------------------

	//------------------------------
	void Initialize()
	{
		// Every other widget is searched under _imgBg, so the background must be found first.
		_imgBg				= FindChildComponent<PackedSprite>(transform, "_imgBg");

		_imgDay				= FindChildComponent<PackedSprite>(_imgBg.transform, "_imgDay");
		_txtMission			= FindChildComponent<SpriteText>(_imgBg.transform, "_txtMission");
		_txtReward			= FindChildComponent<SpriteText>(_imgBg.transform, "_txtReward");

		_imgToday			= FindChildComponent<BTButton>(_imgBg.transform, "_imgToday");
		_imgCover			= FindChildComponent<BTButton>(_imgBg.transform, "_imgCover");

		_imgTrainingResult	= FindChildComponent<PackedSprite>(_imgBg.transform, "_imgTrainingResult");
		_slotReward			= FindChildComponent<Transform>(_imgBg.transform, "_slotReward");

		_btnReward			= SetInputDelegate<UIButton>(_imgBg.transform, "_btnReward", OnClickReward);

		// The icon lives inside the reward slot at zero offset and scale 1; Setup clears and
		// refills it, and moving the slot moves the icon.
		_uiIcon = UIIconThumbnail.Create(_slotReward, Vector2.zero, 1f);
	}

	//------------------------------
	public int GetTrainingCode()
	{
		return _trainingCode;
	}

	//------------------------------
	void OnClickReward(ref POINTER_INFO ptr)
	{
		// Only taps pass, so other pointer events on the button send no request.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// Uses the code stored by Setup, with no callback.
		ProtocolManager.Instance.questProtocol.RequestRewardTraining(_trainingCode, null);
		PlayUISound(UIConstants.UISound.effect_questcomplete, 1f, false);
	}

	//------------------------------
	public void Setup(TrainingAssignmentData data)
	{
		_trainingCode = data.code;

		TrainingAssignment training = new TrainingAssignment(data.code);

		// sort is one-based while animation frames are zero-based, so sort 1 plays frame 0.
		_imgDay.PlayAnim(data.sort-1);

		_imgTrainingResult.gameObject.SetActive(false);


		// 아이콘
		_uiIcon.Clear();

		Constants.HeroClassCode heroClassCode = (Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;	// 영웅의 계열

		// Item, Pet and Rune rewards differ by hero class and resolve a class-specific code; every
		// other type gets code 0 and the Knight class.
		switch ((Constants.RewardType)training.Get_type)
		{
			case Constants.RewardType.Item:
			case Constants.RewardType.Pet:
			case Constants.RewardType.Rune:
				int code = training.GetReward(heroClassCode);
				// The offset turns the character class code into a HeroClass value, e.g. 300000002
				// becomes 2.
				_uiIcon.SetData((Constants.RewardType)training.Get_type, code, (Constants.HeroClass)((int)heroClassCode - 300000000));
				break;
			default:
				_uiIcon.SetData((Constants.RewardType)training.Get_type, 0, Constants.HeroClass.Knight);
				break;
		}
		
		_txtReward.Text	= training.Get_count.ToString();
		_txtMission.Text = GetMent_GetMission(training.Name_code, training.Complete_value);
		
		// 보상 아이콘, 수치 위치고정
		float positionX = _txtReward.transform.localPosition.x - (_txtReward.TotalWidth / 2f);
		Vector3 pos = _slotReward.localPosition;
		float padding = 20f;
		
		pos.x = positionX - padding;
		_slotReward.transform.localPosition = pos;

		// 트레이닝 현황에 따른 컷씬 출력
		SetMissionState(data.state);

		// 연출
		Open();
	}

	//------------------------------
	public void SetMissionState(TrainingAssignment.MissionState state)
	{

		// All state widgets go back to the default first, so a row set again does not keep widgets
		// from an earlier state; none and ing keep this default.
		_btnReward.gameObject.SetActive(false);
		_txtMission.gameObject.SetActive(true);
		_imgCover.gameObject.SetActive(false);
		_imgTrainingResult.gameObject.SetActive(false);
		_imgToday.gameObject.SetActive(false);

		switch (state)
		{
			case TrainingAssignment.MissionState.none:
				break;
			case TrainingAssignment.MissionState.ing:
				break;
			case TrainingAssignment.MissionState.complete:	
				// A completed mission swaps its text for the reward button and shows the today
				// marker.
				_btnReward.gameObject.SetActive(true);
				_txtMission.gameObject.SetActive(false);
				_imgToday.gameObject.SetActive(true);
				break;
			case TrainingAssignment.MissionState.failed:
				_imgTrainingResult.gameObject.SetActive(true);
				// Failed plays result frame 1 and reward plays frame 0; both cover the row.
				_imgTrainingResult.PlayAnim(1);
				_imgCover.gameObject.SetActive(true);
				break;
			case TrainingAssignment.MissionState.reward:
				_imgTrainingResult.gameObject.SetActive(true);
				_imgTrainingResult.PlayAnim(0);
				_imgCover.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	private string GetMent_GetMission(int nameCode, int completeValue)
	{
		// The localized text has its placeholder filled with completeValue, then FontReplace may
		// carry a size; a size of zero or less keeps the current character size.
		string missionMent = LocalizationUtil.GetMent(nameCode);

		Constants.StringReplace replacedMent = new Constants.StringReplace(
				missionMent,
				new string[] { completeValue.ToString() });

		Constants.FontReplace replaceFont = new Constants.FontReplace(replacedMent._NewText, string.Empty);
		if (replaceFont._fontSize > 0)
		{
			_txtMission.SetCharacterSize(replaceFont._fontSize);
		}

		return replaceFont._NewText;
	}
	
	#endregion
}
