/*
 * Carries a client identifier and two version strings; one constructor assigns a fresh random
 * Guid, the other takes a given one.
 */
using System;

namespace dalnetix.Server.Synchronizer.VO
{
    public class SyncClientVersionVO
    {
        public SyncClientVersionVO()
        {
            Id = Guid.NewGuid();
        }

        public SyncClientVersionVO(Guid pId)
        {
            Id = pId;
        }

        public Guid Id { get; set; }

        public string WinVer { get; set; }

        public string DbVer { get; set; }
    }
}
