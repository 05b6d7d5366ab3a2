// Stand-in for SevenZipSharp's SevenZip.SevenZipExtractor, which is not served. It really extracts:
// the archive (7z, zip, rar, tar, gzip, bzip2, xz - whatever format the file holds) is read and
// written out by SharpCompress.
using System.IO;
using System.Threading.Tasks;
using SharpCompress.Archives;
using SharpCompress.Common;

namespace SevenZip
{
    public class SevenZipExtractor : SevenZipBase
    {
        private readonly string _archiveFullName;

        public SevenZipExtractor(string archiveFullName)
        {
            _archiveFullName = archiveFullName;
        }

        /// <summary>
        /// Extracts every entry below <paramref name="directory"/>, keeping the folders of the archive
        /// and overwriting files that are already there. The folder is created when missing.
        /// </summary>
        public void ExtractArchive(string directory)
        {
            Directory.CreateDirectory(directory);
            ArchiveFactory.WriteToDirectory(_archiveFullName, directory, Options());
        }

        public async Task ExtractArchiveAsync(string directory)
        {
            Directory.CreateDirectory(directory);
            using var archive = ArchiveFactory.Open(_archiveFullName);
            await archive.WriteToDirectoryAsync(directory, Options()).ConfigureAwait(false);
        }

        private static ExtractionOptions Options() => new() { ExtractFullPath = true, Overwrite = true };
    }
}
