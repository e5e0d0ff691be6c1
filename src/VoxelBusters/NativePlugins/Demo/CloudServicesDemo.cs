using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// Demo script to validate cloud service functionalities.
	/// </summary>
	public class CloudServicesDemo : NPDisabledFeatureDemo
	{}
}
