/// <summary>
/// Quality levels: Low is 0 and the default, and High is 1.
/// </summary>
public enum QualityType
{
	Low,
	High
}
