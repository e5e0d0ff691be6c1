// Stand-in for the game's server: packs the data tables shipped in plain text (Data/*.xml, DataSet
// XML with its schema; one table per file named after the table, or a table's further rows in files named
// <table>.<part>.xml) into the file the game downloads,
// 1_<language>.dat: a stand-in asset bundle (zip) whose main asset holds the DataSet serialised with
// BinaryFormatter, as OBTARIX.DataTable reads it.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace GameServer
{
    public sealed class DataTablePack
    {
        public const string MainAssetName = "DataTable.bytes";

        readonly string _directory;
        readonly Dictionary<string, byte[]> _bundles = new Dictionary<string, byte[]>();

        public DataTablePack(string directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// The bundle of a language. The texts are shipped in one language only, so every language
        /// gets the same tables.
        /// </summary>
        public byte[] Bundle(string language)
        {
            lock (_bundles)
            {
                if (!_bundles.TryGetValue(language, out var bundle))
                    _bundles[language] = bundle = Pack(Load());
                return bundle;
            }
        }

        public DataSet Load()
        {
            var set = new DataSet("DataTable");
            foreach (string file in Directory.GetFiles(_directory, "*.xml").OrderBy(f => f))
            {
                var part = new DataSet();
                part.ReadXml(file, XmlReadMode.ReadSchema);
                set.Merge(part, false, MissingSchemaAction.AddWithKey);
            }
            // A table's rows may come from several files, each naming only the columns its jobs read: a cell a
            // row's file leaves out is 0, or empty text, as a full table's cell would be filled.
            foreach (DataTable table in set.Tables)
                foreach (DataRow row in table.Rows)
                    foreach (DataColumn column in table.Columns)
                        if (row.IsNull(column))
                            row[column] = column.DataType == typeof(string) ? string.Empty : System.Convert.ChangeType(0, column.DataType);
            set.AcceptChanges();
            return set;
        }

        static byte[] Pack(DataSet set)
        {
            var table = new MemoryStream();
            new BinaryFormatter().Serialize(table, set);

            var bundle = new MemoryStream();
            using (var zip = new ZipArchive(bundle, ZipArchiveMode.Create, true))
            using (var entry = zip.CreateEntry(MainAssetName).Open())
                table.WriteTo(entry);
            return bundle.ToArray();
        }
    }
}
