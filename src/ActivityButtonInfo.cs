/// <summary>
/// One tab of the activity window: its code (name), title image and description, whether a
/// reward waits in it, and the state of its growth fund when it has one (the fund's operation
/// and gem cost).
/// </summary>
public class ActivityButtonInfo
{
	public enum GrowthFundType
	{
		None,
		CannotBuy,
		CanBuy,
		Ready,
	}

	public int				tabId;
	public int				code;
	public int				titleImgKey;
	public int				discriptionCode;
	public int				tabCompleteState;
	public GrowthFundType	growthFundType;
	public int				detailOperationId;
	public int				fundCost;
}
