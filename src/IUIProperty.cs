/// <summary>
/// Refreshes properties and animates them, with eight bool flags choosing which animations play.
/// </summary>
public interface IUIProperty
{
	void IRefreshProperty();

	void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin);
}
