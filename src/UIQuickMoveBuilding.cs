/*
 * Floats a tappable shortcut over one building in the village. The container name carries the
 * building sequence, so one instance can exist per building. Setup reads the building, sets its
 * icon from the data table and its quick name, places it and opens it with a scale pop. LateUpdate
 * then re-projects it onto the building every frame. A tap returns the village to Active mode and
 * asks ObjectManager to move to that building.
 */
using UnityEngine;
using Constants;

public class UIQuickMoveBuilding : UIContainerBase
{	
	protected int _buildingSeq;
	protected Vector3 _offSet;

	protected SimpleSprite _buildingIcon;
	protected UIButton _quickButton;
	protected SpriteText _txtBuildingName;

	protected Transform _middlecenterContainer;

	public static string GetDefaultName()
	{
		return "UIQuickMoveBuilding";
	}

	public static string GetContainerName(int buildingSeq)
	{
		return GetDefaultName() + "_" + buildingSeq.ToString();
	}

	public static UIQuickMoveBuilding Create(int buildingSeq, Vector3 offset)
	{
		UIQuickMoveBuilding newContainer = Create<UIQuickMoveBuilding>(GetContainerName(buildingSeq), 351163);
		newContainer.Setup(buildingSeq, offset);
		return newContainer;
	}
			
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_middlecenterContainer = transform.FindChild("_middlecenterContainer");
		_buildingIcon = FindChildComponent<SimpleSprite>(_middlecenterContainer, "_buildingIcon");
		_txtBuildingName = FindChildComponent<SpriteText>(_middlecenterContainer, "_txtBuildingName");
		_quickButton = AddInputDelegate<UIButton>(_middlecenterContainer, "_quickButton", OnClickQuickMoveButton);
	}

	public void Setup(int buildingSeq, Vector3 offSet)
	{
		_buildingSeq = buildingSeq;
		_offSet = offSet;

		BuildingBase bldg = ObjectManager.Instance.GetBuilding(_buildingSeq);

		// A missing building returns before positioning and Open, leaving the shortcut unopened.
		if (bldg == null)
			return;

		int newIcon = (int)OBTARIX.DataTable.Instance.GetData(bldg._ObjectCode, "icon_img_key");

		ChangeSimpleSprite(_buildingIcon, newIcon, 90, 90);
		_txtBuildingName.Text = bldg._BuildingTableInfo.BuildingQuickName;
				
		UpdatePosition();	
		Open();
	}

	/// <summary>
	/// Maps a building sequence to the z offset that UpdatePosition adds. Sequence -3 gives 900,
	/// -32 gives the standard screen height, and any sequence not listed gives 0.
	/// </summary>
	protected float LoadBuildingOrder(int _building)
	{
		float returnLayer = 0;
		switch(_building)
		{
			case -1		:	returnLayer = 450;	break;
			case -3		:	returnLayer = 900;	break;
			case -5		:	returnLayer = 500;	break;
			case -7		:	returnLayer = 400;	break;
			case -9		:	returnLayer = 550;	break;
			case -11	:	returnLayer = 50;	break;
			case -15	:	returnLayer = 200;	break;
			case -17	:	returnLayer = 650;	break;
			case -19	:	returnLayer = 150;	break;
			case -21	:	returnLayer = 250;	break;
			case -23	:	returnLayer = 350;	break;
			case -24	:	returnLayer = 100;	break;
			case -26	:	returnLayer = 600;	break;
			case -28	:	returnLayer = 950;	break;
			case -30	:	returnLayer = 0;	break;
			case -32	:	returnLayer = _standardScreenHeight;	break;
			case -34	:	returnLayer = 300;	break;
		}
		return returnLayer;
	}

	protected override void OpenProccess()
	{
		// Opening starts at 70% scale and springs to full size over half a second with an elastic
		// ease.
		_middlecenterContainer.transform.localScale = Vector3.one * 0.7f;

		Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(_middlecenterContainer, 0.5f, new Holoville.HOTween.TweenParms()
             .Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutElastic));
		_hotweenList.Add(t);
	}

	protected void LateUpdate()
	{
		UpdatePosition();
	}

	protected void UpdatePosition()
	{
		BuildingBase bldg = ObjectManager.Instance.GetBuilding(_buildingSeq);
		// If the building is gone, the shortcut keeps its last position.
		if (bldg == null)
			return;

		// The offset is added in world space before conversion to UI coordinates on this
		// container's layer. The z order from LoadBuildingOrder is then added on top.
		Vector3 offset = _offSet;
		Vector3 pos = UIControlManager.PositionToUICoordinate(bldg.transform.position + offset,
		                                                      _UIConainerInfo._UILayer);
		pos += new Vector3(0f, 0f, LoadBuildingOrder(_buildingSeq));
		transform.position = pos;
	}

	protected void OnClickQuickMoveButton(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			VillageManager.Instance.ChangeVillageMode(VillageModeState.Active);
			ObjectManager.Instance.TestQuickMoveBuilding(_buildingSeq);
		}
	}

	protected override void CloseProccess()
	{
		UIControlManager.Instance.DestroyUIContainer(_name);
	}
}
