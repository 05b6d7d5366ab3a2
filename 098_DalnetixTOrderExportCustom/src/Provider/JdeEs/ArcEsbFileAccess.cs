/*
 * Performs the same file operations against a folder tree: incoming files are read from
 * RootFolder\Receive, and outgoing files are written to RootFolder\Send. RootFolder must be set
 * before GetFiles or SendFile is called. Duplicates are moved into a "duplicate" subfolder next to
 * the file rather than deleted.
 */
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    public class ArcEsbFileAccess
    {
        public const string SendFolder = "Send";
        public const string ReceiveFolder = "Receive";

        static readonly ILogger Log = Serilog.Log.ForContext<ArcEsbFileAccess>();

        public string RootFolder { get; set; }

        /// <summary>
        /// Returns the full paths of files directly inside Receive. Subfolders, including any
        /// "duplicate" folder, are not searched, and a missing Receive folder makes the call throw.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            // Retrieve all files in the folder
            var all = Directory.EnumerateFiles(Path.Combine(RootFolder, ReceiveFolder));
            return all;
            
        }
        public static void SetAsDuplicate(string filename)
        {
            var destinationFolder = Path.Combine(Path.GetDirectoryName(filename), "duplicate");
            Directory.CreateDirectory(destinationFolder);
            // A millisecond local timestamp keeps repeated duplicates apart. For example,
            // order.zip becomes order_ followed by yyyyMMddHHmmssfff and then .zip.
            var destination = Path.Combine(destinationFolder, $"{Path.GetFileNameWithoutExtension(filename)}_{DateTime.Now:yyyyMMddHHmmssfff}{Path.GetExtension(filename)}");
            File.Move(filename, destination);
        }

        public void DeleteFile(string filename)
        {
            File.Delete(filename);
        }

        public void SendFile(string filename, byte[] content)
        {
            var path = Path.Combine(RootFolder, SendFolder, filename);
            // An existing file is never overwritten. Instead a GUID goes before the extension, so
            // x.csv becomes x_<guid>.csv.
            if (File.Exists(path))
            {
                Log.Warning("File " + path + " already exists, renaming");
                path = Path.Combine(RootFolder, SendFolder, $"{Path.GetFileNameWithoutExtension(path)}_{Guid.NewGuid()}{Path.GetExtension(path)}");
            }
            File.WriteAllBytes(path, content);
            Log.Information($"{content.Length} bytes written to {path}");
        }
    }
}
