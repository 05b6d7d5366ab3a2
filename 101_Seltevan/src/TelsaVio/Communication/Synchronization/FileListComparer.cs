/*
 * Orders file name strings in ascending order by the number Utilities.GetFileNumber returns for
 * each. Equal numbers compare as 0, and a non-string argument fails the cast.
 */
namespace TelsaVio.Communication.Synchronization
{
    using System.Collections;
    using welvolor.Common.Utils;

    internal class FileListComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (Utilities.GetFileNumber((string)x) < Utilities.GetFileNumber((string)y))
                return -1;

            if (Utilities.GetFileNumber((string)x) > Utilities.GetFileNumber((string)y))
                return 1;
            
            return 0;
        }
    }
}
