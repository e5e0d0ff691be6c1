using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivitySlotBase : UILItemChildContainerBase
{
    public enum ButtonState
    {
        None,
        Path,
        Reward,
        Complete,
        Process,
        CanExchange,
        CannotExchange,
        ExchangeComplete,
    }

    public enum TopRightTextType
    {
        None,
        Normal,
        Exchange
    }

    private const string TopRightTextPattern = "进度: {0}/{1}次";
    private const int MaxRewardNum = 5;

    public ActivityRewardInfo data;
    public UIActivity parentUI;
    public UIActivityButtonSlotRoot buttonSlotRoot;

    protected UIActivitySlot _uiRoot;

    protected BTButton _top, _bottom;
    protected UIText _topLeftText;
    protected UIText _topRightText;
    protected BTButton _pathBtn;
    protected BTButton _rewardBtn;
    protected BTButton _exchangeBtn;
    protected BTButton _completeImg;
    protected BTButton _exchangeCompleteImg;
    protected Transform _rewards;
    protected List<UIIconHelper> _uiIconSlot;
    protected List<UIText> _numTxts;
    protected List<BTButton> _covers;
    protected List<SpriteText> _symbols;
    protected int _uiItemTotal;

    protected Transform _imgBarBg;
    protected UIProgressBar _bar;
    protected UIText _txtBar;

    protected UIText _unreadyTxt;

    protected ButtonState buttonState = ButtonState.None;

    public UIActivitySlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return UIActivitySlot.GetPrefabPathKey();
    }

    public override void Refresh()
    {
    }

    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UIActivitySlot>();


        Transform background = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_background");
        _top = UIContainerRoot.FindChildComponent<BTButton>(background, "_top");
        _bottom = UIContainerRoot.FindChildComponent<BTButton>(background, "_bottom");

        Transform allText = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_allText");
        _topLeftText = UIContainerRoot.FindChildComponent<UIText>(allText, "_topLeftText");
        _topRightText = UIContainerRoot.FindChildComponent<UIText>(allText, "_topRightText");

        _rewards = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_rewards");
         
        if (_covers == null)
        {
            _covers = new List<BTButton>();
        }

        if (_uiIconSlot == null)
        {
            _uiIconSlot = new List<UIIconHelper>();
        }

        if (_numTxts == null)
        {
            _numTxts = new List<UIText>();
        }

        _uiIconSlot.Clear();
        _covers.Clear();
        _numTxts.Clear();

        //아이템 보상칸이 5칸 안넘게끔 처리를 예외적으로 해둔 케이스가 있어 각각 만들어준다.
        for (int i = 0; i < 5; ++i)
        {
            Transform itemTr = UIContainerRoot.FindChildComponent<Transform>(_rewards, "Item" + i.ToString());
            if (itemTr == null)
            {
                continue;
            }

            UIIconHelper icon = UIContainerRoot.FindChildComponent<UIIconHelper>(itemTr, UIIconHelper.GetDefaultName());
            if (icon == null)
            {
                icon = UIIconHelper.Create(itemTr, Vector2.zero);
                _uiLitemRoot.AddChildren(icon.gameObject);
            }

            BTButton cover = UIContainerRoot.FindChildComponent<BTButton>(itemTr, "Cover" + i.ToString());
            UIText numTxt = UIContainerRoot.FindChildComponent<UIText>(itemTr, "_numTxt");

            _uiIconSlot.Add(icon);
            if (cover != null)
            {
                _covers.Add(cover);
            }
            if (numTxt != null)
            {
                _numTxts.Add(numTxt);
            }
        }

        //화살표
        if (_symbols == null)
        {
            _symbols = new List<SpriteText>();
        }

        _symbols.Clear();

        for (int i = 0; i < 4; ++i)
        {
            SpriteText st = UIContainerRoot.FindChildComponent<SpriteText>(_rewards, "_symbol" + i.ToString());
            if (st != null)
            {
                st.gameObject.SetActive(false);
                _symbols.Add(st);
            }
        }


        //버튼들
        Transform buttons = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_buttons");
        _pathBtn = UIContainerRoot.FindChildComponent<BTButton>(buttons, "_pathBtn");
        _rewardBtn = UIContainerRoot.FindChildComponent<BTButton>(buttons, "_rewardBtn");
        _exchangeBtn = UIContainerRoot.FindChildComponent<BTButton>(buttons, "_exchangeBtn");
        _completeImg = UIContainerRoot.FindChildComponent<BTButton>(buttons, "_completeImg");
        _exchangeCompleteImg = UIContainerRoot.FindChildComponent<BTButton>(buttons, "_exchangeCompleteImg");
        _imgBarBg = UIContainerRoot.FindChildComponent<Transform>(buttons, "_imgBarBg");
        _bar = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg, "_bar");
        _txtBar = UIContainerRoot.FindChildComponent<UIText>(_imgBarBg, "_txtBar");

        _unreadyTxt = UIContainerRoot.FindChildComponent<UIText>(buttons, "_unreadyTxt");

        _bar.Value = 0.5f;

        if (data == null)
        {
            return;
        }


        _pathBtn.SetInputDelegate(OnClickPath);
        _rewardBtn.SetInputDelegate(OnClickReward);
        _exchangeBtn.SetInputDelegate(OnClickExchange);

        SetTopLeftText(data.discriptionCode, data.discriptionValues);
        SetRewardList();
        SetState();
    }

    protected void Reset()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (_uiIconSlot[i] == null)
            {
                continue;
            }
            _uiIconSlot[i].gameObject.SetActive(false); 
        }
    }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UIActivitySlot>();
        }

        if (_uiRoot != null)
        {
            Reset();

            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIActivitySlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override GameObject GetChildResource()
    {
        UIActivitySlot ui = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIActivitySlot).ToString()) as UIActivitySlot;

        if (ui == null)
        {
            return null;
        }

        return ui.gameObject;
    }

    protected void SetButtonState(ButtonState state)
    {
        buttonState = state;

        _pathBtn.gameObject.SetActive(false);
        _rewardBtn.gameObject.SetActive(false);
        _exchangeBtn.gameObject.SetActive(false);
        _completeImg.gameObject.SetActive(false);
        _exchangeCompleteImg.gameObject.SetActive(false);
        _imgBarBg.gameObject.SetActive(false);
        _unreadyTxt.gameObject.SetActive(false);

        switch (state)
        {
            case ButtonState.Path:
                _pathBtn.gameObject.SetActive(true);
                break;
            case ButtonState.Reward:
                _rewardBtn.gameObject.SetActive(true);
                break;
            case ButtonState.Complete:
                _completeImg.gameObject.SetActive(true);
                break;
            case ButtonState.Process:
                _imgBarBg.gameObject.SetActive(true);

                if (data.completeValue == 0)
                {
                    _bar.Value = 1;
                }
                else
                {
                    _bar.Value = (float)(data.progressValue * 1.0f / data.completeValue);
                }

                _txtBar.Text = data.progressValue.ToString() + " / " + data.completeValue.ToString();
                break;
            case ButtonState.CanExchange:
                _exchangeBtn.gameObject.SetActive(true);
                break;
            case ButtonState.CannotExchange:
                _unreadyTxt.gameObject.SetActive(true);
                break;
            case ButtonState.ExchangeComplete:
                _exchangeCompleteImg.gameObject.SetActive(true);
                break;
        }
    }

    

    public void SetTopLeftText(int code, string[] values)
    {
        try
        {
            _topLeftText.Text = string.Format(LocalizationUtil.GetMent(code), values);
        }
        catch (Exception e)
        {
#if UNITY_EDITOR
            Debug.Log("Type패턴이 " + "/" + "인 퀘스트에 대해 보여줄 수 없는 code:" + code);
#endif
        }
    }

    public void SetTopRightText(TopRightTextType type, int progressValue, int completeValue)
    {
        int realProgressValue;
        if (progressValue == -1)
        {
            realProgressValue = completeValue;
        }
        else
        {
            realProgressValue = progressValue;
        }

        switch (type)
        {
            case TopRightTextType.None:
                _topRightText.gameObject.SetActive(false);
                break;
            case TopRightTextType.Normal:
                _topRightText.gameObject.SetActive(true);
                _topRightText.Text = string.Format(TopRightTextPattern, realProgressValue, completeValue);
                break;
            case TopRightTextType.Exchange:
                _topRightText.gameObject.SetActive(true);
                _topRightText.Text = string.Format("兑换限制次数{0}/{1}", realProgressValue, completeValue);
                break;
        }
    }

    public void SetRewardList()
    {
        //보상 아이템 그리기
        //미션 보상과 재료 그리기
        int totalListCount = data.rewards.Length + data.costs.Length;
        _uiItemTotal = totalListCount < MaxRewardNum ? totalListCount : MaxRewardNum;

        for (int i = 0; i < 5; ++i)
        {
            if (_uiIconSlot[i] == null)
            {
                continue;
            }
            _uiIconSlot[i].gameObject.SetActive(false);
        }

        int costsLength = data.costs.Length;

        for (int i = 0; i < _uiItemTotal; ++i)
        {
            if (_uiIconSlot[i] == null)
            {
                continue;
            }

            int itemCode;

            if(i < costsLength)
            {
                itemCode = data.costs[i].GetRealCode();
            }
            else
            {
                itemCode = data.rewards[i - costsLength].GetRealCode();
            }

            _uiIconSlot[i].gameObject.SetActive(true);
            _uiIconSlot[i].SetData(itemCode, 1);
            _uiIconSlot[i].SetToolTip(true, eUI_TYPE.DROP_INFO, parentUI == null ? null : parentUI.gameObject.transform);

            string name = _uiIconSlot[i].GetIconDefaultName();
            if (name == string.Empty)
            {
                continue;
            }

            if (_uiLitemRoot.transform.FindChild(name) != null)
            {
                continue;
            }

            GameObject icon = _uiIconSlot[i].GetIcon();
            if (icon == null)
            {
                continue;
            }

            _uiLitemRoot.AddChildren(icon);
        }

        //Exchange 교환류일때만 화살표 출력 중국테이블 문장때문에 그림파일만 교체해서 씀
        if (data.conditionType == ActivityRewardInfo.ConditionType.Exchange)
        {
            for (int i = 0; i < data.costs.Length - 1; ++i)
            {
                _symbols[i].gameObject.SetActive(true);
            }

            _symbols[data.costs.Length - 1].gameObject.SetActive(true);
            _symbols[data.costs.Length - 1].Text = "=";

            for (int i = 0; i < data.rewards.Length; ++i)
            {
                _symbols[i + (data.costs.Length - 1)].gameObject.SetActive(true);
            }
        }
    }

    public void SetNumTxt()
    {
        int costsLength = data.costs.Length;

        for (int i = 0; i < _uiItemTotal; ++i)
        {

            //duplicate_number == 1이면 출력하지않음
            if (i < costsLength)
            {
                //퀘스트 완료시 카운트가 사라진다.
                if (data.progressValue >= data.completeValue && data.completeValue != -2)
                {
                    _numTxts[i].gameObject.SetActive(false);
                }
                else
                {
                    _numTxts[i].gameObject.SetActive(true);

                    int charNumber = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
                    int code = data.costs[i].GetRealCode();
                    int totalAmout = data.costs[i].GetAllCount();//자신이 가진 수(캐릭터 인벤토리 + 공유인벤토리)
                    _numTxts[i].Text = totalAmout + "/" + data.costs[i].count;

                    //소빔해야하는 수가 있는 수보다 크면 붉게물들인다.
                    if (totalAmout < data.costs[i].count)
                    {
                        _numTxts[i].Color = Color.red;
                    }
                    else
                    {
                        _numTxts[i].Color = Color.white;
                    }
                }
            }
            else
            {
                if (data.rewards[i - costsLength].count == 1)
                {
                    _numTxts[i].gameObject.SetActive(false);
                }
                else
                {
                    _numTxts[i].gameObject.SetActive(true);
                    _numTxts[i].Text = data.rewards[i - costsLength].count.ToString();
                    _numTxts[i].Color = Color.white;
                }
            }


        }

        //출력할 슬롯 수가 아닌 칸들의 numText는 모두 없앤다.
        for (int i = _uiItemTotal; i < MaxRewardNum; ++ i)
        {
            _numTxts[i].gameObject.SetActive(false);
        }
    }

    public void SetCoverState()
    {
        for (int i = 0; i < _uiItemTotal; ++i)
        {
            //교환아이템을 모두 받았으면 ?로 표시
            if (data.conditionType == ActivityRewardInfo.ConditionType.Exchange && data.progressValue >= data.completeValue && data.completeValue != -2)
            {
                _numTxts[i].gameObject.SetActive(false);
                _covers[i].gameObject.SetActive(true);
                continue;
            }

            //보상을 줬으면 다 ?로 표시
            if (data.progressValue == -1)
            {
                _covers[i].gameObject.SetActive(true);
            }
            //보상을 못줬으면 cover제거
            else
            {
                _covers[i].gameObject.SetActive(false);
            }
        }

        for (int i = _uiItemTotal; i < MaxRewardNum; ++i)
        {
            _covers[i].gameObject.SetActive(false);
        }
    }

    public void SetState()
    {
        int progressValue = data.progressValue;
        int completeValue = data.completeValue;

        SetCoverState();

        SetNumTxt();


        ActivityButtonInfo tabInfo = buttonSlotRoot.GetItemSlot().data;
        ButtonState buttonState = data.GetButtonState(tabInfo);
        SetButtonState(buttonState);

        if (data.conditionType == ActivityRewardInfo.ConditionType.Exchange)
        {
            //-2는 횟수제한 없을때 쓰던 값
            if (completeValue != -2)
            {
                SetTopRightText(TopRightTextType.Exchange, progressValue, completeValue);
            }
            else
            {
                SetTopRightText(TopRightTextType.None, progressValue, completeValue);
            }
        }
        else if(data.conditionType == ActivityRewardInfo.ConditionType.BuyGrowthFund || data.conditionType == ActivityRewardInfo.ConditionType.GrowthFundReward)
        {
            SetTopRightText(TopRightTextType.Normal, progressValue, completeValue);
        }
        else
        {
            SetTopRightText(TopRightTextType.Normal, progressValue, completeValue);
        }
    }

    public void OnGetRewards(TryGetRewardInfo tryGetRewardInfo)
    {
        if (tryGetRewardInfo.newMail == false)
        {
            UIRewardWindow.Create(this.data.rewards, OnGetRewardsCallBack);
        }
        else
        {
            //보관함의 우편함이 가득찼다는 팝업
            UISystemPopUp.Show(new SystemPopupInfo(921001071, OnGetRewardsCallBack, UISystemPopUp.ButtonTextCode.OK));
        }
        
    }

    public void OnGetRewardsCallBack()
    {
        data.progressValue = -1;
        SetState();

        parentUI.RenewMainButton();
    }

    protected void OnClickPath(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            switch (data.conditionType)
            {
                case ActivityRewardInfo.ConditionType.Degree:
                    //챕터, 월드보스, 부와 모험
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow, null, null);
                    break;
                case ActivityRewardInfo.ConditionType.Recharge:
                    //충전
                    //젬상점으로 이동
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null);
                    break;
                default:
                    //그 외 라벨건드리지 않도록 예외처리
                    break;
            }
        }
    }

    protected void MoveToShop()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null);
    }

    protected void CancelEvent()
    {
        //돌아간다
    }

    protected void OnClickReward(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ActivityButtonInfo tabInfo = buttonSlotRoot.GetItemSlot().data;
            int activityTabId = tabInfo.tabId;

            switch (tabInfo.growthFundType)
            {
                case ActivityButtonInfo.GrowthFundType.None:
                case ActivityButtonInfo.GrowthFundType.Ready:
                    ProtocolManager.Instance.activityProtocol.RequestGetReward(this, activityTabId);
                    break;
                case ActivityButtonInfo.GrowthFundType.CannotBuy:
                case ActivityButtonInfo.GrowthFundType.CanBuy:
                    UISystemPopUp.Show(
                        new SystemPopupInfo(921001066, MoveToShop, CancelEvent,
                        UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));

                    break;
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete, 1.0f);
        }
    }

    public void OnGetExchangeCallBack()
    {
        //누적되는 퀘스트를 교환하는 퀘스트에 대한처리
        //퀘스트반복남용할수있으니 예외처리
        if (data.progressValue != -2)
        {
            //교환시 프로그래스 증가(-2 예외처리)
            data.progressValue += 1;
        }

        SetState();

        parentUI.RenewMainButton();
    }

    public void OnGetExchange(TryGetRewardInfo tryGetRewardInfo)
    {
        if (tryGetRewardInfo.newMail == false)
        {
            UIRewardWindow.Create(this.data.rewards, OnGetExchangeCallBack);
        }
        else
        {
            //보관함의 우편함이 가득찼다는 팝업
            UISystemPopUp.Show(new SystemPopupInfo(921001071, OnGetExchangeCallBack, UISystemPopUp.ButtonTextCode.OK));
        }
    }

    protected void OnClickExchange(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ActivityButtonInfo tabInfo = buttonSlotRoot.GetItemSlot().data;

            //교환 처리
            ProtocolManager.Instance.activityProtocol.RequestExchange(this, tabInfo.tabId, data.id);

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete, 1.0f);
        }
    }
}
