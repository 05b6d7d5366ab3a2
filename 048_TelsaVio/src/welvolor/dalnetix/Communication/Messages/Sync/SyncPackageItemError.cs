using System;

namespace welvolor.dalnetix.Communication.Messages.Sync
{
    /// <summary> </summary>
    public class SyncPackageItemError
    {
        /// <summary> </summary>
        public Guid Id { get; set; }

        /// <summary> </summary>
        public string Err { get; set; }
    }
}
