using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// Demo script to validate various network connectvity functionalities.
	/// </summary>
	public class NetworkConnectivityDemo : NPDisabledFeatureDemo
	{}
}
