/*
 * Collects several compression helpers: BZip2 for bytes, streams and files through SharpZipLib,
 * gzip for strings and DataSet/DataTable XML through GZipHelper, ZIP archive creation and
 * extraction, and format detection from the first two bytes. The BZip2 and gzip paths cannot read
 * each other's output: Compress, Decompress, DecompressToString and the *File methods use BZip2,
 * while CompressString, DecompressString and the DataSet/DataTable methods use gzip.
 * DecompressAnyFormat and GetBinaryFormat choose a path from the leading bytes. ZIP extraction
 * resolves each entry to a full path and rejects any entry outside the target directory. ZIP
 * creation names each entry by removing a base directory from its path.
 */
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Data;
using System.Text;
using System.Xml;
namespace Welvolor.Helper.Compression
{
    public static class ZipHelper
    {
        /// <summary>
        /// Tags used by GetBinaryFormat and DecompressString to tell the two supported encodings
        /// apart.
        /// </summary>
        public enum BinaryFormat : byte
        {
            BinaryFormatterBZip,
            GZip
        }
        /// <summary>
        /// A public mutable static field shared by every caller in the process, so assigning it
        /// affects all of them.
        /// </summary>
        public static BinaryFormat CurrentBinaryFormat = BinaryFormat.GZip;

        #region 压缩解压
        /// <summary>
        /// 压缩字节
        /// </summary>
        /// <param name="inBuffer">压缩</param>
        /// <returns></returns>
        public static byte[] Compress(byte[] inBuffer)
        {
            using MemoryStream outStream = new MemoryStream();                 //开辟输入输出内存流。
            // Close must run before ToArray because closing writes the final BZip2 block; ToArray
            // still works after the MemoryStream is closed.
            Stream ziper = new BZip2OutputStream(outStream); //开辟压缩流。
            ziper.Write(inBuffer, 0, inBuffer.Length);      //压缩输出流写入要压缩的字节。
            ziper.Close();
            return outStream.ToArray();
        }
        /// <summary>
        ///压缩流
        /// </summary>
        /// <param name="inStream">压缩流</param>
        /// <returns></returns>
        public static byte[] Compress(Stream inStream)
        {
            // The buffer is sized from Length, so inStream must support Length; reading starts at
            // its current position.
            byte[] DataTemp = new byte[inStream.Length];
            inStream.Read(DataTemp, 0, DataTemp.Length);
            return Compress(DataTemp);
        }
        /// <summary>
        /// gzip压缩字符串
        /// </summary>
        /// <param name="XmlData"></param>
        /// <returns></returns>
        public static byte[] CompressString(string XmlData)
        {
            // This produces gzip, not BZip2, so its output must go to DecompressString or
            // GZipHelper, not to Decompress or DecompressToString.
            return GZipHelper.CompressString(XmlData);
        }
        /// <summary>gzip解压缩</summary>
        /// <param name="data"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string DecompressString(byte[] data, BinaryFormat format)
        {
            // Only GZip is handled; passing BinaryFormatterBZip reaches the
            // ArgumentOutOfRangeException below.
            if (format == BinaryFormat.GZip)
            {
                return GZipHelper.DecompressString(data);
            }
            throw new ArgumentOutOfRangeException(paramName: nameof(format), actualValue: format, message: null);
        }

