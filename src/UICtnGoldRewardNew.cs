/*
 * Shows a gold reward through the shared combat-value container: the text reads "+value" next to a
 * packed gold icon, the icon and text are laid out around the container's origin as one row, and
 * alpha changes also apply to the icon.
 */
using UnityEngine;

public class UICtnGoldRewardNew : UICtnCombatValueBase
{
    protected PackedSprite _gold;

    protected override void Init()
    {
        base.Init();

        _isCiphersReplace = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _gold = GameUtil.FindTransformByName(transform, "UIPackedSpriteGoldIcon").GetComponent<PackedSprite>();
    }

    protected override void Setting(string value)
    {
        _txtCount.Text = "+" + value;

        // For example, an icon 20 wide and text 60 wide give a total of 80. The icon's x becomes
        // (−80 + 20) × 0.5 = −30 and the text's x becomes (80 − 60) × 0.5 = 10.
        float totalWidth = _gold.width + _txtCount.TotalWidth;

        _gold.transform.localPosition = new Vector3((-totalWidth + _gold.width) * 0.5f, _gold.transform.localPosition.y, _gold.transform.localPosition.z);
        _txtCount.transform.localPosition = new Vector3((totalWidth - _txtCount.TotalWidth) * 0.5f, _txtCount.transform.localPosition.y, _txtCount.transform.localPosition.z);
    }

    protected override void SetParameter()
    {
        _linearHeight = 50;
    }

    protected override void SetAlphas(float alpha)
    {
        base.SetAlphas(alpha);

        // The base call handles the text; here only the icon's alpha changes, and its RGB is kept.
        _gold.SetColor(new Color(_gold.Color.r, _gold.Color.g, _gold.Color.b, alpha));
    }
}
