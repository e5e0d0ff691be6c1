/*
 * Shows recovered amounts with a plus sign, using a linear height of 150.
 */
using UnityEngine;

public class UICtnRecoveryValue : UICtnCombatValueBase
{
	protected override void SetParameter()
	{
		_linearHeight = 150f;
	}
	
	protected override void Setting(string value)
	{
		_txtCount.Text = "+" + value;
	}
}