        /// <summary>
        /// 压缩DataSet为字节
        /// </summary>
        /// <param name="pObject"></param>
        /// <returns></returns>
        public static byte[] CompressDataSetToByteArray(DataSet pObject)
        {
            using MemoryStream dsStream = new MemoryStream();
            // WriteSchema embeds the schema, so ReadXml in DecompressDataSetFromBinary can rebuild
            // the tables and column types.
            pObject.WriteXml(dsStream, XmlWriteMode.WriteSchema);
            // WriteXml leaves the position at the end; without this rewind GZipHelper.Compress
            // would copy nothing and return an empty gzip.
            dsStream.Position = 0;
            return GZipHelper.Compress(dsStream);
        }
        /// <summary>
        /// 压缩DataTable为字节
        /// </summary>
        /// <param name="pObject"></param>
        /// <returns></returns>
        public static byte[] CompressDataTableToByteArray(DataTable pObject)
        {
            using MemoryStream dsStream = new MemoryStream();
            // Serialises with the schema so DecompressDataTableFromBinary can restore the column
            // types.
            pObject.WriteXml(dsStream, XmlWriteMode.WriteSchema);
            // Rewinds for the same reason as the DataSet version, so the full XML is compressed.
            dsStream.Position = 0;
            return GZipHelper.Compress(dsStream);
        }
        /// <summary>
        /// 解压字节为DataSet
        /// </summary>
        /// <param name="inData"></param>
        /// <returns></returns>
        public static DataSet DecompressDataSetFromBinary(byte[] inData)
        {
            using MemoryStream dsStream = new MemoryStream(GZipHelper.Decompress(inData));
            // Expects gzip data from CompressDataSetToByteArray; BZip2 input makes
            // GZipHelper.Decompress throw before this point.
            DataSet ds = new DataSet();
            dsStream.Position = 0;
            // The schema is read inline, then the rows, so the columns and types match what was
            // written.
            ds.ReadXml(new XmlTextReader(dsStream));
            return ds;
        }
        /// <summary>
        /// 解压字节为DataTable
        /// </summary>
        /// <param name="inData"></param>
        /// <returns></returns>
        public static DataTable DecompressDataTableFromBinary(byte[] inData)
        {
            using MemoryStream dsStream = new MemoryStream(GZipHelper.Decompress(inData));
            DataTable ds = new DataTable();
            dsStream.Position = 0;
            // Reads the embedded schema and rows into a new DataTable, matching
            // CompressDataTableToByteArray.
            ds.ReadXml(new XmlTextReader(dsStream));
            return ds;
        }

        /// <summary>
        ///解压缩(流)
        /// </summary>
        /// <param name="compressedStream"></param>
        /// <returns></returns>
        public static byte[] Decompress(Stream compressedStream)
        {
            using MemoryStream Dest = DecompressToStream(compressedStream);
            // Copies the BZip2 result out of the stream that DecompressToStream produced, and the
            // using disposes that stream.
            return Dest.ToArray();
        }
        /// <summary>
        /// 解压缩(流)
        /// </summary>
        /// <param name="compressedStream"></param>
        /// <returns></returns>
        public static MemoryStream DecompressToStream(Stream compressedStream)
        {
            // The compressed length only sets the starting capacity; the MemoryStream grows as
            // BZip2 output is written.
            MemoryStream Dest = new MemoryStream((int)compressedStream.Length);
            //src,dest
            BZip2.Decompress(compressedStream, Dest, false);
            // The false flag above leaves both streams open, so Dest can still be rewound and
            // returned for the caller to read from the start.
            Dest.Seek(0, SeekOrigin.Begin);
            return Dest;
        }
        /// <summary>
        /// 解压缩并返回字符串
        /// </summary>
        /// <param name="compressedData"></param>
        /// <returns></returns>
        public static string DecompressToString(byte[] compressedData)
        {
            using MemoryStream src = new MemoryStream(compressedData);
            using MemoryStream dest = new MemoryStream((int)src.Length);
            // false keeps src and dest open so dest can be read afterward.
            BZip2.Decompress(src, dest, false);
            dest.Flush();
            // Rewinds to the start before copying the decompressed bytes into an array of exactly
            // dest.Length.
            dest.Position = 0;
            byte[] serializedDataset = new byte[dest.Length];
            dest.Read(serializedDataset, 0, serializedDataset.Length);

            // The data is decoded as UTF-8; a leading UTF-8 preamble EF BB BF stays as a leading
            // U+FEFF character.
            return System.Text.Encoding.UTF8.GetString(serializedDataset);
        }
        /// <summary>
        /// 解压缩(字节)
        /// </summary>
        /// <param name="compressedData"></param>
        /// <returns></returns>
        public static byte[] Decompress(this byte[] compressedData)
        {
            // An extension method, so data.Decompress() on a byte[] decodes BZip2; it does not use
            // the gzip GZipHelper.Decompress.
            return Decompress(new MemoryStream(compressedData));
        }

