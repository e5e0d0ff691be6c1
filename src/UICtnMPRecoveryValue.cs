/*
 * Shows an MP recovery amount as a combat value, with a plus sign before the text and a linear
 * height of 150.
 */
using UnityEngine;

public class UICtnMPRecoveryValue : UICtnCombatValueBase
{
    // method
    public UICtnMPRecoveryValue() : base() { }

    // implement UICtnCombatValueBase virtual methods
    protected override void SetParameter()
    {
        _linearHeight = 150f;
    }

    protected override void Setting(string value)
    {
        _txtCount.Text = "+" + value;
    }
}
