/*
 * Pins a number badge over one building. Setup re-projects the building's position plus an offset
 * into UI coordinates, and every LateUpdate does it again.
 */
using UnityEngine;
using Constants;

public class UIQuickNoticeCount : UIContainerBase
{
	protected PackedSprite _imgBg;
	protected SpriteText _txtNumber;

	int _buildingSeq;
	Vector3 _offSet;

	public static string GetDefaultName()
	{
		return "UIQuickNoticeCount";
	}

	public static UIQuickNoticeCount Create(int buildingSeq, Vector3 offset, int count)
	{
		// All badges share the default container name, unlike the per-building name
		// UIQuickMoveBuilding uses.
		UIQuickNoticeCount newContainer = Create<UIQuickNoticeCount>(GetDefaultName(), 351165);
		newContainer.Setup(buildingSeq, offset, count);
		return newContainer;
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public void Setup(int buildingSeq, Vector3 offset, int count)
	{
		_buildingSeq = buildingSeq;
		_offSet = offset;
		
		// Setup writes to _txtNumber, which SetChild assigns, so SetChild must have run first.
		// Setup itself does not call Open.
		_txtNumber.Text = count.ToString();
		
		UpdatePosition();
	}

	protected void LateUpdate()
	{
		UpdatePosition();
	}

	protected override void SetChild()
	{
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
		_txtNumber = FindChildComponent<SpriteText>(_imgBg.transform, "_txtNumber");
	}

	protected void UpdatePosition()
	{
		BuildingBase bldg = ObjectManager.Instance.GetBuilding(_buildingSeq);
		// With no building, the badge keeps its last position.
		if (bldg == null)
			return;

		Vector3 offset = _offSet;
		Vector3 pos = UIControlManager.PositionToUICoordinate(bldg.transform.position + offset,
		                                                      _UIConainerInfo._UILayer);
		transform.position = pos;
	}
}
