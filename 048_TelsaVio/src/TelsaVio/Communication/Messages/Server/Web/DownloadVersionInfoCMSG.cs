using System;

namespace TelsaVio.Communication.Messages.Server.Web
{
    /// <summary>
    /// communication message version info between clien and server
    /// </summary>
    [Serializable]
    public class DownloadVersionInfoCMSG
    {
        /// <summary></summary>
        public DownloadFileInfoCMSG[] files;

        /// <summary></summary>
        public string Version;
    }

    /// <summary>
    /// communication message file info on server or client
    /// </summary>
    [Serializable]
    public class DownloadFileInfoCMSG
    {
        /// <summary></summary>
        public string Folder;

        /// <summary></summary>
        public string Filename;

        /// <summary></summary>
        public string CRC;

        /// <summary></summary>
        public long Size;
    }
}