        #endregion

        #region *****文件压缩与解压缩
        /// <summary>
        /// 将文件压缩为BZip2格式
        /// </summary>
        /// <param name="pInputFile">输入文件物理路径</param>
        /// <param name="pOutputFile">输出文件物理路径</param>
        /// <param name="pKillInputFile">压缩后是否杀掉输入文件</param>
        public static void CompressFile(string pInputFile, string pOutputFile, bool pKillInputFile)
        {

            //***读入源文件
            FileStream reader = new FileStream(pInputFile, FileMode.Open, FileAccess.Read, FileShare.Read);//源文件流
            //***创建目标文件
            FileStream writer = new FileStream(pOutputFile, FileMode.Create, FileAccess.Write);//目标文件流
            //***压缩处理
            BZip2.Compress(reader, writer, true, 4096);//压缩并自动关闭输入与输出文件

            // BZip2.Compress was given true and already closed both streams; closing a FileStream
            // again has no effect.
            reader.Close();
            writer.Close();
            //***压缩后是否删除源文件
            if (pKillInputFile)
            {
                // Reached only if compression did not throw, so a failed compression keeps the
                // input file.
                File.Delete(pInputFile);
            }
        }
        /// <summary> 解压缩BZIP2格式文件 </summary>
        /// <param name="pInputFile">解压缩的文件物理路径</param>
        /// <param name="pOutputFile">解压缩后的输出文件物理路径</param>
        /// <param name="pKillInputFile">是否杀掉解压前的文件</param>
        public static void DecompressFile(string pInputFile, string pOutputFile, bool pKillInputFile)
        {
            //***读入源文件
            FileStream reader = new FileStream(pInputFile, FileMode.Open, FileAccess.Read, FileShare.Read);//源文件流
            //***创建目标文件
            FileStream writer = new FileStream(pOutputFile, FileMode.Create, FileAccess.Write);//目标文件流
            //***解压缩
            BZip2.Decompress(reader, writer, true);//解压缩并自动关闭输入与输出文件
            // Both streams were already closed by BZip2.Decompress; these calls repeat that with
            // no further effect.
            reader.Close();
            writer.Close();
            //***解压后是否删除源文件
            if (pKillInputFile)
            {
                // The source is deleted only after a decompression that did not throw.
                File.Delete(pInputFile);
            }

        }
        /// <summary>
        /// 解压缩文件并读取其内容为字符串返回
        /// </summary>
        /// <param name="pFile">被解压缩的文件物理路径</param>
        /// <param name="pKillFile">是否杀掉输入文件</param>
        /// <returns>文件内容</returns>
        public static string DecompressAndReadFile(string pFile, bool pKillFile)
        {
            //获取一个临时文件名
            string tempFileName = Path.GetTempFileName();
            //解压缩文件
            DecompressFile(pFile, tempFileName, pKillFile);
            //读回解压缩后的文件内容
            FileStream tb = new FileStream(tempFileName, FileMode.Open, FileAccess.Read);//文件内容读取流
            // StreamReader defaults to UTF-8 and removes a leading byte-order mark when it detects
            // one.
            StreamReader cb = new StreamReader(tb);//读取器
            String content = cb.ReadToEnd();//读取文件内容至结尾
            cb.Close();//关闭读取器
            tb.Close();//关闭文件流
            // Removes the temporary decompressed file; when pKillFile is true, DecompressFile has
            // already deleted pFile.
            File.Delete(tempFileName);//杀掉临时文件

            // Returns the whole decompressed text, read from the start of the file to its end.
            return content;
        }

        /// <summary>
        /// 解压缩文件
        /// </summary>
        /// <param name="destinationFilePath">目标文件.</param>
        /// <param name="zipInStream">压缩包的二进制流.</param>
        public static void DecompressToFile(string destinationFilePath, Stream zipInStream)
        {
            using FileStream streamWriter = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write);
            // Create truncates an existing file, so only the written data remains.
            BZip2.Decompress(zipInStream, streamWriter, true);
        }

