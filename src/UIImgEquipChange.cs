/*
 * Shows the change between a previous and a current stat value as colored text, and Setup picks
 * the number format from the text code.
 */
using UnityEngine;
using System.Text;

public class UIImgEquipChange : UIContainerRoot
{
    protected PackedSprite _imgBg;
    protected SpriteText _txtBg;

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtBg = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtBg");
    }

    public void Setup(int mentCode, float prev, float cur)
    {
        // A drop colors the text reddish, while a rise or no change colors it green.
        if (prev > cur)
            _txtBg.SetColor(new Color(1.0f, 0.2039f, 0.2353f));
        else
            _txtBg.SetColor(new Color(0.0f, 0.9333f, 0.1765f));

        StringBuilder sb = new StringBuilder();
        switch (mentCode)
        {
            case 920248207:
            case 920248208:
            case 920248209:
                sb.Append(LocalizationUtil.GetMent(mentCode));
                sb.Append("  ");
                // A negative difference gets its minus sign from formatting, so only a rise needs
                // an explicit plus. N0 rounds to a whole number: prev 100 and cur 150.4 give
                // "+50".
                if (cur > prev)
                    sb.Append("+");
                sb.Append((cur-prev).ToString("N0"));
                _txtBg.Text = sb.ToString();
                break;
            case 920248210:
            case 920248211:
            case 920248212:
            case 920248213:
            case 920248214:
            case 920248215:
                sb.Append(LocalizationUtil.GetMent(mentCode));
                sb.Append("  ");
                // These codes show no plus sign, and "0.#" keeps at most one decimal: prev 10.5
                // and cur 12 give "1.5%". Codes outside both groups leave the text unchanged.
                sb.Append((cur - prev).ToString("0.#"));
                sb.Append("%");
                _txtBg.Text = sb.ToString();
                break;
        }
    }

	
}
