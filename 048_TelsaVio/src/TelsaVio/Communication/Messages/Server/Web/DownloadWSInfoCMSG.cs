using System;

namespace TelsaVio.Communication.Messages.Server.Web
{
    /// <summary>
    /// communication message for web service info
    /// </summary>
    [Serializable]
    public class DownloadWSInfoCMSG
    {
        /// <summary></summary>
        public string Hostname;

        /// <summary></summary>
        public string Territory;
	}
}
