/*
 * Web view demo component whose inspector fields hold a URL, HTML, JavaScript, an evaluation
 * string and URL schemes.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// The demo script for web view features
	/// </summary>
	public class WebViewDemo : NPDisabledFeatureDemo
	{
		#region Fields

		[SerializeField]
		private string m_url;
		[SerializeField]
		private string[] m_schemeList		= new string[]{ "unity", "mailto", "tel" };
		[SerializeField]
		[Multiline(6)]
		private string m_HTMLString;
		[SerializeField]
		private string m_javaScript;
		[SerializeField]
		private string m_evalString;

		#endregion
	}
}
