/*
 * Notification demo component on NPDisabledFeatureDemo with an inspector mask of notification
 * types.
 */
using System.Collections;
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NotificationDemo : NPDisabledFeatureDemo
	{
		#region Fields

		[EnumMaskField(typeof(NotificationType))]
		[SerializeField]
		private 		NotificationType				m_notificationType;

		/// <summary>
		/// Starts as an empty list rather than null.
		/// </summary>
		private			ArrayList						m_scheduledNotificationIDList				= new ArrayList();
		
		#endregion
	}
}
