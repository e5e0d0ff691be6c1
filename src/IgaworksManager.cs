/// <summary>
/// The game's wrapper over the ad and analytics plug-in (AdBrix events, notice pop-ups, target
/// push). A plain stand-in: it records nothing, sends nothing and opens no pop-up.
/// </summary>
public class IgaworksManager : SingletonGameObjectBase<IgaworksManager>
{
	public enum eNOTICE_POPUP_TYPE
	{
		DEAD,
		MODE_BOSS_RELAY,
		MODE_INFINITY,
		MOED_ASYNC_PVP,
		PACKAGE,
		SHOP,
		SKYISLAND,
	}

	public void AdBrix_FTE(string activityName)
	{
	}

	public void AdBrix_Retention(string activityName)
	{
	}

	public void CheckLevelUp_FTE(int level)
	{
	}

	public void CheckPurchase(int tableCode)
	{
	}

	public void TargetPushInit(string userId)
	{
	}

	public void ReqPopupData()
	{
	}

	public void ShowPopup(eNOTICE_POPUP_TYPE popupType)
	{
	}
}
