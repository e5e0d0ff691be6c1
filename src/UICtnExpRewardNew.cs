/*
 * Combat-value variant for experience numbers: no digit replacement, linear height 80.
 */
using UnityEngine;
using UICommon;

public class UICtnExpRewardNew : UICtnCombatValueBase
{
	protected override void Init() 
	{
		base.Init();
		_isCiphersReplace = false;
	}

	protected override void SetParameter()
	{
		_linearHeight = 80f;
	}
}
