/*
 * Builds one bonus line on the stage clear result screen. Create loads the prefab, and Setup
 * parents it at a fixed spot, picks a localized template by bonus kind and fills it with the given
 * values. The reward picture is shown only for the repeat bonus, and SetRewardAnim sets its sprite
 * afterwards.
 */
using UnityEngine;


using Constants.Protocol;
using Constants;

public class UIBtnStageClearResult : UIContainerRoot {
    /// <summary>
    /// Selects which localized template Setup uses and whether the reward picture is shown.
    /// </summary>
    public enum BonusState {
        Mission = 0,
        Repeat,
        Auto
    }
    //define control
    protected BTButton   _imgBonusBg;
    protected SpriteText _txtBonus;
    protected SimpleSprite _imgReward;

    /// <summary>
    /// Channels are written as byte values over 255, e.g. 67/255 is about 0.26.
    /// </summary>
    protected readonly Color _FontColor = new Color( 67f / 255, 255f / 255, 160f / 255 );

    //define method
    //static method
    public static string GetDefaultName()
    {
        return "UIBtnStageClearResult";
    }
    
    public static UIBtnStageClearResult Create( Transform paret, int index, BonusState state, params string[] values )
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351027);
        UIBtnStageClearResult ret = prefab.GetComponent<UIBtnStageClearResult>();

        ret.Setup( index, state, paret, values );

        return ret;
    }
    
    //unity event
    protected void Awake()
    {
        SetChild();
    }
    
    //control method
    protected void SetChild()
    {
        _imgBonusBg = FindChildComponent<BTButton>( transform, "_imgBonusBg" );
        _txtBonus = FindChildComponent<SpriteText>( _imgBonusBg.transform, "_txtBonus" );
        _imgReward = FindChildComponent<SimpleSprite>(_imgBonusBg.transform, "_imgReward");
    }

    public void Setup( int index, BonusState state, Transform paret, string[] values )
    {
        transform.parent = paret;
        transform.localScale = new Vector3( 1f, 1f, 1f );
        // Every line is placed at the same local position, so the caller's parent transform
        // decides where it appears.
        transform.localPosition = new Vector3(473f, -45f, -10f);

        switch ( state ) {
        case BonusState.Mission :
            // StringReplace fills the template with values and exposes the result in _NewText; the
            // colour field is concatenated in front of that text.
            var text = new Constants.StringReplace( LocalizationUtil.GetMent( 920207101 ), values );
            _txtBonus.Text = _FontColor + text._NewText;
            _imgReward.gameObject.SetActive(false);
            break;
        case BonusState.Repeat :
            text = new Constants.StringReplace( LocalizationUtil.GetMent( 920207102 ), values );
            _txtBonus.Text = _FontColor + text._NewText;
            _imgReward.gameObject.SetActive(true);
            break;
        case BonusState.Auto :
            text = new Constants.StringReplace( LocalizationUtil.GetMent( 920207103 ), values );
            _txtBonus.Text = _FontColor + text._NewText;
            _imgReward.gameObject.SetActive(false);
            break;
        }
    }

    /// <summary>
    /// Loads the reward sprite at 42 by 42; it is visible only on a Repeat line.
    /// </summary>
    public void SetRewardAnim(int pathKey)
    {
        ChangeSimpleSprite(_imgReward, pathKey, 42, 42);
    }


}
