/*
 * Start captures a screenshot named Screenshot.png, and GetScreenshotPath builds a path under
 * persistentDataPath with that same literal, so the two names must change together.
 */
using UnityEngine;
using System.IO;

namespace VoxelBusters.NativePlugins.Demo
{
	public class Utility : MonoBehaviour
	{
		#region Unity Methods

		private void Start()
		{
			Application.CaptureScreenshot("Screenshot.png");
		}

		#endregion

		#region Static methods

		public static string GetScreenshotPath()
		{
			return Path.Combine(Application.persistentDataPath, "Screenshot.png");
		}

		#endregion
	}
}
