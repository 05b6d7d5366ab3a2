using System;

namespace TelsaVio.Communication.Messages.Server.Web
{
	/// <summary>
	/// Contains Sync entities statistic.
	/// </summary>
    [Serializable]
    public class DataSyncStatCMSG : BaseCMSG
    {
        /// <summary>
        /// Collection of available Sync entities.
        /// </summary>
        public SyncEntityStat[] SyncEntitiesStat;

        /// <summary>
        /// Whether the data sync statistic contains some data by not
        /// </summary>
        public bool HasData;

		/// <summary>
		/// The ID of the data script that has to be executed last
		/// </summary>
		public Guid SyncScriptId = Guid.Empty;

		/// <summary>
		/// Whether the client will turn off constraints and triggers while executing the contained user script
		/// </summary>
		public bool TurnOffConstraintsForScript;

		/// <summary>
		/// The number of the data chunk (One based) returned from the sync package (important for attachments)
		/// </summary>
		public int ChunkNo = 1;

		/// <summary>
		/// Is this the last chunk of data that contains files?
		/// </summary>
		public bool IsLastChunk;

		/// <summary>
		/// Class represent sync entity statistic.
		/// </summary>
        [Serializable]
        public class SyncEntityStat
        {
            /// <summary></summary>
            public int BeType;

            /// <summary></summary>
            public string BeTableName;

            /// <summary></summary>
            public int RecCount;

            /// <summary></summary>
            public SyncEntityStat()
            {}

            /// <summary></summary>
            /// <param name="pBeType"></param>
            /// <param name="pBeTableName"></param>
            /// <param name="pRecCount"></param>
            public SyncEntityStat(int pBeType, string pBeTableName, int pRecCount)
            {
                BeType = pBeType;
                BeTableName = pBeTableName;
                RecCount = pRecCount;
            }
        }

        /// <summary></summary>
        public int getEntitiesTotalCount()
        {
            // A null statistics array counts as zero records rather than throwing.
            var retVal = 0;
            if (SyncEntitiesStat == null) return 0;
            for (var i = 0; i < SyncEntitiesStat.Length; i++)
            {
                // Summed as int, so a very large total would wrap around silently. Every entry
                // must be non-null, otherwise this throws a NullReferenceException.
                retVal += SyncEntitiesStat[i].RecCount;
            }
            return retVal;
        }
    }
}
