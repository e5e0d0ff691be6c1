/*
 * Opens a village content window for a pending touch request, but only once data for that type has
 * arrived. ExecuteOpenUI(t) records t as received and, if t matches the pending _touchType, runs
 * the parameterless ExecuteOpenUI. That overload also needs the current scene to be MyVillage,
 * then dispatches to ContentsExcuteManager and clears the request. Nothing in this class removes
 * received types, so a later request for a type already received opens as soon as ExecuteOpenUI is
 * called.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class UI3DTouchManager : SingletonGameObjectBase<UI3DTouchManager>
{
    /// =======================================
    /// <summary>
    /// eTOUCH_TYPE
    /// </summary>
    /// ---------------------------------------
    public enum eTOUCH_TYPE
    {
        None = -1,

        DailyMission = 0,   
        Quest = 1,          
        Store = 2,          
        Mail = 3,           
        WorldMap = 4, 

        Count = 5
    }
    /// ---------------------------------------
    ///


    /// =======================================
    /// <summary>
    /// variables
    /// </summary>
    /// ---------------------------------------
    public bool _inputLock = false;

    /// <summary>
    /// The pending request; None means there is nothing to open.
    /// </summary>
    public eTOUCH_TYPE _touchType = eTOUCH_TYPE.None;
    /// <summary>
    /// Types whose data has arrived, with no duplicates.
    /// </summary>
    public List<eTOUCH_TYPE> _listRecvData = new List<eTOUCH_TYPE>();
    
    /// ---------------------------------------
    ///


    /// =======================================
    /// <summary>
    /// basic functions
    /// </summary>
    /// ---------------------------------------
    public void Initialize()
    {        

    }
    /// ---------------------------------------
    ///


    /// =======================================
    /// <summary>
    /// public functions
    /// </summary>
    /// ---------------------------------------
    /// 

    //! Get Data 후에 처리...    
    public void ExecuteOpenUI(eTOUCH_TYPE t)
    {
        //! Get Data 후에 처리...
        if (_listRecvData.Contains(t) == false)
        {
            _listRecvData.Add(t);
        }


        //! 빌리지에 있지않으면...안됨.. 
        if (_touchType == eTOUCH_TYPE.None)
        {
            // Data can arrive before any request; it stays recorded until a matching request
            // comes.
            return;
        }


        //! 현재 명령어랑 메인에서 내려준 명령어랑 다르면 처리 안한다...
        if (t != _touchType) { return; }
        
        //! 실제 처리...
        ExecuteOpenUI();        
    }





    public void ExecuteOpenUI()
    {        
        //// 현재 빌리지에 있지않으면...
        if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
        {
            return;
        }


        //! 명령어가 없으면... 실행 시키지 않음...
        if (_touchType == eTOUCH_TYPE.None)
        {
            return;
        }


        //! 아직 받지 않았음.. 받기 전에는 실행하지 않음..
        if (_listRecvData.Contains(_touchType) == false) {
            return;
        }                


        // None and Count have no case; None is rejected above.
        switch(_touchType)
        {
            case eTOUCH_TYPE.DailyMission:
            {
                SingletonGameObjectBase < ContentsExcuteManager >.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyMission);
            }
            break;

            case eTOUCH_TYPE.Quest:
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow);
            }
            break;

            case eTOUCH_TYPE.Store:
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop);
            }
            break;

            case eTOUCH_TYPE.Mail:
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PostWindow);
            }
            break;

            case eTOUCH_TYPE.WorldMap:
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow);
            }
            break;
        }

        //! 실행후... 명령어 초기화...
        _touchType = eTOUCH_TYPE.None;       
    }

    /// ---------------------------------------
    ///
}
