/*
 * While active, keeps replaying a randomly chosen one-shot idle animation on the portal's part 1
 * once its mesh has been created.
 */
using UnityEngine;

public class PortalActiveState : BuildingActiveState 
{
	public PortalActiveState(BuildingBase owner)
		: base(owner)
	{	
	}

	public override void Update()
	{
		// Parts and their animations exist only after the mesh has been built.
		if ( !_owner._PartsController._IsCompleteCreateMesh )
			return;

		if ( !_owner._BuildingAniController.IsPlayingAni( _owner.GetPartsName(1) ) )
			PlayIdleAni();
	}

	protected void PlayIdleAni()
	{
		string idleClipName = "_idle";
		// The integer Range excludes its upper bound and returns 1 to 9. Values 1 to 6 pick
		// "_idle01" and 7 to 9 pick "_idle02", which gives a 6-in-9 and a 3-in-9 chance.
		int ranNum = Random.Range(1, 10);
		if (ranNum < 7)
		{
			idleClipName += "01";
		}
		else
		{
			idleClipName += "02";
		}
		_owner._BuildingAniController.Play(_owner.GetPartsName(1), idleClipName, WrapMode.Once);
	}
}
