/*
 * Starts a sub mission countdown on the stage achieve UI once _StartPosTrigger has fired, or at
 * once if there is no trigger. It completes when that UI reports the time is over.
 */
using UnityEngine;
using System;

public class Qualification_SubMissionTimer : QualificationBase
{
    [Serializable]
    public class ForTestingPurposeOnly
    {
        public float _LimitTimeSec;
    }

    public Qualification_SubMissionTimer.ForTestingPurposeOnly _ForTestingPurposeOnly = new Qualification_SubMissionTimer.ForTestingPurposeOnly();

    public ObjectTrigger _StartPosTrigger;

    private bool _IsStartTimer;
    private UIStageAchieve _uiTimer;
       
    private void StartTimerUI()
    {
        // The UI is fetched and shown only once.
        if (_uiTimer != null)
        {
            return;
        }
       

        _uiTimer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIStageAchieve.GetDefaultName()) as UIStageAchieve;
        
        // 연결된 UI가 없을경우 체크할 방법이 없으므로 어쩔수없이 콜백 처리
        if( _uiTimer == null )
        {
            // Without the UI there is no way to read the timer, so the condition completes
            // immediately.
            Complete();
            return;
        }


        _uiTimer.ShowSubMissionTimer( _ForTestingPurposeOnly._LimitTimeSec );
    }

    protected override void CheckQualification()
    {
        if (_IsStartTimer == false)
        {
            if (_StartPosTrigger == null)
                _IsStartTimer = true;
            else
                _IsStartTimer = _StartPosTrigger._IsTriggerOn;

            // _IsStartTimer stays true once set, so later checks only poll for time over.
            if (_IsStartTimer)
                StartTimerUI();
        }
        else
        {
            if (_uiTimer != null && _uiTimer.IsTimeOver())
                Complete();
        }
    }

     
}
