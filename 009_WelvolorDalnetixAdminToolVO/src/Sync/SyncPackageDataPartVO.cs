/*
 * Holds one part of a sync package: its package link, size, status, script as bytes and as text,
 * sort order, checksum, and the IP and start and end times of its download. The class attributes
 * name Id as the synchronization key, and most properties are marked for synchronization, while
 * Script is not. Id hides the base Id with a Guid that defaults to a new value.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("SyncPackageDataPart")]
    public class SyncPackageDataPartVO : AtVO

    {
        public SyncPackageDataPartVO()
        {
            Id = Guid.NewGuid();
        }
        public SyncPackageDataPartVO(Guid pId)
        {
            Id = pId;
        }

        public new Guid Id {set; get;}

        //Id
        [Synchronization]
        public Guid PackageId {set; get;}

        [Synchronization]
        public Int32 Size { set; get; }

        [Synchronization]
        public string Status {set; get;}
        /// <summary>
        /// SyncUserScriptVO decompresses these bytes and decodes them as UTF-8 to build its Script
        /// text.
        /// </summary>
        public byte [] Script {set; get;}

        [Synchronization]
        public string ScriptText { set; get; }
        [Synchronization]
        public Int32 Sorder {set; get;}

        [Synchronization]
        public string Checksum { get; set; }

        [Synchronization]
        public string DownloadIp { get; set; }
        
        [Synchronization]
        public DateTime DownloadedStart { get; set; }
        [Synchronization]
        public Guid id_sypa { get; set; }
        [Synchronization]
        public DateTime DownloadedEnd { get; set; }
        public override AtVO Clone(Boolean pCloneId)
        {
            SyncPackageDataPartVO c = new SyncPackageDataPartVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.ScriptText = ScriptText;
            c.PackageId = PackageId;
            c.Size = Size;
            c.Status = Status;
            // The array is assigned by reference, so the clone and the source share one buffer.
            c.Script = Script;
            c.Sorder = Sorder;
            c.Checksum = Checksum;
            c.DownloadIp = DownloadIp;
            c.DownloadedStart = DownloadedStart;
            c.DownloadedEnd = DownloadedEnd;
            return c;
        }
    }
}
