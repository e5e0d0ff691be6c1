/// <summary>
/// One entry of an activity tab: what must be reached (progress against the goal; -1 once it is
/// taken), what it costs and what it gives. Exchanges trade costs for rewards up to a number of
/// times (-2: no limit); the growth fund is bought first, then pays its rewards.
/// </summary>
public class ActivityRewardInfo
{
	public enum ConditionType
	{
		None,
		Degree,
		Recharge,
		Exchange,
		BuyGrowthFund,
		GrowthFundReward,
	}

	public const int Taken = -1;
	public const int Unlimited = -2;

	public int				id;
	public int				tabId;
	public ConditionType	conditionType;
	public int				progressValue;
	public int				completeValue;
	public int				discriptionCode;
	public string[]			discriptionValues	= new string[0];
	public Item[]			rewards				= new Item[0];
	public Item[]			costs				= new Item[0];

	public UIActivitySlotBase.ButtonState GetButtonState(ActivityButtonInfo tabInfo)
	{
		switch (conditionType)
		{
			case ConditionType.Exchange:
				if (completeValue != Unlimited && progressValue >= completeValue)
					return UIActivitySlotBase.ButtonState.Complete;
				return HasCosts() ? UIActivitySlotBase.ButtonState.CanExchange : UIActivitySlotBase.ButtonState.CannotExchange;

			case ConditionType.BuyGrowthFund:
				return UIActivitySlotBase.ButtonState.None;

			case ConditionType.GrowthFundReward:
				if (tabInfo == null || tabInfo.growthFundType != ActivityButtonInfo.GrowthFundType.Ready)
					return UIActivitySlotBase.ButtonState.Process;
				break;
		}

		if (progressValue == Taken)
			return UIActivitySlotBase.ButtonState.Complete;

		return progressValue >= completeValue ? UIActivitySlotBase.ButtonState.Reward : UIActivitySlotBase.ButtonState.Process;
	}

	private bool HasCosts()
	{
		for (int i = 0; i < costs.Length; i++)
		{
			if (costs[i].GetAllCount() < costs[i].count)
				return false;
		}
		return true;
	}
}