        /// <summary>
        /// 解压压缩包
        /// </summary>
        /// <param name="pInput">压缩包的二进制流</param>
        /// <returns></returns>
        public static string DecompressAndReadStream(Stream pInput)
        {
            //前台使用文件上传控件上传压缩包需要将压缩包写入一个临时文件,返回的是文件路径
            string tempFile = Path.GetTempFileName();
            // GetTempFileName already created an empty file, and FileMode.Create truncates and
            // reuses it.
            FileStream fs = new FileStream(tempFile, FileMode.Create, FileAccess.Write);//创建一个写入流

            // The whole upload is buffered in memory; pInput must support Length, and reading
            // starts at its current position.
            byte[] data = new byte[pInput.Length];
            pInput.Read(data, 0, data.Length);
            fs.Write(data, 0, data.Length);
            fs.Close();
            // true makes DecompressFile delete this temporary compressed file, and
            // DecompressAndReadFile deletes its own temporary output, so neither temporary file
            // remains.
            return DecompressAndReadFile(tempFile, true);//调用解压缩文件的方法并读取其内容
        }

        #endregion



        /// <summary>
        /// ZIP解压
        /// </summary>
        /// <param name="data"></param>
        /// <param name="targetPath"></param>
        /// <param name="pwd">解压密码</param>
        public static void DecompressToDirectory(byte[] data, string targetPath, string? pwd = null)
        {
            // The filter returns false for every name, so no entry is excluded.
            DecompressToDirectory(new MemoryStream(data), targetPath, pwd, (_) => false);
        }
        /// <summary>
        /// ZIP解压
        /// </summary>
        /// <param name="source"></param>
        /// <param name="targetPath"></param>
        /// <param name="pwd">解压密码</param>
        public static void DecompressToDirectory(Stream source, string targetPath, string? pwd, Func<string, bool> excludeFromDecompression)
        {
            // Normalises the target so the prefix check compares full paths to full paths.
            targetPath = Path.GetFullPath(targetPath);
            using ZipInputStream fsInput = new ZipInputStream(source);
            // A null or empty pwd leaves the password unset.
            if (!string.IsNullOrEmpty(pwd))
                fsInput.Password = pwd;
            // GetNextEntry returns null after the last entry, which ends the loop.
            while (fsInput.GetNextEntry() is var oneFile && oneFile != null)
            {
                // An excluded entry gets no directory or file, and its data is not read here.
                if (excludeFromDecompression(oneFile.Name))
                {
                    continue;
                }
                // GetFullPath collapses "..": with target C:\out, an entry named "../x.txt"
                // resolves to C:\x.txt, which fails the check below.
                string fileWritePath = Path.GetFullPath(Path.Combine(targetPath, oneFile.Name));
                if (!IsWithinDirectory(fileWritePath, targetPath))
                {
                    throw new InvalidDataException($"Zip entry '{oneFile.Name}' resolves outside the target directory.");
                }
                // For a directory entry such as "a/b/", the full path ends in a separator, so
                // GetDirectoryName returns C:\out\a\b itself and that folder is created here.
                string? writePath = Path.GetDirectoryName(fileWritePath);
                if (!string.IsNullOrEmpty(writePath) && !Directory.Exists(writePath))
                    Directory.CreateDirectory(writePath);
                if (!oneFile.IsDirectory)
                {
                    // File.Create overwrites an existing file, and the entry data is copied in
                    // 2048-byte chunks.
                    byte[] buff = new byte[2048];

                    using var fs = File.Create(fileWritePath);
                    int length;
                    // Read returns 0 at the end of the current entry, not at the end of the
                    // archive.
                    while ((length = fsInput.Read(buff, 0, buff.Length)) > 0)
                        fs.Write(buff, 0, length);
                }
            }
        }

        private static bool IsWithinDirectory(string fullPath, string baseDirectory)
        {
            // Adding the separator stops a sibling from matching by prefix: with base C:\out,
            // C:\output\x must not pass. Ordinal comparison is case-sensitive.
            string root = Path.EndsInDirectorySeparator(baseDirectory) ? baseDirectory : baseDirectory + Path.DirectorySeparatorChar;
            // The second test accepts the target directory itself, such as an entry "./" that
            // resolves to the target.
            return fullPath.StartsWith(root, StringComparison.Ordinal)
                || string.Equals(Path.TrimEndingDirectorySeparator(fullPath), Path.TrimEndingDirectorySeparator(baseDirectory), StringComparison.Ordinal);
        }

