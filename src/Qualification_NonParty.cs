/*
 * Completes when a check finds the stage outside party play; otherwise it keeps waiting.
 */
using UnityEngine;

public class Qualification_NonParty : QualificationBase
{
    protected override void CheckQualification()
    {
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            Complete();
        }
    }
}
