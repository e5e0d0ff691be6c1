/*
 * Reads one rune's data from DataTable by its table code: rank, shape, icons, prices and its
 * option. Option values come from the option code's own row, where three buff values and the rune
 * rank give the final number through OptionCalculator. GetOptionMent formats that number into the
 * localized option text, as a whole number or as a percentage. Read errors in the option value and
 * type methods are logged, and those methods then return 0.
 */
using UnityEngine;
using OBTARIX;
using UIConstants;
using Constants;
using RuneConstant;

public class RuneTableInfo
{
    private int _TableCode;

    public RuneTableInfo(int tableCode)
    {
        _TableCode = tableCode;
    }

    public int GetTableCode()
    {
        return _TableCode;
    }

    public string GetRuneName()
    {
        return LocalizationUtil.FindName(_TableCode);
    }

    public int GetRank()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "rank_type");
    }

	public int GetShapeType()
	{
		return (int)DataTable.Instance.GetData(_TableCode, "shape_type");
	}

	public RuneRank GetRankType()
	{
		// The rank number is cast straight to RuneRank.
		return (RuneRank)GetRank();
    }

    public string GetRankIconPath()
    {
        return (string)DataTable.Instance.GetData(_TableCode, "rune_rank_icon_img");
    }

    public int GetOptionImageKey()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "rune_option_img_key");
    }

    public string GetRankImgPath()
    {
        return (string)DataTable.Instance.GetData(_TableCode, "rune_rank_img");
    }

	public string GetOptionName()
	{
		int optionCode = (int)DataTable.Instance.GetData(_TableCode, "option_code");
		return LocalizationUtil.FindName(optionCode);
	}

	public int GetOptionCode()
	{
		return (int)DataTable.Instance.GetData(_TableCode, "option_code");
	}

	public int GetOptionStatusCode()
	{
		// The status code is read from the option's row, not the rune's.
		return (int)DataTable.Instance.GetData(GetOptionCode(), "status_code");
	}
	

	public int GetAddUpgradeRate()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "add_upgrade_rate");
    }
    public int GetUpgradeRate()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "uprade_rate");
    }
    public int GetOptionValueType()
    {
        int sendValue = 0;

        // A missing column is logged, and the type falls back to 0.
        try
        {
            sendValue = (int)DataTable.Instance.GetData(GetOptionCode(), "buff_value_type");
        }
        catch
        {
            Debug.LogError("Not Exist ColumnName Rune Table Code is = " + _TableCode + " Rune Table OptionCode is = " + GetOptionCode());
        }

        return sendValue;
    }

    public float GetOptionValue()
    {
        float resultValue = 0.0f;
        float buffValue = 0.0f;
        float buffValue2 = 0.0f;
        float buffValue3 = 0.0f;

        try
        {
            buffValue = (float)DataTable.Instance.GetData(GetOptionCode(), "buff_value");
            buffValue2 = (float)DataTable.Instance.GetData(GetOptionCode(), "buff_value2");
            buffValue3 = (float)DataTable.Instance.GetData(GetOptionCode(), "buff_value3");

            resultValue = OptionCalculator(GetRank(), GetOptionValueType(), buffValue, buffValue2, buffValue3);
        }
        catch
        {
            Debug.LogError("Not Exist ColumnName Rune Table Code is = " + _TableCode + " Rune Table OptionCode is = " + GetOptionCode());
        }

        return resultValue;
    }

    public float OptionCalculator(int runeRank, int bufftype, float buffValue1, float buffValue2, float buffValue3)
    {
        // value = buffValue1 + buffValue2 × (rank − 1)^buffValue3; values 10, 2 and 2 at rank 3
        // give 10 + 2 × 4 = 18.
        float resultValue = buffValue1 + buffValue2 * Mathf.Pow(runeRank - 1, buffValue3);

        if (bufftype == (int)BuffValueType.Constant)
        {
            // Constant values are truncated to an integer, with 0.5 added first when the value's
            // text is three or more characters long; 18.6 becomes 19, while 18 stays 18.
            if (resultValue.ToString().Length >= 3)
                resultValue += 0.5f;
            resultValue = (int)resultValue;
        }
        else if (bufftype == (int)BuffValueType.Percent)
        {
            // Percent values get 0.00005 added when their text is seven or more characters long;
            // shorter ones are left as they are.
            if (resultValue.ToString().Length >= 7)
                resultValue += 0.00005f;
        }

        return resultValue;
    }

    public int GetOutPrice()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "out_price_herocoin"); 
    }

    public int GetSellAble()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "sell_able");
    }

    public int GetSellPrice()
    {
        return (int)DataTable.Instance.GetData(_TableCode, "sell_price_gold");
    }

    public float GetComposePrice()
    {
		// Compose prices sit in consecutive rows, one per rank, starting at 800209001: rank 1
		// reads 800209001 and rank 3 reads 800209003.
		int rank = GetRank() - 1;
        return (float)DataTable.Instance.GetData(800209001 + rank, "value");
    }

    public Color GetRankColor()
    {
        return UIConst.GetRuneGradeColor(GetRank(), true);
    }

    public string GetOptionMentNoValue()
    {
        string sendValue = LocalizationUtil.FindName(GetOptionCode());
		
        // The placeholder with the trailing percent sign is removed first, so no stray percent
        // sign is left when the plain placeholder is then removed; a missing name becomes empty.
        if (!string.IsNullOrEmpty(sendValue))
        {
            sendValue = sendValue.Replace("+[NAME]%", string.Empty);
            sendValue = sendValue.Replace("+[NAME]", string.Empty);
        }
        else
        {
            sendValue = string.Empty;
        }

        return sendValue;
    }

    public string GetOptionMent()
    {
        string optionment = string.Empty;
        int strCode = GetOptionCode();
        float value = GetOptionValue();

        // Constant values are inserted as they are, and percent values are multiplied by 100, so
        // 0.15 shows as 15; any other type leaves the text empty.
        if (GetOptionValueType() == (int)BuffValueType.Constant)
        {
            optionment = GameUtil.InsertName(LocalizationUtil.FindName(strCode), System.Convert.ToString(value));
        }
        else if (GetOptionValueType() == (int)BuffValueType.Percent)
        {
            optionment = GameUtil.InsertName(LocalizationUtil.FindName(strCode), System.Convert.ToString(value * 100.0f));
        }

        return optionment;
    }
}
