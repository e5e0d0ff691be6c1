using System;

/// <summary>
/// The player's standing in the boss raid (the round, the season, or the last season): rank among
/// all rankers, damage points and the rate. Points arrive as text and can pass the int range;
/// a large value is kept in thousands and the unit letter goes with it (_PointUnit).
/// </summary>
public class RaidRankInfo
{
	private static readonly string[] Units = { string.Empty, "K", "M", "B", "T" };

	public int		_Rank;
	public int		_AllRanker;
	public int		_Rate;
	public int		_Point;
	public string	_PointUnit			= string.Empty;
	public int		_RoundPoint;
	public string	_RoundPointUnit		= string.Empty;

	public void SetPoint(string point)
	{
		_Point = Shorten(point, out _PointUnit);
	}

	public void SetRoundPoint(string roundPoint)
	{
		_RoundPoint = Shorten(roundPoint, out _RoundPointUnit);
	}

	/// <summary>
	/// Divides by 1000 until the value fits an int, and names the unit of what is left.
	/// </summary>
	public static int Shorten(string text, out string unit)
	{
		decimal value;
		if (!decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value))
			value = 0;

		int unitIndex = 0;
		while (value > int.MaxValue && unitIndex < Units.Length - 1)
		{
			value = Math.Floor(value / 1000);
			unitIndex++;
		}

		unit = Units[unitIndex];
		return (int)Math.Min(value, int.MaxValue);
	}
}
