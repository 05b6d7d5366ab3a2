using System;

namespace TelsaVio.Communication.Messages.Server.Web
{
	/// <summary>
	/// Contain basic synchronization information
	/// </summary>
	[Serializable]
    public class SyncGeneralCMSG : BaseCMSG
    {
        /// <summary></summary>
        public bool IsNewVersionAvailable;

        /// <summary></summary>
        public string AvailableVersion = "";

        /// <summary></summary>
        public bool ForceNewVersionDownload;

        /// <summary></summary>
        public bool SuggestAuditRun;

        /// <summary></summary>
        public bool ForceAuditRun;

        /// <summary></summary>
        public bool SuggestDatabaseMaintenanceRun;

        /// <summary></summary>
        public bool ForceDatabaseMaintenanceRun;

        /// <summary></summary>
        public bool DisplayMessage;

        /// <summary></summary>
        public string MessageText = "";

        /// <summary></summary>
        public string ServerDatabaseVersion = "";

		/// <summary></summary>
		public bool EnableClientSynchronization;
    }
}
