/*
 * A WoodBox variant that replaces the crash effect key after the base Awake has run.
 */
using UnityEngine;

public class WoodBox_Region006 : WoodBox
{
    protected override void Awake()
    {
        base.Awake();
        _CrashEffectFullPathKey = 1309;
    }
}
