using System.Collections;
using System.IO;

namespace Seltevan.Common.Utils
{
    public class FileHelper
    {
        public FileHelper()
        {
        }


        /// <summary>
        /// Given a directory, returns all files and subdirectory files of that 
        /// directory as an ArrayList of strings.
        /// </summary>
        /// <param name="dir">
        /// The DirectoryInfo object of the parent directory
        /// </param>
        /// <returns></returns>
        public static ArrayList GetAllFilesInDirectory(DirectoryInfo dir)
        {
            ArrayList allFiles = new ArrayList();
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                allFiles.Add(file.FullName);
            }

            DirectoryInfo[] subDirs = dir.GetDirectories();

            foreach (DirectoryInfo subDir in subDirs)
            {
                ArrayList files2 = GetAllFilesInDirectory(subDir);
                allFiles.AddRange(files2);
            }

            return allFiles;
        }

    }
}
