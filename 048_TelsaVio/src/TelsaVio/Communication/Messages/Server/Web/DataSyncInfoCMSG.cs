using System;

namespace TelsaVio.Communication.Messages.Server.Web
{
    /// <summary>
    /// Contains sync packages
    /// </summary>    
    [Serializable]
    public class DataSyncInfoCMSG
    {
        /// <summary>
        /// last method called
        /// </summary>
        public string Method = "";

        /// <summary>
        /// Collection of available Sync Packages.
        /// </summary>
        public SyncPack[] SyncPackages;

        /// <summary>
        /// Class represent sync package parameters.
        /// </summary>
        [Serializable]
        public class SyncPack
        {

            /// <summary></summary>
            public Guid SyPaId;

            /// <summary></summary>
            public int RecCnt;

            /// <summary></summary>
            public int Size;
            /// <summary></summary>
            public bool Success;

            /// <summary></summary>
            public SyncPack()
            {}

            /// <summary></summary>
            /// <param name="pSyPaId"></param>
            /// <param name="pRecCnt"></param>
            /// <param name="pSize"></param>
            public SyncPack(Guid pSyPaId, int pRecCnt, int pSize)
            {
                // Success is not set here and stays false until a caller sets it.
                SyPaId = pSyPaId;
                RecCnt = pRecCnt;
                Size = pSize;
            }
        }
    }
}
