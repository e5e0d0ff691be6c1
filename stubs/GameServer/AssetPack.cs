// Stand-in for the game's server: the CDN's asset packs. The game downloads the packs that
// AssetVersion.txt lists (PackDownLoadManager) and unpacks each into its data folder as <pathKey>.dat
// asset bundles (OBTARIX.AssetBundleManager). The art is not here: Data/Bundles.txt names the bundles
// the game loads on its way to the village, and each is a blank stand-in bundle: a zip whose one entry
// is an empty file named as in the list, whose extension gives the asset's type in the stand-in engine
// (.prefab: a blank placeholder object; .ogg: an audio clip).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public sealed class AssetPack
    {
        // The list names a pack without its extension; the game adds ".pack" (VersionInfo.SetPack).
        public const string Name = "basic";
        const int BasicPackType = 0; // VersionInfo.PackType.Basic

        readonly Lazy<byte[]> _pack;

        public AssetPack(string directory)
        {
            _pack = new Lazy<byte[]>(() => Pack(Path.Combine(directory, "Bundles.txt")));
        }

        /// <summary> AssetVersion.txt: the packs, by name, with their md5, size and type. </summary>
        public string VersionList()
        {
            byte[] pack = _pack.Value;
            if (pack == null) return "{}";
            string md5 = Convert.ToHexString(MD5.HashData(pack)).ToLowerInvariant();
            return "{\"" + Name + "\":{\"md5\":\"" + md5 + "\",\"size\":" + pack.Length + ",\"type\":" + BasicPackType + "}}";
        }

        public byte[] File(string name) => name == Name + ".pack" ? _pack.Value : null;

        // The pack: the file count, then each file's name (BinaryWriter string), length and bytes.
        static byte[] Pack(string list)
        {
            if (!System.IO.File.Exists(list)) return null;
            var bundles = System.IO.File.ReadAllLines(list)
                .Select(l => l.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(w => w.Length >= 2 && int.TryParse(w[0], out _))
                .ToList();
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                writer.Write(bundles.Count);
                foreach (string[] b in bundles)
                {
                    byte[] bundle = Bundle(b[1]);
                    writer.Write(b[0] + ".dat");
                    writer.Write(bundle.Length);
                    writer.Write(bundle);
                }
            }
            return stream.ToArray();
        }

        static byte[] Bundle(string assetName)
        {
            var bundle = new MemoryStream();
            using (var zip = new ZipArchive(bundle, ZipArchiveMode.Create, true))
                zip.CreateEntry(assetName);
            return bundle.ToArray();
        }
    }
}