        /// <summary>
        /// Zip压缩功能（压缩文件列表）
        /// </summary>
        /// <param name="zipFileName">压缩生成的Zip文件名</param>
        /// <param name="filesToCompress">要压缩的原始路径列表</param>
        /// <param name="baseDirectoryPath">原始路径相对于压缩文件（即Zip文件）的根目录</param>
        /// <param name="compressionLevel">压缩级别（0-9）；0：无压缩；9：最大压缩</param>
        /// <param name="password">加密密码</param>
        /// <returns>压缩结果（true：成功；false：失败）</returns>
        public static bool ZipFiles(string zipFileName, string[] filesToCompress, string baseDirectoryPath,
                                     int compressionLevel, string? password)
        {
            bool result = true;
            // The backslash lets Replace strip the prefix and its separator: base C:\data and file
            // C:\data\sub\a.txt give the entry "sub\a.txt".
            if (!string.IsNullOrEmpty(baseDirectoryPath) && !baseDirectoryPath.EndsWith("\\"))
            {
                baseDirectoryPath += "\\";
            }
            // Any exception, such as a missing input file, makes the method return false instead
            // of throwing.
            try
            {
                using ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFileName));
                if (!string.IsNullOrEmpty(password))//设置加密
                {
                    zipStream.Password = password;
                }

                // Levels outside 0 to 9 fall back to 5; for example, -1 or 12 become 5.
                if (compressionLevel >= 0 && compressionLevel <= 9)
                {
                    zipStream.SetLevel(compressionLevel);
                }
                else
                {
                    zipStream.SetLevel(5);
                }

