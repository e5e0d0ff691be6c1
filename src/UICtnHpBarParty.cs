/*
 * Shows a fixed-visible health bar with a name over a party member. Create names the container
 * with the actor's hash code. Setup runs the base setup and then writes the actor's name into the
 * label nested inside the progress bar.
 */
using UnityEngine;
using OBTARIX;

public class UICtnHpBarParty : UICtnHpBarBase
{
    protected SpriteText                    _uiSpriteText;

    public UICtnHpBarParty()
    {
    }

    protected override void SetFixedVisible()
    {
        _isFixedVisible = true;
    }

    public static string GetDefaultName()
    {
        return "UICtnHpBarParty";
    }

    protected override void SetChild()
    {
        _uiPackedSpriteProgressBarBg = FindChildComponent<PackedSprite>(transform, "UIPackedSpriteParty");
		
        _uiProgressBar = FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "UIProgressBarParty");

        _uiSpriteText = FindChildComponent<SpriteText>(_uiProgressBar.transform, "UISpriteTextParty");
    }

    public override void Setup(Actor actor, Vector3 offSet)
    {
        base.Setup(actor, offSet);

        _uiSpriteText.Text = actor.name;
    }

    public static UICtnHpBarParty Create(Actor actor, Vector3 offSet)
    {
        if (actor == null)
            return null;

        // The hash code suffix keeps containers for different actors apart.
        string name = GetDefaultName() + actor.GetHashCode();

        var uiCotainer = Create< UICtnHpBarParty >(name, 351091, false, null);

        uiCotainer.Setup(actor, offSet);

        return uiCotainer;
    }
}
