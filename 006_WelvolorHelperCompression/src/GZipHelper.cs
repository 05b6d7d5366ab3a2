/*
 * Wraps GZipStream to gzip files, streams and UTF-8 strings, and to reverse them. Compression
 * writes into a GZipStream over a MemoryStream or file, and the result is read only after that
 * GZipStream is disposed, because disposal writes the final block and gzip trailer. Decompression
 * copies out of a GZipStream opened in Decompress mode. CompressString and DecompressString are a
 * matched pair over UTF-8, and IsGZip checks a byte header without decompressing anything.
 */
using System.IO.Compression;
using System.Text;
namespace Welvolor.Helper.Compression
{
    public static class GZipHelper
    {
        /// <summary> 压缩指定文件 </summary>
        /// <param name="inputFile">被压缩的文件</param>
        /// <returns></returns>
        public static Stream Compress(string inputFile)
        {
            // The returned MemoryStream is not disposed here, so the caller owns it and must
            // dispose it.
            MemoryStream stream = new MemoryStream();
            // leaveOpen true keeps the MemoryStream usable after the GZipStream is disposed;
            // without it the returned stream would already be closed.
            using (GZipStream zip = new GZipStream(stream, CompressionLevel.Optimal, true))
            {
                using (FileStream input = File.OpenRead(inputFile))
                {
                    input.CopyTo(zip);
                }
            }
            // Rewinds so the caller reads the compressed bytes from the start rather than from the
            // end.
            stream.Position = 0;
            return stream;
        }
        /// <summary>压缩指定的文件</summary> 
        /// <param name="inputFile">被压缩的文件</param>
        /// <param name="outputFile">输出的压缩文件</param>
        public static void Compress(string inputFile, string outputFile)
        {
            // Disposal runs in reverse order (input, zip, compressed), so the gzip trailer is
            // written before the output file closes; File.Create overwrites an existing output
            // file.
            using (FileStream compressed = File.Create(outputFile))
            using (GZipStream zip = new GZipStream(compressed, CompressionLevel.Optimal))
            using (FileStream input = File.OpenRead(inputFile))
            {
                input.CopyTo(zip);
            }
        }
        /// <summary> 解压指定的文件 </summary>
        /// <param name="inputFile">被解压的文件</param>
        /// <param name="outputFile">解压输出的文件</param>
        public static void Decompress(string inputFile, string outputFile)
        {
            // The output file is created before decoding starts, so invalid gzip input makes the
            // copy throw after an empty or partial output file already exists.
            using (FileStream compressed = File.OpenRead(inputFile))
            using (GZipStream zip = new GZipStream(compressed, CompressionMode.Decompress))
            using (FileStream output = File.Create(outputFile))
            {
                zip.CopyTo(output);
            }
        }
        #region 字符串压缩

        /// <summary>gzip压缩流</summary>
        /// <param name="inStream">输入流</param>
        /// <returns>压缩后的字节</returns>
        public static byte[] Compress(Stream inStream)
        {
            MemoryStream stream = new MemoryStream();
            // Disposing this GZipStream also closes the MemoryStream, but ToArray still works on a
            // closed MemoryStream; inStream is copied from its current position.
            using (GZipStream zip = new GZipStream(stream,  CompressionLevel.SmallestSize))
            {
                inStream.CopyTo(zip);
            }
            return stream.ToArray();
        }

        /// <summary>gzip压缩字符串</summary>
        /// <param name="xmlData">字符</param>
        /// <returns>压缩后的字节</returns>
        public static byte[] CompressString(string xmlData)
        {
            MemoryStream stream = new MemoryStream();
            // A null string is treated as empty, which still yields a valid gzip stream with no
            // content.
            using (GZipStream zip = new GZipStream(stream, CompressionLevel.SmallestSize))
            {
                using MemoryStream ins = new MemoryStream(Encoding.UTF8.GetBytes(xmlData ?? ""));
                ins.CopyTo(zip);
            }
            return stream.ToArray();
        }

        /// <summary>gzip解压缩</summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] data)
        {
            using MemoryStream input = new MemoryStream(data);
            using GZipStream zip = new GZipStream(input, CompressionMode.Decompress);
            using MemoryStream output = new MemoryStream();
            // The whole decompressed payload is held in memory.
            zip.CopyTo(output);
            return output.ToArray();
        }

        /// <summary>gzip解压缩</summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string DecompressString(byte[] data)
        {
            // Decodes as UTF-8 to match CompressString.
            byte[] strbytes = GZipHelper.Decompress(data);
            return Encoding.UTF8.GetString(strbytes, 0, strbytes.Length);
        }

        /// <summary>是否是为GZip压缩格式</summary>
        /// <param name="preamble"></param>
        /// <returns></returns>
        public static bool IsGZip(byte[] preamble)
        {
            // Needs at least two bytes, so null and one-byte arrays give false; for example {0x1F,
            // 0x8B, 0x08} gives true.
            return preamble != null && preamble.Length > 1 && preamble[0] == 0x1F && preamble[1] == 0x8B;
        }
        #endregion
    }
}
