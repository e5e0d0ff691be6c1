/*
 * Sharing demo component holding an inspector-set image, message and link to share; the string
 * defaults apply until they are changed in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// The demo script of twitter features
	/// </summary>
	public class TwitterDemo : NPDisabledFeatureDemo
	{
		#region Fields

		[SerializeField]
		private Texture2D 	m_shareImage;
		[SerializeField]
		private string		m_shareMessage		= "this is what I wanted to share";
		[SerializeField]
		private string		m_shareURL			= "http://www.voxelbusters.com";

		#endregion
	}
}
