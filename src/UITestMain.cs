/*
 * In debug builds only, draws three 100 by 50 buttons side by side along the top edge at x = 0,
 * 100 and 200. The first queues a RootPopupInfo popup, the second queues an EnterStagePopupInfo
 * popup, and the third shows the level-up popup built from LevelType.Normal and 3.
 */
using UnityEngine;

public class UITestMain : MonoBehaviour
{
	private void OnGUI()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}
		int posX = 0;
		Rect position = new Rect((float)posX, 0f, 100f, 50f);
		if (GUI.Button(position, "create popup"))
		{
			GamePopupInfoBase popupInfo = new RootPopupInfo("aa", 1, 1, 1);
			UIUppercenterPopupBase.AddGamePopupInfo(popupInfo);
		}
		posX += 100;
		position = new Rect((float)posX, 0f, 100f, 50f);
		if (GUI.Button(position, string.Empty))
		{
			GamePopupInfoBase popupInfo = new EnterStagePopupInfo("aa");
			UIUppercenterPopupBase.AddGamePopupInfo(popupInfo);
		}
		posX += 100;
		position = new Rect((float)posX, 0f, 100f, 50f);
		if (GUI.Button(position, string.Empty))
		{
			LevelupPopupInfo info = new LevelupPopupInfo(LevelType.Normal, 3);
			UICtnLevelUpPopup.Show(info);
		}
	}
}
