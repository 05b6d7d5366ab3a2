/*
 * Unpacks zipped byte content into folders on disk and keeps a marker in a crc.txt file inside
 * each folder. The ICompressedContent overload uses a subfolder named by the content key. It
 * extracts only when the integer in crc.txt differs from the content's own value, then stores that
 * value. The file overload always extracts and stores a Base64 SHA-1 of the file bytes instead,
 * which GetSHA1Crc reads back as text. Both overloads pass a relative path to DataCFG.MapFolder
 * first.
 */
using Welvolor.Helper.Compression;
using System.Security.Cryptography;
using System.IO;
using System;
using Serilog;
using TelsaVio.Config;

namespace welvolor.Common.Utils
{
    public static class CompressedContentHelper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CompressedContentHelper));
        private const string CrcFilename = "crc.txt";
        public static string Decompress(ICompressedContent content, string path)
        {
            byte[] zipCompressed = content.GetCompressedData();
            if (zipCompressed == null)
            {
                // With no data there is nothing to extract, so no folder is created and callers
                // get null instead of a path.
                return null;
            }

            if (!Path.IsPathRooted(path))
            {
                path = DataCFG.MapFolder(path);
            }
            path = Path.Combine(path, content.GetKey());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            Log.Information("Compressed content folder '{0}'", path);
            
            int masterCrc = content.GetCrc();
            // This reads 0 when crc.txt is missing or its text isn't an integer, because TryParse
            // leaves 0 when it fails.
            int currCrc = GetCrc(path);
            Log.Information("CRC in database: '{0}', CRC in filesystem: '{1}'", masterCrc, currCrc);
            
            if (masterCrc != currCrc)
            {
                //decompress into folder
                Log.Information("Updating compressed data");
                ZipHelper.DecompressToDirectory(zipCompressed, path);
                // The marker is written only after extraction returns, so if DecompressToDirectory
                // throws, the old marker stays and the next call extracts again.
                SaveCrc(path, masterCrc.ToString());
            }
            return path;
        }

        public static string Decompress(string file, string path, bool compressed = true)
        {
            if (!File.Exists(file))
                return null;
            if (!Path.IsPathRooted(path))
            {
                path = DataCFG.MapFolder(path);
            }
            Log.Information("Compressed content {Folder}", path);

            byte[] zipCompressed = File.ReadAllBytes(file);
            string crc;
            using (var sha = new SHA1CryptoServiceProvider())
            {
                // Here the marker is a Base64 string, not an integer, and GetCrc would read such a
                // file as 0.
                crc = Convert.ToBase64String(sha.ComputeHash(zipCompressed));
            }

            Log.Information("Updating compressed data");
            if (compressed)
            {
                ZipHelper.DecompressToDirectory(zipCompressed, path);
            }
            SaveCrc(path, crc);

            return path;
        }

        private static int GetCrc(string path)
        {
            var file = Path.Combine(path, CrcFilename);
            if(!File.Exists(file))
                    return 0;
            int value;
            int.TryParse(File.ReadAllText(file), out value);
            return value;
        }

        public static string GetSHA1Crc(string path)
        {
            var file = Path.Combine(path, CrcFilename);
            if (!File.Exists(file))
                return "";
            return File.ReadAllText(file);
        }


        public static void SaveCrc(string path, string crc)
        {
            File.WriteAllText(Path.Combine(path, CrcFilename), crc);
        }
    }
}
