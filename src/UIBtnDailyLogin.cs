/*
 * Names the daily login button container and adds no other behavior.
 */
using UnityEngine;

public class UIBtnDailyLogin : UIContainerRoot
{
	public static string GetDefaultName()
	{
		return "UIBtnDailyLogin";
	}
}
