using UnityEngine;

public class DailyInitManager : SingletonGameObjectBase<DailyInitManager>
{
    bool _isSet = false;
    float _remainTime = 0;
    float _managerStartTime = 0;

    public bool _isVipRefresh = false;
    public bool _isDailyMissionRefresh = false;

    public System.DateTime _Today;

    public float _RemainTime
    {
        get
        {
            return _remainTime - (Time.realtimeSinceStartup - _managerStartTime);
        }
    }

    public void SetTimeStamp(double timeStamp)
    {
        System.DateTime unixTimeZero = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        _Today = unixTimeZero.AddSeconds(timeStamp).ToLocalTime();

        System.DateTime todayZero;

        System.DateTime baseDay = new System.DateTime(_Today.Year, _Today.Month, 1);
        System.DateTime lastDay = baseDay.AddMonths(1).AddDays(-1);
        if (_Today.Day == lastDay.Day)
        {
            System.DateTime nextMonth = _Today.AddMonths(1);
            todayZero = new System.DateTime(nextMonth.Year, nextMonth.Month, 1, 0, 0, 0, 0);
        }
        else
        {
            todayZero = new System.DateTime(_Today.Year, _Today.Month, (_Today.Day + 1), 0, 0, 0, 0);
        }

        _remainTime = System.Convert.ToSingle((todayZero - _Today).TotalSeconds);
        _managerStartTime = Time.realtimeSinceStartup;

        _isVipRefresh = false;

        _isSet = true;
    }

    void Update()
    {
        if(_isSet)
        {
            switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
            {
                case SceneType.MyVillage:
                    {
                        if(_remainTime + _managerStartTime < Time.realtimeSinceStartup)
                        {
                            _isSet = false;
#if UNITY_EDITOR
                            CustomDebug.Log("[DailyInitManager::Update] - Day Change !!!!");
#endif
                            DailyInit();
                        }
                    }
                    break;
            }            
        }        
    }

    public void DailyInit()
    {
        _isVipRefresh = true;
        _isDailyMissionRefresh = true;

        if (CheckUI(UIVip.GetDefaultName()) == true)
        {
            ProtocolManager.Instance.characterProtocol.RequestInformEnergy((obj)=>
                {
                    if(obj == true)
                    {
                        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIVip.GetDefaultName());
                        SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                    }
                    else
                    {
#if UNITY_EDITOR
                        CustomDebug.Log("[DailyInitManager::DailyInit] - UIVip RefreshUI Fail!!!");
#endif
                    }
                });
        }
        else if(CheckUI(UIDailyMission.GetDefaultName()) == true)
        {
            DailyMissionrefresh((obj)=>
            {
                if(obj == true)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyMission.GetDefaultName());
                    SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                }
                else
                {
#if UNITY_EDITOR
                    CustomDebug.Log("[DailyInitManager::DailyInit] - UIDailyMission RefreshUI Fail!!!");
#endif
                }
            });
        }
        else if(CheckUI(UICommonMode.GetDefaultName()) == true)
        {
            VipAndDailyMissionRefresh((obj)=>
                {
                    if(obj == true)
                    {
                        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonMode.GetDefaultName());
                        SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                        SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                    }
                    else
                    {
#if UNITY_EDITOR
                        CustomDebug.Log("[DailyInitManager::DailyInit] - UICommonMode RefreshUI Fail!!!");
#endif
                    }
                });
        }
        else if(CheckUI(UITodayShop.GetDefaultName()) == true)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UITodayShop.GetDefaultName());
            SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
        }
    }

    bool CheckUI(string uiName)
    {
        return SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName);
    }

    public void CheckRefreshUI(string uiName, System.Action<bool> afterAction)
    {
        if (_isVipRefresh == true || _isDailyMissionRefresh == true)
        {
            switch (uiName)
            {
                case "UIDailyMission":
                    {
                        afterAction += (obj) =>
                            {
                                SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                                SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                            };

                        VipAndDailyMissionRefresh(afterAction);
                    }
                    break;
                case "UICommonMode":
                    {
                        if (_isVipRefresh == true && _isDailyMissionRefresh == true)
                        {
                            afterAction += (obj) =>
                            {
                                SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                                SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                            };

                            VipAndDailyMissionRefresh(afterAction);
                        }
                        else
                        {
                            if (_isVipRefresh == true)
                            {
                                afterAction += (obj) =>
                                {
                                    SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                                };

                                VipRefrsh(afterAction);
                            }
                            else
                            {
                                afterAction += (obj) =>
                                {
                                    SingletonGameObjectBase<DailyInitManager>.Instance._isDailyMissionRefresh = false;
                                };

                                DailyMissionrefresh(afterAction);
                            }
                        }
                    }
                    break;
                case "UITodayShop":
                    {
                        afterAction += (obj) =>
                            {
                                SingletonGameObjectBase<DailyInitManager>.Instance._isVipRefresh = false;
                            };

                        VipRefrsh(afterAction);
                    }
                    break;
            }
        }
        else
        {
            afterAction(true);
        }
    }

    void VipRefrsh(System.Action<bool> afterAction)
    {
        ProtocolManager.Instance.characterProtocol.RequestInformEnergy((obj) =>
        {
            if (obj == true)
            {
                ProtocolManager.Instance.userProtocol.ReqInformVIP(afterAction);
            }
            else
            {
#if UNITY_EDITOR
                CustomDebug.Log("[DailyInitManager::CheckRefreshUI] - UIVip RefreshUI Fail!!!");
#endif
            }
        });
    }

    void DailyMissionrefresh(System.Action<bool> afterAction)
    {
        ProtocolManager.Instance.achievementProtocol.RequestDailyInform(afterAction);
    }

    void VipAndDailyMissionRefresh(System.Action<bool> afterAction)
    {
        ProtocolManager.Instance.achievementProtocol.RequestDailyInform((isSuccessDailyInform) =>
        {
            if (isSuccessDailyInform == true)
            {
                ProtocolManager.Instance.characterProtocol.RequestInformEnergy((isSuccessEnergyInform) =>
                {
                    if (isSuccessEnergyInform == true)
                    {
                        ProtocolManager.Instance.userProtocol.ReqInformVIP(afterAction);
                    }
#if UNITY_EDITOR
                    else
                    {
                        CustomDebug.Log("[DailyInitManager::CheckRefreshUI] - UICommonMode RefreshUI Fail.. EnergyInform Fail");
                    }
#endif
                });
            }
#if UNITY_EDITOR
            else
            {
                CustomDebug.Log("[DailyInitManager::CheckRefreshUI] - UICommonMode RefreshUI Fail.. DailyMissionInform Fail");
            }
#endif
        });
    }
}
