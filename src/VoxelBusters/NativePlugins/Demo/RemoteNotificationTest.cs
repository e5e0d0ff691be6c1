/*
 * Remote-notification demo component whose only declared state is an inspector-edited
 * notification-type mask, drawn by EnumMaskField.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class RemoteNotificationTest : NPDisabledFeatureDemo
	{
		#region Fields
		[SerializeField]
		[EnumMaskField(typeof(NotificationType))]
		private NotificationType  			m_notificationType;
		#endregion
	}
}
