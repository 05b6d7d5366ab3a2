/*
 * Appends plain messages and formatted exception reports to two text files beside the executing
 * assembly, and swallows every write failure.
 */
using System;
using System.IO;
using System.Reflection;

namespace Seltevan.Common.Utils
{
    public class LogHelper
    {
        public LogHelper()
        {
        }

        /// <returns>
        /// The folder of the executing assembly.
        /// </returns>
        public static string getLogFolder()
        {
            var fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // Strips the file name from the full path but keeps the trailing separator, so
            // "C:\App\x.dll" becomes "C:\App\".
            return fileInfo.ToString().Substring(0, fileInfo.ToString().Length - fileInfo.Name.ToString().Length);
        }

        public static void write(string pMessage)
        {
            try
            {
                // GetDirectoryName drops that trailing separator, so the same example gives
                // "C:\App\log.txt"; the file is opened for appending and is created if it does not
                // exist.
                var sw = new StreamWriter(Path.GetDirectoryName(getLogFolder()) + @"\log.txt", true);
                sw.WriteLine(pMessage);

                sw.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void writeError(Exception e)
        {
            try
            {
                var sw = new StreamWriter(Path.GetDirectoryName(getLogFolder()) + @"\error.log", true);

                sw.WriteLine("####################################################################");
                // Each report is framed by separator lines and stamped with local time, and the
                // month abbreviation follows the current culture.
                sw.WriteLine(" Date:   " + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss"));
                sw.WriteLine(" Error:  " + e.Message);
                sw.WriteLine("--------------------------------------------------------------------");
                sw.WriteLine(e.ToString());
                sw.WriteLine("____________________________________________________________________");

                sw.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
