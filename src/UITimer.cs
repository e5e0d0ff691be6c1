/*
 * Shows a countdown in the upper-left corner and can run a command when the countdown ends. Create
 * builds the container and stores the time and command, but nothing counts until TimerStart sets
 * both flags. Each LateUpdate then calls CalcTimer, which subtracts frame time and redraws the
 * mm:ss text. Once the time reaches zero, the next LateUpdate calls EndAction, which runs the
 * command and clears _IsPlaying so it fires only once.
 */
using UnityEngine;

public class UITimer : UIContainerBase
{
    const float _fSecPerOneMinute = 60f;

    Transform _Container = null;
    PackedSprite _imgBack = null;
    UIText _txtTime = null;
    CommandPattern _cmdAction = null;
    System.Text.StringBuilder _timeValueSB = new System.Text.StringBuilder();
    float _fTime = 0f;
    bool _IsCounting = false;
    public bool _IsPlaying { get; private set; }

    public static string GetDefaultName()
    {
        return "UITimer";
    }

    public static UITimer Create(float fTimeSec, CommandPattern Cmd = null)
    {
        UITimer ui = UIContainerBase.Create<UITimer>(GetDefaultName(), 351255, false);
        ui.SetUp(fTimeSec, Cmd);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _Container = transform.FindChild("_upperLeftContainer");
        if (_Container != null)
        {
            _imgBack = UIContainerRoot.FindChildComponent<PackedSprite>(_Container, "_imgBack");
            if (_imgBack != null)
            {
                _txtTime = UIContainerRoot.FindChildComponent<UIText>(_imgBack.transform, "_txtTime");
            }
        }
    }
    
    private void SetUp(float fTime, CommandPattern cmd = null)
    {
        SetAnchorPosition(_Container, UIConstants.Anchor.Upper_Left);

        _cmdAction = cmd;
        _fTime = fTime;
    }

    public void TimerStart()
    {
        _IsPlaying = true;
        _IsCounting = true;
    }

    /// <summary>
    /// With bUseEndAction the command runs before the container is destroyed; by default, closing
    /// skips it.
    /// </summary>
    public void CloseUI(bool bUseEndAction = false)
    {
        if (_cmdAction != null && bUseEndAction == true)
        {
            _cmdAction.execute();
        }

        DestroyContainer();
    }

    #region Timer
    private void CalcTimer()
    {
        // Time runs down only while FieldPlayManager reports that time is updating, so the
        // countdown pauses otherwise. Unscaled delta keeps it independent of Time.timeScale.
        if (!SingletonGameObjectBase<FieldPlayManager>.Instance.IsUpdateTime())
        {
            return;
        } 

        _fTime -= Time.unscaledDeltaTime;
        if (_fTime <= 0f)
        {
            _fTime = 0f;
            _IsCounting = false;
        }
        // Each digit is built from whole seconds. For 125.7 seconds: 125/600 is 0, 125/60%10 is 2,
        // 125%60/10 is 0 and 125%10 is 5, giving "02:05".
        _timeValueSB.Length = 0;
        _timeValueSB.Append(CheckTime((int)_fTime/600));
        _timeValueSB.Append(CheckTime((int)_fTime/60%10));
        _timeValueSB.Append(":");
        _timeValueSB.Append(CheckTime((int)_fTime%60/10));
        _timeValueSB.Append(CheckTime((int)_fTime%10));
        
        _txtTime.Text = _timeValueSB.ToString();
    }

    /// <summary>
    /// Clamps a digit to 9. Only the tens-of-minutes digit can exceed 9, which happens from 6000
    /// seconds up.
    /// </summary>
    public string CheckTime(int time)
    {
        return time > 9 ? "9" : time.ToString();
    }

    private void EndAction()
    {
        if (_cmdAction != null)
        {
            _cmdAction.execute();
        }
        _IsPlaying = false;
    }
    #endregion

    new private void LateUpdate()
    {
        if (_IsPlaying)
        {
            if (_IsCounting)
            {
                CalcTimer();
            }
            else
            {
                EndAction();
            }
        }
    }
}
