/*
 * Shows a boss raid's remaining time and the boss's health. Create builds the container and runs
 * Setup, which fills in the boss name from the raid's monster code and hides the glow. Callers
 * then push values in. SetHpPercent writes the percent text and sets the main bar at once. It then
 * calls UpdateEffectBar, which tweens a second bar behind the first to the same value, and turns
 * on a glow particle that is created under that second bar on first use. SetTime and UpdateTime
 * write the remaining-time label in two different formats.
 */
using UnityEngine;
using System.Text;

public class UIBossRaidHp : UIContainerBase
{
    #region Child View.
	protected BTButton _btHpBg;
    protected SpriteText _txtRemainTime;
    protected SpriteText _txtRemainTimeValue;
    protected SpriteText _txtName;
    protected PackedSprite _imgBarBg;
    protected UIProgressBar _barEffect;
    protected UIProgressBar _barHp;
    protected SpriteText _txtHp;
    protected UIParticleController _particleGlow;
    #endregion

    public static string GetDefaultName()
    {
        return "UIBossRaidHp";
    }

    public static UIBossRaidHp Create()
    {
        var ui = Create<UIBossRaidHp>(GetDefaultName(), 4418, false);
        ui.Setup();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public override void OnInputBack()
    {
        
    }
    #region View
    protected override void _Awake()
    {
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Each later lookup searches under a child found earlier, so the order matters:
        // background, then effect bar, then hp bar, then hp text nest inside one another.
        _btHpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btHpBg");
        _txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(_btHpBg.transform, "_txtRemainTime");
        _txtRemainTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(_btHpBg.transform, "_txtRemainTimeValue");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btHpBg.transform, "_txtName");
        _imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btHpBg.transform, "_imgBarBg");
        _barEffect = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barEffect");
        _barHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_barEffect.transform, "_barHp");
        _txtHp = UIContainerRoot.FindChildComponent<SpriteText>(_barHp.transform, "_txtHp");
    }

    public void Setup()
    {
        // The raid's monster code is mapped through the data table's easy_data_code column to the
        // code whose localized name is shown.
        int code = (int)OBTARIX.DataTable.Instance.GetData(BossRaidManager.Instance._RaidInfo._MonsterCode, "easy_data_code");
        _txtName.Text = LocalizationUtil.FindName(code);
        GameUtil.AutoChangeSpriteText(_txtName, 165.0f, 28.0f);
        _txtRemainTime.Text = LocalizationUtil.GetMent(920278101);
        // The glow starts hidden, and the first SetHpPercent call turns it on.
        DisplayGlowEffect(false);
    }

    /// <summary>
    /// Formats whole seconds as minutes and seconds within the hour; for example, 125 gives "02 :
    /// 05".
    /// </summary>
    public void SetTime(int remainTime)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append((remainTime % 3600 / 60).ToString("00"));;
        builder.Append(" : ");
        builder.Append((remainTime % 60).ToString("00"));
        _txtRemainTimeValue.Text = builder.ToString();
    }

    public void SetHpPercent(double hpPercent)
    {
        // Nothing is updated, bars included, while the hp text is missing or inactive in the
        // hierarchy.
        if(_txtHp != null && _txtHp.gameObject.activeInHierarchy == true)
        {
            var builder = new StringBuilder();
            // The fraction is scaled to hundredths of a percent, rounded up, then brought back to
            // percent. For example, 0.123456 becomes 1234.56, then 1235 after the ceiling, then
            // 12.35, shown as "12.35%" with the bar at 0.1235.
            hpPercent *= 10000.0f;
            var percent = Mathf.Ceil(System.Convert.ToSingle(hpPercent));
            percent *= 0.01f;
            // Caps the value so that inputs above 1 show 100.00% and a full bar.
            if(percent >= 100.0f)
            {
                percent = 100.0f;
            }

            builder.Append(percent.ToString("00.00"));
            builder.Append("%");
            _txtHp.Text = builder.ToString();
            builder.Length = 0;
            _barHp.Value = percent * 0.01f;
            UpdateEffectBar(percent * 0.01f);

            DisplayGlowEffect(true);
        }
    }

    public void UpdateEffectBar(double curValue)
    {
        // Stopping the running tween first makes each call restart from the effect bar's current
        // value instead of stacking tweens on the same target.
        Holoville.HOTween.HOTween.Kill(_barEffect);

        // The effect bar trails the hp bar over 1.2 seconds. On completion it is set to the hp
        // bar's value, so both bars end equal even if the hp bar moved meanwhile.
        var tw = Holoville.HOTween.HOTween.To(_barEffect, 1.2f, new Holoville.HOTween.TweenParms()
                                                                    .Prop("Value", curValue)
                                                                    .OnComplete(() => 
                                                                    {
                                                                        _barEffect.Value = _barHp.Value;
                                                                    }));

        _hotweenList.Add(tw);
    }

    /// <summary>
    /// Formats seconds as hours within a day, then minutes and seconds; for example, 3725 gives
    /// "01:02:05". The text is refit only when its width passes 65.
    /// </summary>
    public void UpdateTime(int remainTime)
    {
        var sb = new StringBuilder();

        sb.Append(System.Convert.ToInt32(remainTime % 86400 / 3600).ToString("00"));
        sb.Append(":");
        sb.Append((System.Convert.ToInt32(remainTime % 3600) / 60).ToString("00"));
        sb.Append(":");
        sb.Append((System.Convert.ToInt32(remainTime) % 60).ToString("00"));

        _txtRemainTimeValue.Text = sb.ToString();
        sb.Length = 0;

        if(_txtRemainTimeValue.TotalWidth > 65.0f)
            GameUtil.AutoChangeSpriteText(_txtRemainTimeValue, 65.0f, 20.0f);
    }

    /// <summary>
    /// Showing restarts the particle on every call. Hiding only deactivates an existing particle
    /// and does nothing before one has been created.
    /// </summary>
    protected void DisplayGlowEffect(bool isShow)
    {
        if(isShow == true)
        {
            if(_particleGlow == null)
            {
                CreateGlowEffect();
            }
            _particleGlow.gameObject.SetActive(true);
            _particleGlow.Play();
        }
        else
        {
            if(_particleGlow != null)
            {
                _particleGlow.gameObject.SetActive(false);
            }
        }
    }

    protected void CreateGlowEffect()
    {
        if(_particleGlow == null)
        {
            // The particle is created under the effect bar and registered in
            // _UnloadPathKeyParticle under the same id, 4488, that it was created from.
            _particleGlow = UIContainerRoot.CreateChild<UIParticleController>(_barEffect.transform, 4488, "UIBossRaidHpGlow", new Vector3(0.0f, 4.0f, -25.0f));
            _UnloadPathKeyParticle.Add(_particleGlow, 4488);

            _particleGlow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _particleGlow.transform.localEulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
        }
    }
    #endregion
}
