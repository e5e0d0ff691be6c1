/*
 * Declares two popup listener interfaces with the same members, one per namespace, each with a
 * popup-click callback and a cancel-button callback.
 */
using UnityEngine;


namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	interface IgawLiveOpsPopupUnityEventListener
	{
		void onPopupClick();
		void onCancelPopupBtnClick();
	}
}

namespace IgaworksUnityAOS
{
	interface IgawLiveOpsPopupUnityEventListener
	{
		void onPopupClick();
		void onCancelPopupBtnClick();
	}
}