                foreach (string filetoCompss in filesToCompress)
                {
                    // With no base directory, entries are bare file names, with no folder
                    // structure kept.
                    ZipEntry zipEntry = string.IsNullOrEmpty(baseDirectoryPath)
                        ? new ZipEntry(Path.GetFileName(filetoCompss))
                        : new ZipEntry(filetoCompss.Replace(baseDirectoryPath, ""));
                    zipStream.PutNextEntry(zipEntry);
                    // A path ending in a backslash comes from CreateFileList for an empty folder,
                    // so it gets an entry with no data.
                    if (filetoCompss.EndsWith("\\"))//空目录，无数据
                    {
                        continue;
                    }

                    using FileStream streamToLoad = File.Open(filetoCompss, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    // Copies in 1,000,000-byte chunks until Length bytes are read or Read returns
                    // 0.
                    int buffersize = 1000000;
                    long fileSize = streamToLoad.Length;
                    int offset = 0;
                    byte[] buffer = new byte[buffersize];
                    while (fileSize > 0)
                    {
                        int bytesRead = streamToLoad.Read(buffer, 0, buffersize);
                        if (bytesRead == 0)
                        {
                            break;
                        }
                        fileSize -= bytesRead;
                        offset += bytesRead;
                        zipStream.Write(buffer, 0, bytesRead);
                    }
                    streamToLoad.Close();
                }
                // Finish writes the ZIP central directory, which readers need to list the entries.
                zipStream.Finish();
                zipStream.Flush();
                zipStream.Close();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Zip压缩功能（压缩文件夹）
        /// </summary>
        /// <param name="zipFileName">压缩生成的Zip文件名</param>
        /// <param name="directoryPath">要压缩的文件夹路径</param>
        /// <param name="password">加密密码</param>
        /// <returns>压缩结果（true：成功；false：失败）</returns>
        public static bool ZipDirectory(string zipFileName, string directoryPath, string password)
        {
            // Uses compression level 5.
            return ZipDirectory(zipFileName, directoryPath, 5, password);
        }


        /// <summary>
        /// Zip压缩功能（压缩文件夹，只压缩该文件夹下的所有文件，不包含文件夹）
        /// </summary>
        /// <param name="zipFileName">压缩生成的Zip文件名</param>
        /// <param name="directoryPath">要压缩的文件夹路径</param>
        /// <param name="compressionLevel">压缩级别（0-9）；0：无压缩；9：最大压缩</param>
        /// <param name="password">加密密码</param>
        /// <returns>压缩结果（true：成功；false：失败）</returns>
        public static bool ZipDirectory(string zipFileName, string directoryPath, int compressionLevel = 5, string? password = null)
        {
            // Lists the files recursively, and ZipFiles then strips directoryPath so entry names
            // are relative to it.
            List<string> filesToZip = CreateFileList(directoryPath);
            return ZipFiles(zipFileName, filesToZip.ToArray(), directoryPath, compressionLevel, password);
        }

        /// <summary>
        /// 获取目录下所有文件列表
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        private static List<string> CreateFileList(string directoryPath)
        {
            var result = new List<string>();
            var files = Directory.GetFiles(directoryPath);
            var dirs = Directory.GetDirectories(directoryPath);

            // An empty folder becomes one path ending in "\" so it still appears in the archive:
            // C:\data\empty gives "C:\data\empty\", which becomes the entry "empty\" under base
            // C:\data.
            if (dirs.Length == 0 && files.Length == 0)//空目录
            {
                result.Add(directoryPath.TrimEnd('\\') + "\\");
            }
            else if (dirs.Length != 0)//递归子目录
            {
                // Subfolder contents are listed before this folder's own files.
                foreach (var dir in dirs)
                    result.AddRange(CreateFileList(dir));
            }

            // A folder with files adds only its file paths, not a separate entry for itself.
            if (files.Length != 0)
                result.AddRange(files);

            return result;
        }

        #region 压缩格式判断
        /// <summary>
        /// 读取文件头
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        static byte[]? GetFilePreamble(string inputFile, int length)
        {
            // The preamble is returned only when exactly two bytes are read, so IsBzip's length of
            // 2 makes files shorter than two bytes yield null.
            byte[] preamble = new byte[length];
            using (FileStream fs = File.OpenRead(inputFile))
            {
                if (fs.Read(preamble, 0, preamble.Length) == 2)
                {
                    return preamble;
                }
            }
            return null;
        }
        /// <summary>
        /// 判断是不是bzip格式
        /// </summary>
        /// <param name="inputFile"></param>
        /// <returns></returns>
        public static bool IsBzip(string inputFile)
        {
            // A null preamble from a short file makes this false, so DecompressAnyFormat sends
            // such files to gzip.
            return IsBzip(GetFilePreamble(inputFile, 2));
        }
        /// <summary>  是否是为Bzip压缩格式 </summary>
        /// <param name="preamble"></param>
        /// <returns></returns>
        public static bool IsBzip(this byte[]? preamble)
        {
            // Compares the first two bytes, read as ASCII, with "BZ"; a one-byte array decodes to
            // "B" and gives false.
            return preamble != null && "BZ".Equals(Encoding.ASCII.GetString(preamble.Take(2).ToArray()));
        }
        /// <summary>
        /// 不区分格式解压缩
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        public static void DecompressAnyFormat(string inputFile, string outputFile)
        {
            // Any input not recognised as BZip2 goes to gzip, which throws on data that is not
            // gzip.
            if (IsBzip(inputFile))
            {
                DecompressFile(inputFile, outputFile, false);
            }
            else
            {
                GZipHelper.Decompress(inputFile, outputFile);
            }
        }
        /// <summary>
        /// 得到压缩格式
        /// </summary>
        /// <param name="preamble"></param>
        /// <returns></returns>
        public static BinaryFormat GetBinaryFormat(byte[] preamble)
        {
            // gzip is tested first; both tests need two bytes.
            if (GZipHelper.IsGZip(preamble))
            {
                return BinaryFormat.GZip;
            }
            else if (IsBzip(preamble))
            {
                return BinaryFormat.BinaryFormatterBZip;
            }
            else
            {
                // Null, short or unrecognised preambles all reach this exception.
                throw new ArgumentException($"unknown binary format");
            }
        }
        #endregion
    }

}
