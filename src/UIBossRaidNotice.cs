/*
 * Shows a boss raid notice banner chosen by a result state, then runs a caller's follow-up action.
 * Create runs Setup, which stores the callback, picks the background animation and text for state
 * 0, 1 or 2, opens the container and starts PlayAnim. PlayAnim builds one HOTween sequence: it
 * waits, slides the banner in, pops its scale, waits, slides it off to the right and waits again.
 * It then invokes the stored callback once and closes, which destroys the container.
 */
using UnityEngine;

public class UIBossRaidNotice : UIContainerBase
{
    #region Child View.
	protected PackedSprite _imgBg;
    protected SpriteText _txt;
    #endregion

    /// <summary>
    /// Runs once at the end of the sequence and is then cleared, so it cannot fire twice.
    /// </summary>
    public System.Action _afterAction;
    /// <summary>
    /// Duration of both slide tweens, in and out.
    /// </summary>
    protected float _animationTime = 0.35f;

    public static string GetDefaultName()
    {
        return "UIBossRaidNotice";
    }

    public static UIBossRaidNotice Create(int resultState, System.Action afterAction)
    {
        var ui = Create<UIBossRaidNotice>(GetDefaultName(), 4489, false);
        ui.Setup(resultState, afterAction);
        return ui;
    }

    protected override void CloseProccess()
    {
        // Closing destroys the container by its name rather than keeping it, so each notice is a
        // fresh instance from Create.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    #region View
    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txt = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txt");
    }

    public void Setup(int resultState, System.Action afterAction)
    {
        _afterAction = afterAction;

        // Each state plays the background animation named by its number; for example, state 1
        // plays "1". Any other state leaves the text and background as they are, yet still opens
        // and animates.
        switch(resultState)
        {
            // State 0 shows a fixed message in red, centered on the background. States 1 and 2
            // insert the boss name into a localized format and show it in white, 55 units lower.
            case 0:
                _imgBg.PlayAnim(resultState.ToString());
                _txt.Text = LocalizationUtil.GetMent(920278102);
                _txt.SetCharacterSize(46.0f);
                _txt.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
                _txt.SetColor(new Color(1.0f, 63.0f/255.0f, 63.0f/255.0f));
                break;
            case 1:
                _imgBg.PlayAnim(resultState.ToString());
                string format = LocalizationUtil.GetMent(920278103);
                // As in the hp view, the raid's monster code goes through the easy_data_code
                // column to find the name code.
                int code = (int)OBTARIX.DataTable.Instance.GetData(BossRaidManager.Instance._RaidInfo._MonsterCode, "easy_data_code");
                var name = LocalizationUtil.FindName(code);
                Constants.StringReplace strRep = new Constants.StringReplace(format, name);
                _txt.Text = strRep._NewText;
                _txt.SetCharacterSize(44.0f);
                _txt.transform.localPosition = new Vector3(0.0f, -55.0f, -20.0f);
                _txt.SetColor(new Color(1.0f, 1.0f, 1.0f));
                break;
            case 2:
                _imgBg.PlayAnim(resultState.ToString());
                int state = (int)OBTARIX.DataTable.Instance.GetData(BossRaidManager.Instance._RaidInfo._MonsterCode, "easy_data_code");
                var nameStr = LocalizationUtil.FindName(state);
                Constants.StringReplace strRep2 = new Constants.StringReplace(LocalizationUtil.GetMent(920278104), nameStr);
                _txt.Text = strRep2._NewText;
                _txt.SetCharacterSize(44.0f);
                _txt.transform.localPosition = new Vector3(0.0f, -55.0f, -20.0f);
                _txt.SetColor(new Color(1.0f, 1.0f, 1.0f));
                break;
            default:
                break;
        }


        Open();
        PlayAnim();
    }

    public void PlayAnim()
    {
        // The timeline runs a 2 s wait, a 0.35 s slide in, a 0.1 s scale to 1.2, a 1 s hold, a
        // 0.35 s slide out to x 2000 and a 2 s wait. The callback therefore runs about 5.8 s after
        // the start.
        Holoville.HOTween.Sequence tws = new Holoville.HOTween.Sequence();


        tws.AppendInterval(2.0f);

        var tw = Holoville.HOTween.HOTween.To(_imgBg.transform, _animationTime, new Holoville.HOTween.TweenParms()
                                                                               .Prop("localPosition", new Vector3(0.0f, 80.0f, -10.0f))
                                                                               .Ease(Holoville.HOTween.EaseType.EaseOutSine));
        tws.Append(tw);
        _hotweenList.Add(tw);

        tw = Holoville.HOTween.HOTween.To(_imgBg.transform, 0.1f, new Holoville.HOTween.TweenParms()
                                                                  .Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f))
                                                                  .Ease(Holoville.HOTween.EaseType.EaseInOutExpo));
        tws.Append(tw);
        _hotweenList.Add(tw);

        tws.AppendInterval(1.0f);

        tw = Holoville.HOTween.HOTween.To(_imgBg.transform, _animationTime, new Holoville.HOTween.TweenParms()
                                                                               .Prop("localPosition", new Vector3(2000.0f, 80.0f, -10.0f))
                                                                               .Ease(Holoville.HOTween.EaseType.EaseInSine));
        tws.Append(tw);
        _hotweenList.Add(tw);

        tws.AppendInterval(2.0f);

        // The follow-up is invoked and cleared before Close, so it runs even though Close then
        // destroys this container.
        tws.AppendCallback(() =>
        {
            if(_afterAction != null)
            {
                _afterAction.Invoke();
                _afterAction = null;
            }

            Close();
        });
        tws.Play();
    }
    #endregion
}
