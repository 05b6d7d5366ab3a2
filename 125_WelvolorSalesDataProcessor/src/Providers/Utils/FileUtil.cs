/*
 * Creates temporary files and folders and unpacks archives, trying the built-in zip reader for
 * .zip files and using 7-Zip for everything else or when zip extraction fails.
 */
using System;
using System.IO;
using System.IO.Compression;
using SevenZip;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

internal static class FileUtil
{
    private static string GetTempFilename(string filename)
    {
        // GetTempFileName creates an empty file, which is renamed to carry the source file's
        // extension, so report.xlsx gives a temp path ending in .xlsx.
        var tempFilename = Path.GetTempFileName();
        var hasExtension = Path.ChangeExtension(tempFilename, Path.GetExtension(filename));
        if (tempFilename != hasExtension)
            File.Move(tempFilename, hasExtension);
        return hasExtension;
    }

    public static string DownloadFile(byte[] buffer, string filename)
    {
        var path = GetTempFilename(filename);
        File.WriteAllBytes(path, buffer);
        return path;
    }

    public static string GetTempDirectory()
    {
        // A GUID in the name keeps each folder unique.
        var folder = Path.Combine(Path.GetTempPath(), $"SDP_{Guid.NewGuid()}");
        Directory.CreateDirectory(folder);
        return folder;
    }
    
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(FileUtil));
    
    public static void UnpackArchive(string archivePath, string outputPath)
    {
        Directory.CreateDirectory(outputPath);
        // Extension matching is case-sensitive, so .ZIP goes straight to the 7-Zip branch.
        switch (Path.GetExtension(archivePath))
        {
            case ".zip":
            {
                try
                {
                    ZipFile.ExtractToDirectory(archivePath, outputPath);
                }
                catch (System.Exception e)
                {
                    Log.Warning(e, "Unable to extract zip");
                    // After logging, control jumps to the 7-Zip branch to retry the same archive.
                    goto default;
                }
                break;
            }
            default:
            {
                var extractor = new SevenZipExtractor(archivePath);
                extractor.ExtractArchive(outputPath);
                break;
            }
        }
    }
}
