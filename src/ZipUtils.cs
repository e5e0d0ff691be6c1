using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Reads files shipped inside the application's assets folder. When the application is a package
/// (a zip file, as an APK is), the file is the entry under "assets/"; otherwise it is read from the
/// streaming assets folder.
/// </summary>
public class ZipUtils : SingletonBase<ZipUtils>
{
	private const string AssetFolder = "assets/";

	/// <summary>
	/// The bytes of the file, or null when it is not there.
	/// </summary>
	public byte[] GetBytesInAssetFolder(string path)
	{
		if (string.IsNullOrEmpty(path))
			return null;

		string relativePath = GetRelativePath(path);

		if (File.Exists(Application.dataPath))
			return ReadEntry(Application.dataPath, AssetFolder + relativePath);

		string filePath = Path.Combine(Application.streamingAssetsPath, relativePath);
		if (File.Exists(filePath))
			return File.ReadAllBytes(filePath);

		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	private static string GetRelativePath(string path)
	{
		string streamingAssetsPath = Application.streamingAssetsPath;
		if (string.IsNullOrEmpty(streamingAssetsPath) == false && path.StartsWith(streamingAssetsPath))
			path = path.Substring(streamingAssetsPath.Length);

		return path.Replace('\\', '/').TrimStart('/');
	}

	private static byte[] ReadEntry(string packagePath, string entryName)
	{
		using (ZipArchive archive = ZipFile.OpenRead(packagePath))
		{
			ZipArchiveEntry entry = archive.GetEntry(entryName);
			if (entry == null)
				return null;

			using (Stream stream = entry.Open())
			using (MemoryStream memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}
}
