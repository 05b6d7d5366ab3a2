/*
 * Serializable holder for three environment values: the main database version, the date of its
 * backup and the Windows client version.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    [Serializable]
    public class DatabaseEnvironmentVO
    {
        #region Properties (3) 

        public string MainDbVersion { get; set; }

        public DateTime MainDbBackupDate { get; set; }

        public string WinClientVersion { get; set; }
        #endregion Properties 

    }
}
